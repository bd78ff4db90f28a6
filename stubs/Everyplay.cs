/*
 * Stand-in for the Everyplay video recording plug-in (Everyplay): always ready; recording is on or
 * off, and a stopped recording becomes the last recording. What the plug-in would show is printed.
 */
using System;

public static class Everyplay
{
    public delegate void ReadyForRecordingDelegate(bool enabled);

    public static event ReadyForRecordingDelegate ReadyForRecording;

    static bool recording;
    static bool haveLast;

    public static bool IsReadyForRecording() { return true; }

    public static void SetMetadata(string key, object value) { Console.WriteLine("[everyplay] metadata " + key + "=" + value); }

    public static void StartRecording()
    {
        recording = true;
        Console.WriteLine("[everyplay] recording started");
    }

    public static bool IsRecording() { return recording; }

    public static void StopRecording()
    {
        if (!recording) return;
        recording = false;
        haveLast = true;
        Console.WriteLine("[everyplay] recording stopped");
    }

    public static void Show() { Console.WriteLine("[everyplay] show"); }

    public static void PlayLastRecording()
    {
        Console.WriteLine(haveLast ? "[everyplay] playing last recording" : "[everyplay] no recording to play");
    }
}
