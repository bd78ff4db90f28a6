/*
 * Connects a record toggle and the recording calls to Everyplay. The toggle starts interactable
 * only if Everyplay is already ready, and the ready event can only turn it on. The handler is
 * removed on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class EveryPlayController : Singleton<EveryPlayController>
{

    
    public Toggle recButton;
    // Use this for initialization

    void Start()
    {
        Everyplay.ReadyForRecording += OnReadyForRecording;
        if (recButton) recButton.interactable = Everyplay.IsReadyForRecording();
    }

    public void OnReadyForRecording(bool enabled)
    {
        if (enabled && recButton) recButton.interactable = true;
    }

    public void StartRecord()
    {
        // Tags the recording with the current level before recording starts.
        Everyplay.SetMetadata("level", GameController.curLevel.ToString());
        Everyplay.StartRecording();
    }
    
    public void StopRecord()
    {
        if (Everyplay.IsRecording()) Everyplay.StopRecording();
    }

    public void Show()
    {
        Everyplay.Show();
    }

    public void PlayLastRecording()
    {
        Everyplay.PlayLastRecording();
    }

    void OnDestroy()
    {
        Everyplay.ReadyForRecording -= OnReadyForRecording;
    }

}
