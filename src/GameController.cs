/*
 * Drives a photo-booth flow built on the Vuforia camera. The steps are a live capture, stickers, a
 * filter, a frame and sharing, tracked by the private counter index running 0 to 4. NextButton and
 * ReturnButton move index up or down and switch the matching menus. ScrollButton reads a
 * list-button press according to the current step. Steps 0, 1 and 3 hand off to the TakePhoto
 * coroutine, which finishes the menu change after the frame renders and, on reaching step 4, reads
 * the framed screen area into photo. Start must run before any handler, since it creates the
 * sticker lists and sets gc.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Vuforia;

public class GameController : MonoBehaviour
{

	public UILabel tmpLabel;
	/// <summary>
	/// Set in Start to the controller that started, so other scripts can reach it without a
	/// reference.
	/// </summary>
	public static GameController gc;
	public PhotoGUI photoGUI;
	public PhotoElements photoElements;
	public StampGUI stampGUI;
	public FilterGUI filterGUI;
	public MarqueGUI marqueGUI;
	public SendGUI sendGUI;
	public EndMenu endMenu;
	public Material[] materials;
	public Transform[] points;
	public GameObject objPrefab;
	public GameObject[] navButtons;
	public Transform stampCenter;
	/// <summary>
	/// Set only when leaving the sticker step; navigation presses are ignored until TakePhoto
	/// clears it a frame later.
	/// </summary>
	public bool isSaving;
	public string[] stampsNames;
	public string[] marquesNames;
	public string[] filterNames;
	/// <summary>
	/// Start splits this text into three sections separated by a line holding only "///": stamp
	/// names, filter names, frame names, one per line. Example: "a\nb\n///\nc\n///\nd" gives stamps
	/// {a,b}, filters {c}, frames {d}. With fewer than two separators, Start throws when reading
	/// nameGroups[2].
	/// </summary>
	public TextAsset data;
	public UILabel[] nameLabels;
	public GameObject generalGUI;
	public Camera cam;
	public GameObject vrCam;
	public DigitalEyewearBehaviour Deb;
	/// <summary>
	/// Sticker handlers that were deselected and deactivated; ScrollButton reuses them before it
	/// instantiates objPrefab.
	/// </summary>
	List<ObjectHandler> objectStock;
	/// <summary>
	/// Stickers currently placed; an empty list hides the next button at the sticker step.
	/// </summary>
	List<ObjectHandler> objectActive;
	/// <summary>
	/// True while TakePhotoButton has frozen a still in place of the live camera.
	/// </summary>
	bool isPhoto;
	bool isFront = true;
	public Texture2D photo;
	Texture2D shaderPhoto;
	Texture2D marquePhoto;
	Texture2D finalTex;
	int width;
	int height;
	/// <summary>
	/// Screen rectangle of the photo frame, computed at step 0 from points; TakePhoto reads pixels
	/// from it at step 4.
	/// </summary>
	Rect photoArea;
	[NonSerialized]
	int index;
	public bool isfrontCamera;
	bool isAlert;
	/// <summary>
	/// Raised with false when moving forward out of the sticker step and with true when returning
	/// to it.
	/// </summary>
	public static event StampHandler Stamp;
	bool isSend;
	/// <summary>
	/// Torch state the user chose; retakes restore it and switching cameras resets it to off.
	/// </summary>
	bool isFlash;
	public delegate void StampHandler(bool isEnable);
	[Serializable]public class PhotoGUI
	{
		public GameObject menu;
		public UIButton photoButton;
		public UISprite photoSprite;
		public GameObject frontPhoto;
		public GameObject tutorial;
		[NonSerialized]public int tutorialIndex;
		public UITexture tutorialImage;
		public GameObject flashButton;
		public Renderer[] photoPlanes;
	}
	[Serializable]public class PhotoElements
	{
		public GameObject menu;
		public UITexture[] renders;
		public GameObject marque;
		public Renderer baseRender;
	}
	[Serializable]public class StampGUI
	{
		public GameObject menu;
		public UISlider ccSlider;
		public GameObject scrollMenu;
		public UILabel[] nameLabels;
		public CameraFilterPack_Colors_Brightness brightnes;



	}
	[Serializable]public class FilterGUI
	{
		public GameObject menu;
		public int filterIndex;
		public ButtonParameters currentBP;
		public UILabel[] nameLabels;
		public string prevComponent;
		public CameraFilterPack_Fly_Vision flyVision;
		public CameraFilterPack_Drawing_NewCellShading newCellShading;
		public CameraFilterPack_Blizzard blizzard;
		public CameraFilterPack_Drawing_Comics comic;
		public CameraFilterPack_Atmosphere_Rain rain;
		public CameraFilterPack_Color_Contrast contrast;
		public CameraFilterPack_Color_GrayScale grayScale;
		public CameraFilterPack_Color_Invert invert;
		public CameraFilterPack_Distortion_Noise noise;
		public CameraFilterPack_Color_Sepia sepia;
		public CameraFilterPack_Distortion_Twist_Square square;
		public CameraFilterPack_Colors_NewPosterize posterize;
		public CameraFilterPack_Colors_Threshold threshold;
		public CameraFilterPack_Color_Chromatic_Aberration aberration;
		public CameraFilterPack_Drawing_BluePrint bluePrint;
		public CameraFilterPack_Drawing_Curve curve;
		public CameraFilterPack_Drawing_Crosshatch crosshatch;
		public CameraFilterPack_Drawing_Halftone halftone;
		public CameraFilterPack_Drawing_Laplacian laplace;
		public CameraFilterPack_Drawing_Manga manga1;
		public CameraFilterPack_Drawing_Manga3 manga3;
		public CameraFilterPack_Drawing_Manga_FlashWhite flashWhite;
		public CameraFilterPack_Drawing_Manga_Flash_Color flashColor;
		public CameraFilterPack_Drawing_Paper paper;
		public CameraFilterPack_Edge_BlackLine blackLine;
		public CameraFilterPack_Edge_Edge_filter edgeFilter;
		public CameraFilterPack_Edge_Golden golden;
		public CameraFilterPack_Gradients_NeonGradient neon;
		public CameraFilterPack_Edge_Sigmoid sigmoid;
		public CameraFilterPack_FX_8bits pixelArt;
		public CameraFilterPack_FX_Ascii ascii;
		public CameraFilterPack_FX_Dot_Circle dotCircle;
		public CameraFilterPack_FX_Hexagon_Black hexagon;
		public CameraFilterPack_Gradients_Ansi ansi;
		public CameraFilterPack_Sharpen_Sharpen sharpen;
	}
	[Serializable]public class MarqueGUI
	{
		public GameObject menu;
		public int  marqueIndex;
		public ButtonParameters currentBP;
		public GameObject scrollMenu;
		public UITexture[] edges;
		public UITexture[] corners;
		public UILabel[] nameLabels;
	}
	[Serializable]public class SendGUI
	{
		public GameObject menu;
		public GameObject alert;
		public UIButton alertButton;
		public UILabel toSend;
	}
	[Serializable]public class EndMenu
	{
		public GameObject menu;
		public UITexture gameOver;
	}
	// Use this for initialization
	void Start ()
	{
		// The separator is a whole "///" line, so the last name of one section never joins the
		// first of the next.
		string[] sep = {"\n///\n"};
		string[] nameGroups = data.text.Split(sep,StringSplitOptions.None);


		stampsNames = nameGroups[0].Split('\n');
		filterNames = nameGroups[1].Split('\n');
		marquesNames = nameGroups[2].Split('\n');
		// -1 means no frame is chosen, so the first press in the frame list always selects.
		marqueGUI.marqueIndex = -1;
		gc = this;
		index = 0;
		objectStock = new List<ObjectHandler>();
		objectActive = new List<ObjectHandler>();
	}

	/// <summary>
	/// Advances one step. Each case increments index before starting TakePhoto, so the coroutine
	/// acts on the new step. At step 4 a press does nothing.
	/// </summary>
	public void NextButton()
	{
		if(!isSaving)
		{
			switch(index)
			{
			case 0:
				index++;
				photoGUI.menu.SetActive(false);
				isSend = true;
				// Starts brightness at the neutral 1, matching the slider midpoint that TakePhoto
				// sets at step 1.
				CameraFilterPack_Colors_Brightness.ChangeBrightness = 1f;
				stampGUI.brightnes.enabled = true;
				navButtons[1].SetActive(false);
				cam = Camera.main;
				// Sizes the base renderer to the local-space width and height between points[0]
				// and points[1], with depth 2.
				photoElements.baseRender.transform.localScale = new Vector3(points[1].localPosition.x-points[0].localPosition.x,
				                                                            points[1].localPosition.y-points[0].localPosition.y,
				                                                            2);
				// x and y come from points[0] in screen pixels, width is points[2].x minus
				// points[0].x, and height is points[1].y minus points[2].y. Example: points[0] at
				// (100,200), points[2] at (900,200) and points[1].y 1400 give an 800 by 1200
				// rectangle.
				photoArea = new Rect(cam.WorldToScreenPoint(points[0].position).x,
				                     cam.WorldToScreenPoint(points[0].position).y,
				                     cam.WorldToScreenPoint(points[2].position).x - cam.WorldToScreenPoint(points[0].position).x,
				                     cam.WorldToScreenPoint(points[1].position).y - cam.WorldToScreenPoint(points[2].position).y);
				Debug.Log(points[0].position);
				StartCoroutine(TakePhoto());
				break;
			case 1:
				index++;
				// The flag blocks double taps until TakePhoto has set up the filter step.
				isSaving = true;
				stampGUI.scrollMenu.SetActive(false);
				Stamp(false);
				navButtons[0].SetActive(false);
				navButtons[1].SetActive(false);
				StartCoroutine(TakePhoto());
				break;
			case 2:
				index++;
				// Next is offered at the frame step only when a frame was already chosen earlier.
				if(marqueGUI.currentBP == null)
				{
					navButtons[1].SetActive(false);
				}
				else
				{
					navButtons[1].SetActive(true);
				}
				filterGUI.menu.SetActive(false);
				marqueGUI.menu.SetActive(true);
				photoElements.marque.SetActive(true);
				break;
			case 3:
				index++;
				navButtons[0].SetActive(false);
				navButtons[1].SetActive(false);
				// The buttons and frame list are hidden before the coroutine runs, so they are not
				// drawn in the frame it reads.
				marqueGUI.scrollMenu.SetActive(false);
				StartCoroutine(TakePhoto());
				break;
			}
		}
	}
	
	/// <summary>
	/// Steps back one step, undoing what NextButton and TakePhoto showed; at step 0 it only logs.
	/// </summary>
	public void ReturnButton()
	{
		if(!isSaving)
		{
			switch(index)
			{
			case 0:
				Debug.Log("Ver vidéo");
				break;
			case 1:
				index--;
				navButtons[0].SetActive(false);
				photoGUI.menu.SetActive(true);
				isSend = false;
				// Turns the chosen filter's effects off but keeps currentBP and filterIndex, so
				// TakePhoto re-enables them when the filter step is reached again.
				if(filterGUI.currentBP != null)
				{
					filterGUI.currentBP.selected.enabled = false;
					FilterHandler(filterGUI.currentBP.i,false);
				}
				stampGUI.brightnes.enabled = false;
				stampGUI.menu.SetActive(false);
				photoElements.menu.SetActive(false);
				navButtons[1].SetActive(false);
				// Resets the toggle so the next TakePhotoButton press captures rather than
				// retakes.
				isPhoto = false;
				photoGUI.frontPhoto.SetActive(true);
				photoGUI.photoButton.normalSprite = "Main-CameraButton";
				photoGUI.photoSprite.width = 560;
				photoGUI.photoSprite.height = 520;
				// Restarts the live camera that TakePhotoButton stopped when the photo was frozen,
				// and shows it, the torch and the flash button again as a retake does.
				CameraDevice.Instance.Start();
				photoGUI.photoPlanes[1].enabled = false;
				photoGUI.photoPlanes[0].enabled = true;
				if(CameraDevice.Instance.SetFlashTorchMode(isFlash))
				{
					photoGUI.flashButton.SetActive(true);
				}
				break;
			case 2:
				index--;
				// Re-shows the two overlay renders that the filter step hid.
				photoElements.renders[1].enabled = true;
				photoElements.renders[2].enabled = true;
				photoElements.menu.SetActive(true);
				stampGUI.menu.SetActive(true);
				if(filterGUI.currentBP != null)
				{
					filterGUI.currentBP.selected.enabled = false;
					FilterHandler(filterGUI.currentBP.i,false);
				}
				stampGUI.scrollMenu.SetActive(true);
				Stamp(true);
				filterGUI.menu.SetActive(false);
				// Same rule as TakePhoto's step 1: next is offered only with at least one sticker
				// placed.
				if(objectActive.Count == 0)
				{
					navButtons[1].SetActive(false);
				}
				else
				{
					navButtons[1].SetActive(true);
				}
				break;
			case 3:
				index--;
				marqueGUI.menu.SetActive(false);
				filterGUI.menu.SetActive(true);
				if(filterGUI.currentBP != null)
				{
					filterGUI.currentBP.selected.enabled = true;
					FilterHandler(filterGUI.currentBP.i,true);
				}

				photoElements.marque.SetActive(false);
				// filterIndex 0 is the no-filter choice, so next is offered only while a real
				// filter is on.
				if(filterGUI.filterIndex == 0)
				{
					navButtons[1].SetActive(false);
				}
				else
				{
					navButtons[1].SetActive(true);
				}
				break;
			case 4:
				index--;
				// Leaving the send step closes the info alert and restores its sprite, so
				// AlertButton starts closed next time.
				isAlert = false;
				sendGUI.alertButton.normalSprite = "Main-Info";
				sendGUI.menu.SetActive(false);
				sendGUI.alert.SetActive(false);
				marqueGUI.menu.SetActive(true);
				marqueGUI.scrollMenu.SetActive(true);
				photoElements.marque.SetActive(true);
				if(marqueGUI.currentBP == null)
				{
					navButtons[1].SetActive(false);
				}
				else
				{
					navButtons[1].SetActive(true);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Handles a list-button press whose meaning depends on the step: at 1 it toggles a sticker, at
	/// 2 it picks a filter, and at any other step it toggles a frame. bp carries the index i, the
	/// label texts and, for stickers, the handler it owns.
	/// </summary>
	public void ScrollButton(ButtonParameters bp)
	{
		
		if(index == 1)
		{
			bp.selected.enabled = !bp.selected.enabled;
			// A button without a handler has no sticker placed yet, so this press places one;
			// otherwise the press removes it.
			if(bp.oh == null)
			{
				stampGUI.nameLabels[0].text = bp.nameLabel[0];
				stampGUI.nameLabels[2].text = bp.nameLabel[2];
				navButtons[1].SetActive(true);
				// Only an empty pool instantiates objPrefab; otherwise the first pooled handler is
				// reset to the origin and reused.
				if(objectStock.Count == 0)
				{
					GameObject stamp = Instantiate(objPrefab,Vector3.zero,Quaternion.identity) as GameObject;
					bp.oh = stamp.GetComponent<ObjectHandler>();
				}
				else
				{
					bp.oh = objectStock[0];
					bp.oh.gameObject.transform.position = Vector3.zero;
					bp.oh.gameObject.SetActive(true);
					objectStock.RemoveAt(0);
				}
				bp.oh.InitStamp();
				bp.oh.transform.parent = photoElements.menu.transform;
				bp.oh.transform.localScale = Vector3.one;
				
				// The texture path is built from the button index; for example, i = 3 loads
				// "Textures/Stickers/StickersSelfie3".
				bp.oh.uit.mainTexture = Resources.Load("Textures/Stickers/StickersSelfie"+bp.i) as Texture2D;
				bp.oh.uit.flip = UIBasicSprite.Flip.Nothing;
				objectActive.Add(bp.oh);
			}
			else
			{
				stampGUI.nameLabels[0].text = string.Empty;
				stampGUI.nameLabels[2].text = string.Empty;
				
				objectActive.Remove(bp.oh);
				// The handler is pooled and deactivated rather than destroyed, and bp drops it so
				// its next press places a sticker again.
				objectStock.Add(bp.oh);
				bp.oh.gameObject.SetActive(false);
				bp.oh = null;
				if(objectActive.Count == 0)
				{
					navButtons[1].SetActive(false);
				}
				// Releases assets nothing references any more, such as the removed sticker's
				// texture.
				Resources.UnloadUnusedAssets();
			}
		}
		else if(index == 2)
		{
			// Pressing the filter already chosen does nothing; choosing index 0 is how no filter
			// is selected.
			if(filterGUI.filterIndex != bp.i)
			{
				// The old filter's effects go off before the new ones come on, so only one
				// filter's set is active.
				if(filterGUI.currentBP != null)
				{
					filterGUI.currentBP.selected.enabled = false;
					FilterHandler(filterGUI.currentBP.i,false);
				}
				filterGUI.currentBP = bp;
				filterGUI.currentBP.selected.enabled = true;
				filterGUI.filterIndex = bp.i;
				FilterHandler(filterGUI.currentBP.i,true);
				if(bp.i == 0)
				{
					navButtons[1].SetActive(false);
					filterGUI.nameLabels[1].text = string.Empty;
				}
				else
				{
					navButtons[1].SetActive(true);
					filterGUI.nameLabels[1].text = bp.nameLabel[1];
				}
			}
		}
		else
		{
			Debug.Log(marqueGUI.marqueIndex);
			// A different frame selects it; pressing the chosen frame again clears it in the else
			// branch.
			if(marqueGUI.marqueIndex != bp.i)
			{
				
				photoElements.marque.SetActive(true);
				if(marqueGUI.currentBP != null)
				{
					marqueGUI.currentBP.selected.enabled = false;
				}
				marqueGUI.currentBP = bp;
				marqueGUI.currentBP.selected.enabled = true;
				marqueGUI.marqueIndex = bp.i;
				// Edge and corner textures share a stem by index and differ by suffix; for
				// example, i = 2 loads "Frame-2B" for edges and "Frame-2A" for corners.
				Texture2D edgeTex = Resources.Load("Textures/Marques/Frame-"+bp.i+"B") as Texture2D;
				Texture2D cornerTex = Resources.Load("Textures/Marques/Frame-"+bp.i+"A") as Texture2D;
				// Labels are copied one to one, so nameLabels and bp.nameLabel need at least three
				// entries here.
				for(int i = 0; i < 3; i++)
				{
					marqueGUI.nameLabels[i].text = bp.nameLabel[i];
				}
				// All four edges share one texture and all four corners share the other.
				for(int i = 0; i < 4; i++)
				{
					marqueGUI.edges[i].mainTexture = edgeTex;
					marqueGUI.corners[i].mainTexture = cornerTex;
				}
				// Runs after the reassignment, so the previous frame's textures are no longer
				// referenced and can be released.
				Resources.UnloadUnusedAssets();
				
				navButtons[1].SetActive(true);
			}
			else
			{
				for(int i = 0; i < 3; i++)
				{
					marqueGUI.nameLabels[i].text = string.Empty;
				}
				marqueGUI.marqueIndex = -1;
				marqueGUI.currentBP.selected.enabled = false;
				marqueGUI.currentBP = null;
				photoElements.marque.SetActive(false);
				navButtons[1].SetActive(false);
			}
		}

		
	}
	/// <summary>
	/// Switches the camera effects tied to a filter index on or off; indices 1, 2, 16 and 17 drive
	/// two effects together. Index 0, or any index outside 1 to 27, matches no case and changes
	/// nothing, which is why 0 acts as no filter.
	/// </summary>
	public void FilterHandler(int i, bool isEnabled)
	{
		switch(i)
		{
		case 1:
			filterGUI.newCellShading.enabled = isEnabled;
			filterGUI.blizzard.enabled = isEnabled;
			break;
		case 2:
			filterGUI.flyVision.enabled = isEnabled;
			filterGUI.rain.enabled = isEnabled;
			break;
		case 3:
			filterGUI.contrast.enabled = isEnabled;
			break;
		case 4:
			filterGUI.grayScale.enabled = isEnabled;
			break;
		case 5:
			filterGUI.invert.enabled = isEnabled;
			break;
		case 6:
			filterGUI.sepia.enabled = isEnabled;
			break;
		case 7:
			filterGUI.square.enabled = isEnabled;
			break;
		case 8:
			filterGUI.posterize.enabled = isEnabled;
			break;
		case 9:
			filterGUI.threshold.enabled = isEnabled;
			break;
		case 10:
			filterGUI.aberration.enabled = isEnabled;
			break;
		case 11:
			filterGUI.bluePrint.enabled = isEnabled;
			break;
		case 12:
			filterGUI.crosshatch.enabled = isEnabled;
			break;
		case 13:
			filterGUI.curve.enabled = isEnabled;
			break;
		case 14:
			filterGUI.halftone.enabled = isEnabled;
			break;
		case 15:
			filterGUI.laplace.enabled = isEnabled;
			break;
		case 16:
			filterGUI.manga1.enabled = isEnabled;
			filterGUI.manga3.enabled = isEnabled;
			break;
		case 17:
			filterGUI.flashColor.enabled = isEnabled;
			filterGUI.flashWhite.enabled = isEnabled;
			break;
		case 18:
			filterGUI.paper.enabled = isEnabled;
			break;
		case 19:
			filterGUI.blackLine.enabled = isEnabled;
			break;
		case 20:
			filterGUI.edgeFilter.enabled = isEnabled;
			break;
		case 21:
			filterGUI.golden.enabled = isEnabled;
			break;
		case 22:
			filterGUI.pixelArt.enabled = isEnabled;
			break;
		case 23:
			filterGUI.ascii.enabled = isEnabled;
			break;
		case 24:
			filterGUI.dotCircle.enabled = isEnabled;
			break;
		case 25:
			filterGUI.hexagon.enabled = isEnabled;
			break;
		case 26:
			filterGUI.ansi.enabled = isEnabled;
			break;
		case 27:
			filterGUI.sharpen.enabled = isEnabled;
			break;
		}
	}
	
	/// <summary>
	/// Flips the stored torch state and applies it, ignoring whether the device accepted it.
	/// </summary>
	public void ActiveFlash()
	{
		isFlash = !isFlash;
		CameraDevice.Instance.SetFlashTorchMode(isFlash);
	}
	
	/// <summary>
	/// Waiting for the end of the frame lets the screen finish rendering before ReadPixels and
	/// before the step's menus change. NextButton starts this only after moving to step 1, 2 or 4,
	/// so no case is needed for step 3.
	/// </summary>
	IEnumerator TakePhoto()
	{
		yield return new WaitForEndOfFrame();
		switch(index)
		{
		case 1:
			photoElements.renders[1].enabled = true;
			photoElements.renders[2].enabled = true;
			photoElements.menu.SetActive(true);
			// Resets the slider to the midpoint that ColorCorrector maps to brightness 1.
			stampGUI.ccSlider.value = 0.5f;
			photoElements.renders[1].mainTexture = photo;
			photoElements.renders[2].mainTexture = photo;
			// Both overlay renders get the photo but start fully transparent, with alpha 0.
			photoElements.renders[1].color = new Color(1,1,1,0);
			photoElements.renders[2].color = new Color(1,1,1,0);
			stampGUI.menu.SetActive(true);
			if(objectActive.Count == 0)
			{
				navButtons[1].SetActive(false);
			}
			else
			{
				navButtons[1].SetActive(true);
			}
			break;
		case 2:
			photoElements.renders[1].enabled = false;
			photoElements.renders[2].enabled = false;
			
			stampGUI.menu.SetActive(false);
			filterGUI.menu.SetActive(true);
			if(filterGUI.currentBP != null)
			{
				filterGUI.currentBP.selected.enabled = true;
				FilterHandler(filterGUI.currentBP.i,true);
			}
			if(filterGUI.filterIndex == 0)
			{
				navButtons[1].SetActive(false);
			}
			else
			{
				navButtons[1].SetActive(true);
			}
			break;
		case 4:
			// Copies the rectangle from step 0 into a new RGB texture, with width and height
			// truncated to whole pixels.
			Texture2D _photo = new Texture2D((int)photoArea.width,(int)photoArea.height,TextureFormat.RGB24,false);
			Debug.Log(photoArea);
			_photo.ReadPixels(photoArea,0,0);
			_photo.Apply();
			// Frees the previous capture, unless it is the photo that the sticker step shows.
			if(photo != photoElements.renders[1].mainTexture)
			{
				Destroy(photo);
			}
			photo = _photo;
			navButtons[0].SetActive(true);
			marqueGUI.menu.SetActive(false);
			sendGUI.menu.SetActive(true);
			break;
		}
		// Every case ends here, showing the back button again and clearing isSaving.
		navButtons[0].SetActive(true);
		isSaving = false;
	}

	/// <summary>
	/// Copies a width by height region, starting at the screen's bottom-left corner, into a new
	/// finalTex once the frame has rendered.
	/// </summary>
	IEnumerator TakeFinalTex()
	{
		yield return new WaitForEndOfFrame();
		finalTex = new Texture2D(width,height,TextureFormat.RGB24,false);
		Debug.Log(width +"  "+ height);
		finalTex.ReadPixels(new Rect(0,0,width,height),0,0);
		finalTex.Apply();
	}
	
	/// <summary>
	/// Alternates between freezing the camera into a still and returning to live view, with the
	/// button sprite and size following the state.
	/// </summary>
	public void TakePhotoButton()
	{
		isPhoto = !isPhoto;
		if(isPhoto)
		{
			isSend = true;
			CameraDevice.Instance.Stop();
			Debug.Log(photoGUI.photoPlanes[0].material.mainTexture.width);
			// Plane 0's camera texture is handed to plane 1, which is shown in place of the live
			// plane while the camera is stopped.
			Texture2D textura = photoGUI.photoPlanes[0].material.mainTexture as Texture2D;
			textura.Apply();
			photoGUI.photoPlanes[1].material.mainTexture = textura;
			// Turns the torch off while the still is shown; isFlash is kept so the retake branch
			// restores it.
			CameraDevice.Instance.SetFlashTorchMode(false);

			navButtons[1].SetActive(true);
			photoGUI.photoPlanes[0].enabled = false;
			photoGUI.photoPlanes[1].enabled = true;

			photoGUI.frontPhoto.SetActive(false);
			photoGUI.flashButton.SetActive(false);
			
			photoGUI.photoButton.normalSprite = "Main-RetryButton";
			// The retake button is drawn at half the capture button's size: 280 by 260 against 560
			// by 520.
			photoGUI.photoSprite.width = 280;
			photoGUI.photoSprite.height = 260;
		}
		else
		{
			isSend = false;

			CameraDevice.Instance.Start();
			CameraDevice.Instance.SetFlashTorchMode(isFlash);
			navButtons[1].SetActive(false);
			photoGUI.frontPhoto.SetActive(true);
			photoGUI.photoPlanes[1].enabled = false;
			photoGUI.photoPlanes[0].enabled = true;
			// SetFlashTorchMode(isFlash) keeps the torch as the user set it. Its result
			// decides whether the device offers a flash button at all.
			if(CameraDevice.Instance.SetFlashTorchMode(isFlash))
			{
				photoGUI.flashButton.SetActive(true);
			}
			photoGUI.photoButton.normalSprite = "Main-CameraButton";
			photoGUI.photoSprite.width = 560;
			photoGUI.photoSprite.height = 520;
		}
	}

	/// <summary>
	/// Reinitialises the device for the other camera, calling stop, init and start in that order.
	/// </summary>
	public void SwitchCameraButton()
	{
		isfrontCamera = !isfrontCamera;
		if(isfrontCamera)
		{
			CameraDevice.Instance.Stop();
			CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_FRONT);
			CameraDevice.Instance.Start();
		}
		else
		{
			CameraDevice.Instance.Stop();
			CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_BACK);
			CameraDevice.Instance.Start();
		}
		// Resets the torch to off; the flash button shows only when the new camera accepts torch
		// mode.
		isFlash = false;
		if(CameraDevice.Instance.SetFlashTorchMode(false))
		{
			photoGUI.flashButton.SetActive(true);
		}
		else
		{
			photoGUI.flashButton.SetActive(false);
		}
	}
	
	/// <summary>
	/// Toggles the tutorial panel. Opening it always starts on page 0 with "Tut-1"; closing it
	/// copies plane 0's mesh onto plane 1 and unloads unused assets.
	/// </summary>
	public void TutorialBurron()
	{
		if(!photoGUI.tutorial.activeSelf)
		{
			photoGUI.tutorialImage.mainTexture = Resources.Load("Textures/Tut-1") as Texture2D;
			photoGUI.tutorialIndex = 0;
		}
		else
		{
			photoGUI.photoPlanes[1].GetComponent<MeshFilter>().sharedMesh = photoGUI.photoPlanes[0].GetComponent<MeshFilter>().sharedMesh;
			Resources.UnloadUnusedAssets();
		}
		photoGUI.tutorial.SetActive(!photoGUI.tutorial.activeSelf);
	}
	
	/// <summary>
	/// On page 0 this closes the tutorial; on any other page it returns to page 0.
	/// </summary>
	public void TutorialButtonA()
	{
		if(photoGUI.tutorialIndex == 0)
		{
			TutorialBurron();
		}
		else
		{
			photoGUI.tutorialImage.mainTexture = Resources.Load("Textures/Tut-1") as Texture2D;
			photoGUI.tutorialIndex = 0;
			Resources.UnloadUnusedAssets();
		}
	}
	
	/// <summary>
	/// On page 1 this closes the tutorial; on any other page it goes to page 1.
	/// </summary>
	public void TutorialButtonB()
	{
		if(photoGUI.tutorialIndex == 1)
		{
			TutorialBurron();
		}
		else
		{
			photoGUI.tutorialImage.mainTexture = Resources.Load("Textures/Tut-2") as Texture2D;
			photoGUI.tutorialIndex = 1;
			Resources.UnloadUnusedAssets();
		}
		
	}
	
	/// <summary>
	/// Maps the slider range 0 to 1 onto brightness. Above 0.5 it rises with slope 0.7, so 1 gives
	/// 1.35; below 0.5 it falls with slope 1, so 0.25 gives 0.75 and 0 gives 0.5. Only the exact
	/// midpoint also writes _Brightness on the component.
	/// </summary>
	public void ColorCorrector()
	{
		if(stampGUI.ccSlider.value > 0.5f)
		{
			CameraFilterPack_Colors_Brightness.ChangeBrightness = 1f + (stampGUI.ccSlider.value - 0.5f)*0.7f;
		}
		if(stampGUI.ccSlider.value == 0.5f)
		{
			CameraFilterPack_Colors_Brightness.ChangeBrightness = 1;
			stampGUI.brightnes._Brightness = 1;
		}
		if(stampGUI.ccSlider.value < 0.5f)
		{
			CameraFilterPack_Colors_Brightness.ChangeBrightness = 1-(0.5f - stampGUI.ccSlider.value);
		}
	}
	
	/// <summary>
	/// Saves photo, the frame capture from step 4, to the Android gallery, then opens a share
	/// intent with the same texture.
	/// </summary>
	public void SendImage()
	{
		isSend = true;
		SA_Singleton<AndroidCamera>.Instance.SaveImageToGallery(photo, "Screenshot");
		
		AndroidSocialGate.StartShareIntent ("Comparte tu Selfie :D", string.Empty, photo, string.Empty);
	}
	
	/// <summary>
	/// Reloading the scene discards all state; the new scene's Start sets gc again.
	/// </summary>
	public void ResetButton()
	{
		endMenu.gameOver.enabled = false;
		Application.LoadLevel("MainScene");
	}
	
	public void PrivButton()
	{
		Application.OpenURL("https://www.google.com");
	}
	
	public void TermButton()
	{
		Application.OpenURL("https://www.google.com");
	}
	
	/// <summary>
	/// Toggles the info panel and swaps the button sprite to match; ReturnButton from step 4 resets
	/// it to closed.
	/// </summary>
	public void AlertButton()
	{
		isAlert = !isAlert;
		sendGUI.alert.SetActive(isAlert);
		if(isAlert)
		{
			sendGUI.alertButton.normalSprite = "tache";
		}
		else
		{
			sendGUI.alertButton.normalSprite = "Main-Info";
		}
	}
}
