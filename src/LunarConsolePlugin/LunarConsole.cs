/*
 * Inspector settings for the in-game log console: log capacity, trim size and opening gesture,
 * plus static open and close callbacks; Show, Hide and Clear have empty bodies.
 */
using UnityEngine;
using System;

namespace LunarConsolePlugin
{
	public class LunarConsole : MonoBehaviour {

		[Tooltip("Logs will be trimmed to the capacity")]
		[Range(128, 65536)]
		public int capacity = 4096;

		[Range(128, 65536)]
		[Tooltip("How many logs will be trimmed when console overflows")]
		public int trim = 512;

		[Tooltip("Gesture type to open the console")]
		public Gesture gesture = Gesture.SwipeDown;

		public static System.Action onConsoleOpened { get; set; }

		public static System.Action onConsoleClosed { get; set; }

		public static void Show()
		{
		}

		public static void Hide()
		{
		}

		public static void Clear()
		{
		}
	}
}
