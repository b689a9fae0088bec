// The scenes, built in code in place of the engine's scene files: each creates the objects, sets the
// serialized fields and wires the buttons, as the editor would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Vuforia;

/// <summary>
/// Builds each scene and keeps the lists Host reads. All three lists are shared with Host and
/// emptied at the start of every scene.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// What a tap on each button calls, as NGUI's onClick does.
	/// </summary>
	public static Dictionary<GameObject, Action> taps = new Dictionary<GameObject, Action>();
	/// <summary>
	/// Objects that Host's screen reports as "menu" while they are active.
	/// </summary>
	public static List<GameObject> menus = new List<GameObject>();
	/// <summary>
	/// Objects whose position the screen shows: the scroll menus' contents and the info text.
	/// </summary>
	public static List<GameObject> tracked = new List<GameObject>();

	public static void Register()
	{
		// Both splash names build the same scene. Host.Start calls Register before its first
		// LoadLevel.
		Engine.scenes["SplashScreen"] = Splash;
		Engine.scenes["SplashScreenH"] = Splash;
		Engine.scenes["MainScene"] = MainScene;
	}

	static void Splash()
	{
		// The lists are keyed on objects from the scene being replaced, so they are emptied before
		// the new objects are made.
		Clear();
		SplashScreenHandler handler = Make("SplashScreen", null).AddComponent<SplashScreenHandler>();
		handler.splash = Make("Splash", null).AddComponent<UITexture>();
		handler.splash.mainTexture = new Texture2D(1, 1, TextureFormat.RGB24, false) { name = "Logo" };
		handler.splash.color = new Color(1, 1, 1, 0);
		handler.startDelay = 0.5f;
		handler.splashVel = 1;
		handler.splashTime = 1;
		// This must stay "MainScene", the name Host.Start waits for before reading commands.
		handler.nextScene = "MainScene";
	}

	static void MainScene()
	{
		Clear();
		GameController gc = Make("GameController", null).AddComponent<GameController>();
		gc.data = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "names.txt")));
		// Groups are separated by a line holding ///, and each group is split into lines, so
		// "a\nb\n///\nc\n///\nd\n" gives [[a,b],[c],[d]]. TrimEnd keeps the last group from ending
		// in an empty line. The split needs \n line ends. Group 0 is stickers, 1 filters and 2
		// frames; each group's line count sets its scroll menu's button count.
		string[][] names = Array.ConvertAll(gc.data.text.TrimEnd().Split("\n///\n"), group => group.Split('\n'));

		// The AR camera: the main camera, Vuforia's behaviours, the image effects and the camera's
		// background plane.
		GameObject arCamera = Make("ARCamera", null);
		arCamera.AddComponent<Camera>();
		arCamera.AddComponent<DigitalEyewearBehaviour>();
		arCamera.AddComponent<DeviceTrackerBehaviour>();
		arCamera.AddComponent<HideExcessAreaBehaviour>();
		GameObject background = Make("BackgroundPlane", arCamera);
		background.AddComponent<BackgroundPlaneBehaviour>();
		Renderer cameraPlane = Plane(background, "CameraMesh");
		cameraPlane.material.mainTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false) { name = "CameraFrame" };
		Renderer frozenPlane = Plane(Make("FrozenPlane", null), "PlaneMesh");
		frozenPlane.enabled = false;
		// The camera starts facing back and running, which is what the camera screen line shows
		// first.
		CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_BACK);
		CameraDevice.Instance.Start();

		// The framed area lies on screen x 100 to 620 and y 300 to 1140.
		gc.points = new Transform[] { Make("Point0", null, -0.40625f, -0.53125f).transform, Make("Point1", null, 0.40625f, 0.78125f).transform, Make("Point2", null, 0.40625f, -0.53125f).transform };
		gc.stampCenter = Make("StampCenter", null, 0, 0.125f).transform;
		// The prefab lies under an inactive holder, so it never appears on screen itself. Stickers
		// placed from it are clones named Sticker(Clone), which Host.Label numbers.
		GameObject sticker = Make("Sticker", Make("StickerHolder", null, 0, 0, false));
		sticker.AddComponent<SphereCollider>();
		sticker.AddComponent<ObjectHandler>().uit = Make("StickerImage", sticker).AddComponent<UITexture>();
		gc.objPrefab = sticker;
		gc.navButtons = new GameObject[] { Button("Return", null, gc, "ReturnButton"), Button("Next", null, gc, "NextButton") };
		gc.navButtons[0].SetActive(false);
		gc.navButtons[1].SetActive(false);

		GameObject photoMenu = Menu("PhotoMenu", null, true);
		GameObject photo = Button("Photo", photoMenu, gc, "TakePhotoButton");
		GameObject tutorial = Menu("Tutorial", photoMenu, false);
		gc.photoGUI = new GameController.PhotoGUI
		{
			menu = photoMenu,
			photoButton = photo.AddComponent<UIButton>(),
			photoSprite = photo.AddComponent<UISprite>(),
			frontPhoto = Button("SwitchCamera", photoMenu, gc, "SwitchCameraButton"),
			flashButton = Button("Flash", photoMenu, gc, "ActiveFlash"),
			tutorial = tutorial,
			tutorialImage = Make("TutorialImage", tutorial).AddComponent<UITexture>(),
			photoPlanes = new Renderer[] { cameraPlane, frozenPlane },
		};
		gc.photoGUI.photoButton.normalSprite = "Main-CameraButton";
		// The method name is looked up exactly as written when the button is tapped, so it has to
		// match GameController's method, spelling included.
		Button("TutorialButton", photoMenu, gc, "TutorialBurron");
		Button("TutorialA", tutorial, gc, "TutorialButtonA");
		Button("TutorialB", tutorial, gc, "TutorialButtonB");

		GameObject elements = Menu("PhotoElements", null, false);
		GameObject marque = Make("Marque", elements, 0, 0, false);
		gc.photoElements = new GameController.PhotoElements
		{
			menu = elements,
			renders = new UITexture[] { Texture("Render0", elements), Texture("Render1", elements), Texture("Render2", elements) },
			marque = marque,
			baseRender = Plane(Make("BasePlane", elements), "BaseMesh"),
		};

		GameObject stampMenu = Menu("StampMenu", null, false);
		gc.stampGUI = new GameController.StampGUI
		{
			menu = stampMenu,
			ccSlider = Make("Brightness", stampMenu).AddComponent<UISlider>(),
			scrollMenu = Scroll("StickerScroll", stampMenu, "Sticker", names[0].Length, 0, gc),
			nameLabels = Labels("StickerName", stampMenu),
			brightnes = arCamera.AddComponent<CameraFilterPack_Colors_Brightness>(),
		};
		// The brightness filter on ARCamera starts disabled, so no filter line shows until
		// something enables it.
		gc.stampGUI.brightnes.enabled = false;

		GameObject filterMenu = Menu("FilterMenu", null, false);
		Scroll("FilterScroll", filterMenu, "Filter", names[1].Length, 1, gc);
		gc.filterGUI = new GameController.FilterGUI { menu = filterMenu, nameLabels = Labels("FilterName", filterMenu) };
		// Every public FilterGUI field whose type name begins CameraFilterPack_ gets a new,
		// disabled component on ARCamera. Adding such a field to FilterGUI is enough to have it
		// filled.
		foreach (FieldInfo field in typeof(GameController.FilterGUI).GetFields())
		{
			if (field.FieldType.Name.StartsWith("CameraFilterPack_"))
			{
				Behaviour filter = (Behaviour)arCamera.AddComponent(field.FieldType);
				filter.enabled = false;
				field.SetValue(gc.filterGUI, filter);
			}
		}

		GameObject frameMenu = Menu("FrameMenu", null, false);
		gc.marqueGUI = new GameController.MarqueGUI
		{
			menu = frameMenu,
			scrollMenu = Scroll("FrameScroll", frameMenu, "Frame", names[2].Length, 2, gc),
			edges = new UITexture[] { Texture("EdgeTop", marque), Texture("EdgeBottom", marque), Texture("EdgeLeft", marque), Texture("EdgeRight", marque) },
			corners = new UITexture[] { Texture("CornerTopLeft", marque), Texture("CornerTopRight", marque), Texture("CornerBottomLeft", marque), Texture("CornerBottomRight", marque) },
			nameLabels = Labels("FrameName", frameMenu),
		};

		GameObject sendMenu = Menu("SendMenu", null, false);
		GameObject alert = Menu("AlertPanel", sendMenu, false);
		Make("AlertText", alert).AddComponent<UILabel>().text = "Tu selfie se guarda en la galería";
		gc.sendGUI = new GameController.SendGUI
		{
			menu = sendMenu,
			alert = alert,
			alertButton = Button("Alert", sendMenu, gc, "AlertButton").AddComponent<UIButton>(),
			toSend = Make("ToSend", sendMenu).AddComponent<UILabel>(),
		};
		gc.sendGUI.alertButton.normalSprite = "Main-Info";
		gc.sendGUI.toSend.text = "¡Comparte tu selfie!";
		Button("Send", sendMenu, gc, "SendImage");
		Button("Reset", sendMenu, gc, "ResetButton");
		Button("Privacy", sendMenu, gc, "PrivButton");
		Button("Terms", sendMenu, gc, "TermButton");
		Share share = Make("ShareMenu", sendMenu).AddComponent<Share>();
		Button("Screenshot", share.gameObject, share, "ShareScreenshot");
		// Extra arguments go to the method as they stand, so their count and types must match its
		// parameters.
		Button("Share", share.gameObject, share, "ShareButton", "¡Mira mi selfie!");

		ScrollInfoCOntroller info = Make("InfoController", sendMenu).AddComponent<ScrollInfoCOntroller>();
		info.menu = Menu("InfoPanel", sendMenu, false);
		info.pivot = Make("InfoPivot", info.menu).transform;
		tracked.Add(info.pivot.gameObject);
		// Labels makes three labels but only two get text. The third stays empty, and Host's
		// screen skips empty labels.
		info.labels = Labels("InfoText", info.pivot.gameObject);
		info.labels[0].text = "Política de privacidad";
		info.labels[1].text = "Términos y condiciones";
		info.limitsPriv = new float[] { 0, 2 };
		info.limitsTerm = new float[] { 0, 1 };
		info.scrollVel = 1;
		info.dragArea = Make("InfoDrag", info.menu);
		Button("PrivacyTab", sendMenu, info, "PrivButton");
		Button("TermsTab", sendMenu, info, "TermButton");
		Button("ExitInfo", info.menu, info, "ExitButton");

		GameObject endMenu = Menu("EndMenu", null, false);
		gc.endMenu = new GameController.EndMenu { menu = endMenu, gameOver = Texture("GameOver", endMenu) };
	}

	static void Clear()
	{
		taps.Clear();
		menus.Clear();
		tracked.Clear();
	}

	/// <summary>
	/// The parent is set before localPosition, so x and y are relative to the parent. SetActive
	/// comes last.
	/// </summary>
	static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	static GameObject Menu(string name, GameObject parent, bool active)
	{
		GameObject menu = Make(name, parent, 0, 0, active);
		menus.Add(menu);
		return menu;
	}

	static GameObject Button(string name, GameObject parent, MonoBehaviour target, string method, params object[] args)
	{
		GameObject button = Make(name, parent);
		Wire(button, target, method, args);
		return button;
	}

	/// <summary>
	/// A tap calls the method; one that returns IEnumerator starts as a coroutine, as a button message does.
	/// </summary>
	static void Wire(GameObject button, MonoBehaviour target, string method, params object[] args)
	{
		// Wiring the same object again replaces its earlier action.
		taps[button] = () =>
		{
			// The method is found by name on each tap, among public methods only. A name that
			// matches nothing gives null and a NullReferenceException. DoNotWrapExceptions lets
			// the method's own exception reach Host's catch. A void method returns null and starts
			// nothing.
			if (target.GetType().GetMethod(method).Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine)
				target.StartCoroutine(routine);
		};
	}

	static UITexture Texture(string name, GameObject parent)
	{
		return Make(name, parent).AddComponent<UITexture>();
	}

	static UILabel[] Labels(string name, GameObject parent)
	{
		return new UILabel[] { Make(name + "0", parent).AddComponent<UILabel>(), Make(name + "1", parent).AddComponent<UILabel>(), Make(name + "2", parent).AddComponent<UILabel>() };
	}

	static Renderer Plane(GameObject go, string mesh)
	{
		go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = mesh };
		return go.AddComponent<Renderer>();
	}

	/// <summary>
	/// A scroll menu: its first child holds the buttons and moves; the two limits stay.
	/// </summary>
	static GameObject Scroll(string name, GameObject parent, string button, int count, int group, GameController gc)
	{
		GameObject scroll = Make(name, parent);
		ScrollBarController bar = scroll.AddComponent<ScrollBarController>();
		GameObject content = Make(name + "Content", scroll);
		content.AddComponent<Rigidbody>();
		tracked.Add(content);
		bar.limits = new Transform[] { Make(name + "Left", scroll, -0.4f).transform, Make(name + "Right", scroll, 0.4f).transform };
		for (int i = 0; i < count; i++)
		{
			// Button i sits at x = -0.4 + 0.25i in the content, so five buttons sit at -0.4,
			// -0.15, 0.1, 0.35 and 0.6, past the right limit at 0.4.
			ButtonParameters bp = Make(button + i, content, -0.4f + i * 0.25f).AddComponent<ButtonParameters>();
			bp.i = i;
			bp.group = group;
			bp.selected = Make(button + i + "Selected", bp.gameObject).AddComponent<UISprite>();
			bp.selected.enabled = false;
			// Each tap passes the button's own ButtonParameters to ScrollButton.
			Wire(bp.gameObject, gc, "ScrollButton", bp);
		}
		// count must be at least 1, since GetChild(count - 1) needs a last button.
		bar.firstLast = new Transform[] { content.transform.GetChild(0), content.transform.GetChild(count - 1) };
		return scroll;
	}
}
