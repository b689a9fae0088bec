// Stand-in for the Android native plugin: the gallery saves PNG files under persistentDataPath, and the
// share sheet is printed with the image file it was given.
using System;
using System.IO;
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	/// <summary>
	/// Finds the one T in the scene, or makes it.
	/// </summary>
	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
			return instance;
		}
	}
}

public class AndroidCamera : SA_Singleton<AndroidCamera>
{
	public void SaveImageToGallery(Texture2D texture, string name)
	{
		string folder = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Gallery")).FullName;
		string file = Path.Combine(folder, name + DateTime.Now.ToString("-yyyyMMdd-HHmmss") + ".png");
		File.WriteAllBytes(file, texture.EncodeToPNG());
		Console.WriteLine("Saved to gallery: " + file);
	}
}

public static class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageName)
	{
		string file = Path.Combine(Application.persistentDataPath, "Share.png");
		File.WriteAllBytes(file, texture.EncodeToPNG());
		Console.WriteLine("Share sheet: " + caption + " | " + message + " | " + file);
	}
}
