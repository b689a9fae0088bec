// The start: does the engine's part for the scripts. It loads a scene, runs frames, delivers taps,
// the slider and EasyTouch gestures typed on standard input, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Vuforia;

/// <summary>
/// Runs the engine's frames from one thread and keeps the last printed screen, so each step prints
/// only a difference from the step before.
/// </summary>
public class Host
{
	/// <summary>
	/// The screen lines last printed; Print compares the new screen against these and then replaces
	/// them.
	/// </summary>
	List<string> shown = new List<string>();

	public static void Main(string[] args)
	{
		Host host = new Host();
		// With no argument the run begins at SplashScreen; commands are then read until standard
		// input ends, when ReadLine returns null.
		host.Start(args.Length > 0 ? args[0] : "SplashScreen");
		string line;
		while ((line = Console.ReadLine()) != null)
			host.Command(line);
	}

	/// <summary>
	/// Loads the scene and runs frames until MainScene has loaded and started.
	/// </summary>
	public void Start(string scene)
	{
		// With the invariant culture, float.Parse and ToString use a point. "slide 0.5" then
		// parses as 0.5, and numbers print the same way on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		Application.LoadLevel(scene);
		do
		{
			Engine.Frame();
			Print();
		}
		while (Application.loadedLevelName != "MainScene");
		// This is one more frame after the level name reads MainScene, so the scene has both
		// loaded and started before the first command is read.
		Engine.Frame();
		Print();
	}

	/// <summary>
	/// Takes one command (tap NAME, slide VALUE, or EVENT NAME field=value ...), runs frames until no
	/// capture is pending, and prints the screen's lines that changed.
	/// </summary>
	public void Command(string line)
	{
		// Repeated spaces leave no empty words. A line of one word, such as "tap" alone, prints
		// the usage and runs no frames.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length < 2)
		{
			Console.WriteLine("commands: tap NAME | slide VALUE | EVENT NAME field=value ...");
			return;
		}
		GameController gc = UnityEngine.Object.FindObjectOfType<GameController>();
		// For slide the second word is the value, so the target is the slider's own object, named
		// Brightness by Scenes.
		string name = words[0] == "slide" ? gc.stampGUI.ccSlider.gameObject.name : words[1];
		GameObject target = Find(name);
		try
		{
			// An object that exists but sits under an inactive parent is refused, the same as one
			// that does not exist.
			if (target == null || !target.activeInHierarchy)
				Console.WriteLine(name + " is not on screen");
			else if (words[0] == "slide")
			{
				// Setting the stub slider's field calls nothing by itself, so ColorCorrector is
				// called here right after the value changes.
				gc.stampGUI.ccSlider.value = float.Parse(words[1]);
				gc.ColorCorrector();
			}
			else if (words[0] == "tap")
			{
				// Only objects wired through Scenes.taps count as buttons; a plain widget with the
				// same name is refused.
				if (Scenes.taps.TryGetValue(target, out Action tap))
					tap();
				else
					Console.WriteLine(words[1] + " is not a button");
			}
			else
			{
				Gesture gesture = new Gesture { pickedObject = target };
				for (int i = 2; i < words.Length; i++)
				{
					// Each word after the name is field=value. Vector2 fields take "x,y", as
					// position=360,720, and other fields go through Convert.ChangeType, as
					// touchCount=2. An unknown field or a word with no '=' throws, and the catch
					// below prints it.
					string[] pair = words[i].Split('=');
					FieldInfo field = typeof(Gesture).GetField(pair[0]);
					string[] xy = pair[1].Split(',');
					field.SetValue(gesture, field.FieldType == typeof(Vector2) ? new Vector2(float.Parse(xy[0]), float.Parse(xy[1])) : Convert.ChangeType(pair[1], field.FieldType));
				}
				if (!EasyTouch.Raise(words[0], gesture))
					Console.WriteLine("no event " + words[0]);
			}
		}
		catch (Exception e)
		{
			// Any exception, including one thrown by a tapped method, which Wire passes through
			// unwrapped, is printed by type and message. Frames still run afterwards, and the loop
			// reading commands goes on.
			Console.WriteLine(e.GetType().Name + ": " + e.Message);
		}
		// There are at least three frames, and more while gc.isSaving stays true, so a save in
		// progress finishes before the screen is printed.
		for (int i = 0; i < 3 || gc.isSaving; i++)
			Engine.Frame();
		Print();
	}

	/// <summary>
	/// Removed lines print first with "- ", then new lines with "+ ". Contains makes a line that
	/// appears twice count as one.
	/// </summary>
	void Print()
	{
		List<string> now = Screen();
		foreach (string line in shown)
		{
			if (!now.Contains(line))
				Console.WriteLine("- " + line);
		}
		foreach (string line in now)
		{
			if (!shown.Contains(line))
				Console.WriteLine("+ " + line);
		}
		shown = now;
	}

