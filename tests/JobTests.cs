/*
 * Drives the app end to end through Host. xUnit builds a new JobTests for each test, and its
 * constructor starts MainScene. Each test then sends text commands such as "tap Next", or gesture
 * lines naming an event, an object and its fields, and checks either the lines host.Screen()
 * reports or the console text gathered in output. Console writes made inside Capture are kept, so
 * text printed by the engine (caught exceptions, OpenURL, saves) can be asserted on. Engine's
 * scene and object lists and Console.Out are process-wide statics, so the assembly turns test
 * parallelization off.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Vuforia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the jobs through the scenes that the start builds, with the commands that it takes.
/// </summary>
public class JobTests
{
	readonly Host host = new Host();
	/// <summary>
	/// Grows across every Capture of one test, so an assert on it also sees text printed by earlier
	/// commands, not just the latest Run.
	/// </summary>
	string output = "";
	/// <summary>
	/// Pairs of a choice and "tap Next", one pair per step; ToStep(n) sends the first 2n entries.
	/// </summary>
	static readonly string[] walk = { "tap Photo", "tap Next", "tap Sticker0", "tap Next", "tap Filter1", "tap Next", "tap Frame0", "tap Next" };

	public JobTests()
	{
		Capture(() => host.Start("MainScene"));
	}

	void Capture(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter writer = new StringWriter();
		Console.SetOut(writer);
		// Console.Out is restored in finally, so an exception from action cannot leave later tests
		// writing into this writer; text written before the throw is still appended to output.
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
			output += writer;
		}
	}

	List<string> Run(params string[] commands)
	{
		Capture(() => Array.ForEach(commands, host.Command));
		// Commands run in the order given, and the returned screen lines are read after the last
		// one.
		return host.Screen();
	}

	/// <summary>
	/// Walks to the step, placing Sticker0, picking Filter1 and Frame0 on the way.
	/// </summary>
	List<string> ToStep(int step)
	{
		// ToStep(2), for example, sends "tap Photo", "tap Next", "tap Sticker0", "tap Next", which
		// the menu test expects to end on FilterMenu.
		return Run(walk.Take(step * 2).ToArray());
	}

	static GameObject Named(string name)
	{
		// Gives the first object in Engine.objects with that exact name, or null when there is
		// none.
		return Engine.objects.Find(go => go.name == name);
	}

	static int[] PngSize(string file)
	{
		byte[] png = File.ReadAllBytes(file.Trim());
		// A PNG has an 8-byte signature, then the IHDR chunk's 4-byte length and 4-byte type, so
		// width and height are the big-endian 32-bit values at bytes 16 and 20. Trim removes a
		// trailing carriage return or space that the regex capture up to the line end may carry.
		return new[] { BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)) };
	}

	[Theory]
	[InlineData("SplashScreen", true)]
	[InlineData("SplashScreenH", false)]
	public void SplashFadesThenLoadsMainScene(string scene, bool portrait)
	{
		Capture(() => host.Start(scene));
		// "." does not match a newline, so "(.|\n)*" is needed to span lines; the pattern also
		// requires "alpha 1" to come before "alpha 0".
		Assert.Matches("alpha 1\n(.|\n)*alpha 0\n", output);
		Assert.Equal("MainScene", Application.loadedLevelName);
		Assert.Equal(portrait, UnityEngine.Screen.autorotateToPortrait);
		Assert.Equal(!portrait, UnityEngine.Screen.autorotateToLandscapeRight);
	}

	[Fact]
	public void ChosenButtonsShowTheirNames()
	{
		ToStep(1);
		Assert.Contains("label StickerName0 \"Bigote\"", Run("tap Sticker1"));
		Assert.Contains("label FilterName1 \"Sepia\"", Run("tap Next", "tap Filter6"));
		Assert.Contains("label FrameName1 \"Flores\"", Run("tap Next", "tap Frame2"));
	}

	[Fact]
	public void PhotoFreezesAndRetakes()
	{
		List<string> screen = Run("tap Photo");
		// The first tap freezes the picture and stops the camera; the second resumes the live
		// plane and hides Next again.
		Assert.Contains("camera back stopped torch off", screen);
		Assert.Contains("plane FrozenPlane CameraFrame", screen);
		Assert.Contains("button Next", screen);
		screen = Run("tap Photo");
		Assert.Contains("camera back running torch off", screen);
		Assert.Contains("plane BackgroundPlane CameraFrame", screen);
		Assert.DoesNotContain("button Next", screen);
	}

	[Fact]
	public void FlashTurnsTheTorchWhereTheCameraHasOne()
	{
		Assert.Contains("camera back running torch on", Run("tap Flash"));
		List<string> screen = Run("tap SwitchCamera");
		Assert.Contains("camera front running torch off", screen);
		// The front camera has no torch, so the torch stays off and the Flash button is hidden
		// until switching back.
		Assert.DoesNotContain("button Flash", screen);
		Assert.Contains("button Flash", Run("tap SwitchCamera"));
	}

	[Fact]
	public void TutorialPagesAndClose()
	{
		Assert.Contains("texture TutorialImage Tut-1 flip Nothing alpha 1", Run("tap TutorialButton"));
		Assert.Contains("texture TutorialImage Tut-2 flip Nothing alpha 1", Run("tap TutorialB"));
		Assert.DoesNotContain("menu Tutorial", Run("tap TutorialB"));
	}

	[Fact]
	public void NextAndReturnWalkTheSteps()
	{
		string[] menus = { "menu PhotoMenu", "menu StampMenu", "menu FilterMenu", "menu FrameMenu", "menu SendMenu" };
		// menus.Where(screen.Contains) keeps the menu lines present on the screen, so comparing
		// with a one-element array asserts that exactly one menu is shown.
		Assert.Equal(new[] { menus[0] }, menus.Where(host.Screen().Contains));
		for (int step = 1; step <= 4; step++)
			Assert.Equal(new[] { menus[step] }, menus.Where(Run(walk[step * 2 - 2], walk[step * 2 - 1]).Contains));
		for (int step = 3; step >= 0; step--)
			Assert.Equal(new[] { menus[step] }, menus.Where(Run("tap Return").Contains));
		// Back at PhotoMenu after four Returns, Return is gone and the live camera plane shows
		// again.
		Assert.DoesNotContain("button Return", host.Screen());
		Assert.Contains("plane BackgroundPlane CameraFrame", host.Screen());
	}

	[Fact]
	public void StickersArePlacedRemovedAndReused()
	{
		List<string> screen = ToStep(1);
		Assert.DoesNotContain("button Next", screen);
		screen = Run("tap Sticker0", "tap Sticker1");
		// Stickers are named by their number of placement, #1 and #2, and the test expects each at
		// (0, 0.12) with no scale, turn or flip.
		Assert.Contains("sticker Sticker(Clone)#1 StickersSelfie0 at (0, 0.12) scale 1 rotation 0 flip Nothing", screen);
		Assert.Contains("sticker Sticker(Clone)#2 StickersSelfie1 at (0, 0.12) scale 1 rotation 0 flip Nothing", screen);
		screen = Run("tap Sticker0");
		Assert.DoesNotContain(screen, line => line.StartsWith("sticker Sticker(Clone)#1"));
		Assert.Contains("button Next", screen);
		// The freed #1 is given to the next sticker, and only two clone objects exist, so removal
		// frees an object for reuse instead of leaving a third.
		Assert.Contains("sticker Sticker(Clone)#1 StickersSelfie2 at (0, 0.12) scale 1 rotation 0 flip Nothing", Run("tap Sticker2"));
		Assert.Equal(2, Engine.objects.Count(go => go.name == "Sticker(Clone)"));
		Assert.DoesNotContain("button Next", Run("tap Sticker1", "tap Sticker2"));
	}

	[Fact]
	public void GesturesChangeThatStickerAlone()
	{
		ToStep(1);
		List<string> screen = Run("tap Sticker0", "tap Sticker1", "On_TouchStart Sticker(Clone)#1 position=360,720",
			"On_TouchDown Sticker(Clone)#1 position=424,720 deltaPosition=64,0 touchCount=1", "On_PinchOut Sticker(Clone)#1 deltaPinch=30",
			"On_Twist Sticker(Clone)#1 twistAngle=30", "On_DoubleTap Sticker(Clone)#1");
		// Drag, pinch, twist and double tap all land on #1 together, while #2 keeps its starting
		// values.
		Assert.Contains("sticker Sticker(Clone)#1 StickersSelfie0 at (192, 0.12) scale 1.1 rotation 30 flip Horizontally", screen);
		Assert.Contains("sticker Sticker(Clone)#2 StickersSelfie1 at (0, 0.12) scale 1 rotation 0 flip Nothing", screen);
	}

	[Fact]
	public void SliderSetsBrightnessWithTwoSlopes()
	{
		ToStep(1);
		// Per the expected numbers, moving the slider 0.3 above the middle adds 0.21 to brightness
		// while 0.3 below it takes away 0.3, and 0.5 gives exactly 1.
		Assert.Contains("filter CameraFilterPack_Colors_Brightness 1.21", Run("slide 0.8"));
		Assert.Contains("filter CameraFilterPack_Colors_Brightness 0.7", Run("slide 0.2"));
		Assert.Contains("filter CameraFilterPack_Colors_Brightness 1", Run("slide 0.5"));
	}

	[Fact]
	public void OneFilterGroupIsOnAtATime()
	{
		ToStep(2);
		List<string> screen = Run("tap Filter6", "tap Filter16");
		string[] filters = { "filter CameraFilterPack_Colors_Brightness 1", "filter CameraFilterPack_Drawing_Manga", "filter CameraFilterPack_Drawing_Manga3" };
		// Assert.Equal on the sequence checks both which filter lines remain and their order, so
		// Filter6's filter must be gone once Filter16 is picked.
		Assert.Equal(filters, screen.Where(line => line.StartsWith("filter")));
	}

	[Fact]
	public void FramesAreSetAndCleared()
	{
		ToStep(3);
		List<string> screen = Run("tap Frame2");
		Assert.Contains("texture CornerTopLeft Frame-2A flip Nothing alpha 1", screen);
		Assert.Contains("texture EdgeRight Frame-2B flip Nothing alpha 1", screen);
		Assert.Contains("button Next", screen);
		screen = Run("tap Frame2");
		// A second tap on the chosen frame clears its corner and edge textures and its name label,
		// unlike a filter, which stays chosen after a second tap.
		Assert.DoesNotContain(screen, line => line.StartsWith("texture Corner") || line.StartsWith("label FrameName"));
		Assert.DoesNotContain("button Next", screen);
	}

	[Fact]
	public void SendSavesTheFramedArea()
	{
		ToStep(4);
		Run("tap Send");
		// The framed area is 520 wide, the 720-pixel screen width less 100 on each side, and 840
		// high from y 300.
		Assert.Contains("(x:100.00, y:300.00, width:520.00, height:840.00)", output);
		// The saved PNG is exactly the framed area's size, read back from the path printed after
		// "Saved to gallery: ".
		Assert.Equal(new[] { 520, 840 }, PngSize(Regex.Match(output, "Saved to gallery: (.*)").Groups[1].Value));
		Assert.Contains("Share sheet: Comparte tu Selfie :D", output);
	}

	[Fact]
	public void SendScreenAlertLinksAndReset()
	{
		ToStep(4);
		List<string> screen = Run("tap Alert");
		Assert.Contains("menu AlertPanel", screen);
		Assert.Contains("button Alert tache", screen);
		Assert.Contains("button Alert Main-Info", Run("tap Alert"));
		Run("tap Terms");
		Assert.Contains("OpenURL: https://www.google.com", output);
		screen = Run("tap Reset");
		Assert.Contains("menu PhotoMenu", screen);
		Assert.DoesNotContain(screen, line => line.StartsWith("sticker") || line == "menu SendMenu");
		// A private static event field holds null when no handler is subscribed, so this checks
		// that Reset leaves nothing attached to On_TouchDown.
		Assert.Null(typeof(EasyTouch).GetField("On_TouchDown", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null));
	}

	[Fact]
	public void ScrollMenuSnapsBackAndFlings()
	{
		ToStep(1);
		// A 30-pixel drag moves the content 0.1; releasing with no speed snaps it back to 0, while
		// a release with speed -3 carries it on to -0.13.
		Assert.Contains("at StickerScrollContent (0.1, 0)", Run("On_TouchStart StickerScroll", "On_Drag StickerScroll deltaPosition=30,0"));
		Assert.Contains("at StickerScrollContent (0, 0)", Run("On_DragEnd StickerScroll deltaPosition=0,0"));
		Run("On_TouchStart StickerScroll", "On_Drag StickerScroll deltaPosition=-30,0");
		Assert.Contains("at StickerScrollContent (-0.13, 0)", Run("On_DragEnd StickerScroll deltaPosition=-3,0"));
	}

	[Fact]
	public void InfoTabScrollsWithinItsLimits()
	{
		ToStep(4);
		List<string> screen = Run("tap TermsTab");
		Assert.Contains("label InfoText1 \"Términos y condiciones\"", screen);
		Assert.DoesNotContain(screen, line => line.StartsWith("label InfoText0"));
		// Two drags of the same size each way end at 1.5 and -0.5, the limits the pivot is
		// expected to stop at.
		Assert.Contains("at InfoPivot (0, 1.5)", Run("On_TouchDown InfoDrag deltaPosition=0,45", "On_TouchDown InfoDrag deltaPosition=0,45"));
		Assert.Contains("at InfoPivot (0, -0.5)", Run("On_TouchDown InfoDrag deltaPosition=0,-60", "On_TouchDown InfoDrag deltaPosition=0,-60"));
		Assert.DoesNotContain("menu InfoPanel", Run("tap ExitInfo"));
	}

	[Fact]
	public void ShareButtonSharesTheScreenshot()
	{
		ToStep(4);
		Run("tap Share");
		Assert.Contains("putExtra(EXTRA_STREAM, file://) putExtra(EXTRA_TEXT, ¡Mira mi selfie!) setType(image/png)", output);
		Run("tap Screenshot", "tap Share");
		// Before any screenshot the shared path is empty; after one, the file is a full 720 by
		// 1280 screen image.
		Assert.Equal(new[] { 720, 1280 }, PngSize(Regex.Match(output, "EXTRA_STREAM, file://(/[^)]+)").Groups[1].Value));
	}

	[Fact]
	public void DigitalEyewearIsTheSceneOne()
	{
		DigitalEyewearBehaviour first = DigitalEyewearBehaviour.Instance;
		Assert.Same(Named("ARCamera").GetComponent<DigitalEyewearBehaviour>(), first);
		ToStep(4);
		Run("tap Reset");
		Assert.Same(Named("ARCamera").GetComponent<DigitalEyewearBehaviour>(), DigitalEyewearBehaviour.Instance);
		// Reset builds a new scene, so Instance must follow to the new ARCamera's component
		// instead of keeping the first one.
		Assert.NotSame(first, DigitalEyewearBehaviour.Instance);
	}

	[Fact]
	public void ReturningTurnsTheFilterOffAndBackOn()
	{
		ToStep(3);
		Assert.Contains("filter CameraFilterPack_Blizzard", Run("tap Return"));
		// From FrameMenu one Return keeps Filter1's Blizzard filter on FilterMenu; a second
		// Return, to StampMenu, turns it off, and Next turns it back on.
		Assert.DoesNotContain("filter CameraFilterPack_Blizzard", Run("tap Return"));
		Assert.Contains("filter CameraFilterPack_Blizzard", Run("tap Next"));
	}

	[Fact]
	public void ChosenOrNoFilterKeepsNextRight()
	{
		ToStep(2);
		Assert.DoesNotContain("button Next", Run("tap Filter0"));
		List<string> screen = Run("tap Filter3", "tap Filter3");
		// Tapping Filter3 twice keeps it chosen with its filter on, while Filter0 means no filter
		// and hides Next.
		Assert.Contains("chosen Filter3", screen);
		Assert.Contains("filter CameraFilterPack_Color_Contrast", screen);
		screen = Run("tap Filter0");
		Assert.DoesNotContain("button Next", screen);
		Assert.DoesNotContain("filter CameraFilterPack_Color_Contrast", screen);
	}

	[Fact]
	public void PressesWaitWhileACaptureIsPending()
	{
		ToStep(2);
		// ReturnButton and the twist are called directly instead of through Run; with isSaving
		// set, the menu and the sticker must stay unchanged.
		GameController.gc.isSaving = true;
		GameController.gc.ReturnButton();
		EasyTouch.Raise("On_Twist", new Gesture { pickedObject = Named("Sticker(Clone)"), twistAngle = 30 });
		GameController.gc.isSaving = false;
		Assert.Contains("menu FilterMenu", host.Screen());
		Assert.Contains("sticker Sticker(Clone)#1 StickersSelfie0 at (0, 0.12) scale 1 rotation 0 flip Nothing", host.Screen());
	}

	[Fact]
	public void PinchStaysNearItsBoundsWithTheRadius()
	{
		ToStep(1);
		Run("tap Sticker0");
		ObjectHandler sticker = Named("Sticker(Clone)").GetComponent<ObjectHandler>();
		foreach (string gesture in new[] { "On_PinchOut", "On_PinchIn" })
		{
			for (int i = 0; i < 40; i++)
				EasyTouch.Raise(gesture, new Gesture { pickedObject = sticker.gameObject, deltaPinch = 30 });
			float scale = sticker.uit.transform.localScale.x;
			// Forty pinches of 30 each way end near the scale limits, 3.5 to 3.6 outward and 0.6
			// to 0.7 inward.
			Assert.InRange(scale, gesture == "On_PinchOut" ? 3.5f : 0.6f, gesture == "On_PinchOut" ? 3.6f : 0.7f);
			// The collider radius is expected to be exactly 490 times the current scale after
			// every pinch.
			Assert.Equal(490 * scale, sticker.GetComponent<SphereCollider>().radius);
		}
		// While a pinch lasts, a new touch does not take the place the sticker moves from.
		List<string> screen = Run("On_TouchStart Sticker(Clone)#1 position=360,720", "On_PinchStart Sticker(Clone)#1", "On_TouchStart Sticker(Clone)#1 position=0,0",
			"On_TouchDown Sticker(Clone)#1 position=360,720 deltaPosition=64,0 touchCount=1");
		Assert.Contains("at (0, 0.12)", screen.Last(line => line.StartsWith("sticker")));
	}

	[Fact]
	public void FrontCameraTurnsAndMirrorsStickers()
	{
		Run("tap SwitchCamera");
		ToStep(1);
		Assert.Contains("sticker Sticker(Clone)#1 StickersSelfie0 at (0, 0.12) scale 1 rotation 180 flip Horizontally", Run("tap Sticker0"));
		// With the front camera a new sticker starts turned 180 and mirrored, and a twist of 30
		// gives 150, the opposite direction to the back camera's +30.
		Assert.Contains("sticker Sticker(Clone)#1 StickersSelfie0 at (0, 0.12) scale 1 rotation 150 flip Horizontally", Run("On_Twist Sticker(Clone)#1 twistAngle=30"));
	}

	[Fact]
	public void NamesWithFewerThanThreeGroupsMakeStartThrow()
	{
		Engine.scenes["Broken"] = () => new GameObject("GameController").AddComponent<GameController>().data = new TextAsset("a|b|c\n///\nd|e|f");
		Application.LoadLevel("Broken");
		// The first Frame ends by loading Broken, whose loader adds the GameController; Start runs
		// on the second Frame, and Engine.Send prints the exception it throws.
		Capture(() => { Engine.Frame(); Engine.Frame(); });
		Assert.Contains("IndexOutOfRangeException", output);
	}
}
