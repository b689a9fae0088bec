/*
 * Saves a screenshot as a PNG and shares it through an Android send intent. ShareScreenshot is a
 * coroutine that has to finish before ShareButton runs, because ShareButton builds a file URI from
 * the destination path it stores. The intent carries the image and the given text, and opens in a
 * chooser.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Share : MonoBehaviour {
	Texture2D screenTexture;
	byte[] dataToSave;
	private string destination;

	public IEnumerator ShareScreenshot() {
		// ReadPixels reads the frame buffer, so capture waits until rendering has finished.
		yield return new WaitForEndOfFrame();
		screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply();
		dataToSave = screenTexture.EncodeToPNG();
		// Only the encoded bytes are kept, so the texture is destroyed at once.
		Destroy(screenTexture);
		// The name is local time to the second, so captures in the same second share a file.
		destination = System.IO.Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
		System.IO.File.WriteAllBytes(destination, dataToSave); 

	}

public void ShareButton(string text){
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

		AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("parse" , "file://" + destination );
		intentObject.Call<AndroidJavaObject> ("putExtra",intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		intentObject.Call<AndroidJavaObject> ("putExtra",intentClass.GetStatic<string>("EXTRA_TEXT"), text );

		intentObject.Call<AndroidJavaObject> ("setType", "image/png");

		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");

		// The chooser lets the user pick the app; the string is its title.
		AndroidJavaObject  jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "¡¡A COMPARTIR!!");

		currentActivity.Call ("startActivity", jChooser);
	}
}