	/// <summary>
	/// What the screen shows, a line each: menus and buttons on screen, labels, textures, chosen
	/// buttons, stickers, positions that scroll, enabled filters, the camera and the autorotation.
	/// </summary>
	public List<string> Screen()
	{
		List<string> lines = new List<string>();
		foreach (GameObject go in Engine.objects)
		{
			// Inactive objects give no lines, so a menu that closes drops all of its children's
			// lines at once.
			if (!go.activeInHierarchy)
				continue;
			string name = Label(go);
			if (Scenes.menus.Contains(go))
				lines.Add("menu " + name);
			UIButton button = go.GetComponent<UIButton>();
			if (Scenes.taps.ContainsKey(go))
				lines.Add("button " + name + (button != null ? " " + button.normalSprite : ""));
			if (Scenes.tracked.Contains(go))
				lines.Add("at " + name + " " + Point(go.transform.localPosition));
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
				lines.Add("label " + name + " \"" + label.text + "\"");
			UISlider slider = go.GetComponent<UISlider>();
			if (slider != null)
				lines.Add("slider " + name + " " + Number(slider.value));
			ButtonParameters bp = go.GetComponent<ButtonParameters>();
			if (bp != null && bp.selected.enabled)
				lines.Add("chosen " + name);
			Renderer plane = go.GetComponent<Renderer>();
			if (plane != null && plane.enabled && plane.material.mainTexture != null)
				lines.Add("plane " + name + " " + plane.material.mainTexture.name);
			ObjectHandler sticker = go.GetComponent<ObjectHandler>();
			UITexture texture = go.GetComponent<UITexture>();
			if (sticker != null)
			{
				Transform image = sticker.uit.transform;
				lines.Add("sticker " + name + " " + sticker.uit.mainTexture?.name + " at " + Point(image.position) + " scale " + Number(image.localScale.x) + " rotation " + Number(image.localRotation.eulerAngles.z) + " flip " + sticker.uit.flip);
			}
			else if (texture != null && texture.enabled && texture.mainTexture != null && go.transform.parent?.gameObject.GetComponent<ObjectHandler>() == null)
				lines.Add("texture " + name + " " + texture.mainTexture.name + " flip " + texture.flip + " alpha " + Number(texture.color.a, 1));
			foreach (Behaviour filter in go.GetComponents<Behaviour>())
			{
				// Filters are picked out by type-name prefix. Only the brightness filter adds a
				// value, its current _Brightness.
				if (filter.enabled && filter.GetType().Name.StartsWith("CameraFilterPack_"))
					lines.Add("filter " + filter.GetType().Name + (filter is CameraFilterPack_Colors_Brightness brightness ? " " + Number(brightness._Brightness) : ""));
			}
		}
		// The camera and autorotation lines come after every object's lines, whatever objects
		// exist.
		CameraDevice camera = CameraDevice.Instance;
		lines.Add("camera " + (camera.direction == CameraDevice.CameraDirection.CAMERA_FRONT ? "front" : "back") + (camera.running ? " running" : " stopped") + " torch " + (camera.torch ? "on" : "off"));
		lines.Add("autorotate portrait " + UnityEngine.Screen.autorotateToPortrait + " upside down " + UnityEngine.Screen.autorotateToPortraitUpsideDown + " landscape left " + UnityEngine.Screen.autorotateToLandscapeLeft + " right " + UnityEngine.Screen.autorotateToLandscapeRight);
		return lines;
	}

	/// <summary>
	/// An object's name, with #k where several share it (placed stickers are all "Sticker(Clone)").
	/// </summary>
	static string Label(GameObject go)
	{
		// The index is the 1-based position among same-named objects in Engine.objects order. A
		// lone clone still gets #1, as Sticker(Clone)#1. Objects earlier in the list decide the
		// number.
		int index = 0;
		int count = 0;
		foreach (GameObject other in Engine.objects)
		{
			if (other.name == go.name)
			{
				count++;
				if (other == go)
					index = count;
			}
		}
		return count > 1 || go.name.EndsWith("(Clone)") ? go.name + "#" + index : go.name;
	}

	static GameObject Find(string name)
	{
		foreach (GameObject go in Engine.objects)
		{
			// && binds tighter than ||. A label match is returned even when the object is
			// inactive, and Command then reports it as not on screen. A bare name matches only an
			// active object.
			if (Label(go) == name || go.name == name && go.activeInHierarchy)
				return go;
		}
		return null;
	}

	static string Number(float value, int digits = 2)
	{
		// The value is rounded to even at the midpoint, so 0.125 gives 0.12. Adding 0.0 turns a
		// rounded -0 into 0, so "-0" is never printed.
		return (Math.Round(value, digits) + 0.0).ToString();
	}

	static string Point(Vector3 p)
	{
		// Only x and y are shown; z is dropped.
		return "(" + Number(p.x) + ", " + Number(p.y) + ")";
	}
}
