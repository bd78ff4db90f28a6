/*
 * Shares the saved screenshot through Android by sending a JPEG intent from the current Unity
 * activity.
 */
using UnityEngine;

public class ShareImage : MonoBehaviour {


	/// <summary>
	/// The file Screenshoot writes, in the app's persistent data folder.
	/// </summary>
	public static string imagePath = Application.persistentDataPath + "/share.jpg";
	
	public static void Share () {
		
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		// ACTION_SEND lets the user choose an app to receive the content.
		intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));      
		
		AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");
		// The image is passed as a file URI, built from the fixed image path, under EXTRA_STREAM.
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("parse", "file://" + imagePath);
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_STREAM"), uriObject);
		intentObject.Call<AndroidJavaObject> ("setType", "image/jpeg");
		
		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
		
		// The intent is started from the activity Unity is running in.
		currentActivity.Call ("startActivity", intentObject);
	}
}
