// Stand-in for the Camera Filter Pack image effects: each filter is a component that the project turns
// on and off; the screen is not rendered, so they draw nothing. Brightness keeps its level.
using UnityEngine;

public class CameraFilterPack_Colors_Brightness : MonoBehaviour
{
	public static float ChangeBrightness = 1f;
	public float _Brightness = 1f;

	void Update()
	{
		_Brightness = ChangeBrightness;
	}
}

/// <summary>
/// Unlike the pack's filters, which render an image effect from their settings, these classes have
/// empty bodies and no settings; enabling one only adds Host's filter line.
/// </summary>
public class CameraFilterPack_Fly_Vision : MonoBehaviour { }
public class CameraFilterPack_Drawing_NewCellShading : MonoBehaviour { }
public class CameraFilterPack_Blizzard : MonoBehaviour { }
public class CameraFilterPack_Drawing_Comics : MonoBehaviour { }
public class CameraFilterPack_Atmosphere_Rain : MonoBehaviour { }
public class CameraFilterPack_Color_Contrast : MonoBehaviour { }
public class CameraFilterPack_Color_GrayScale : MonoBehaviour { }
public class CameraFilterPack_Color_Invert : MonoBehaviour { }
public class CameraFilterPack_Distortion_Noise : MonoBehaviour { }
public class CameraFilterPack_Color_Sepia : MonoBehaviour { }
public class CameraFilterPack_Distortion_Twist_Square : MonoBehaviour { }
public class CameraFilterPack_Colors_NewPosterize : MonoBehaviour { }
public class CameraFilterPack_Colors_Threshold : MonoBehaviour { }
public class CameraFilterPack_Color_Chromatic_Aberration : MonoBehaviour { }
public class CameraFilterPack_Drawing_BluePrint : MonoBehaviour { }
public class CameraFilterPack_Drawing_Curve : MonoBehaviour { }
public class CameraFilterPack_Drawing_Crosshatch : MonoBehaviour { }
public class CameraFilterPack_Drawing_Halftone : MonoBehaviour { }
public class CameraFilterPack_Drawing_Laplacian : MonoBehaviour { }
public class CameraFilterPack_Drawing_Manga : MonoBehaviour { }
public class CameraFilterPack_Drawing_Manga3 : MonoBehaviour { }
public class CameraFilterPack_Drawing_Manga_FlashWhite : MonoBehaviour { }
public class CameraFilterPack_Drawing_Manga_Flash_Color : MonoBehaviour { }
public class CameraFilterPack_Drawing_Paper : MonoBehaviour { }
public class CameraFilterPack_Edge_BlackLine : MonoBehaviour { }
public class CameraFilterPack_Edge_Edge_filter : MonoBehaviour { }
public class CameraFilterPack_Edge_Golden : MonoBehaviour { }
public class CameraFilterPack_Gradients_NeonGradient : MonoBehaviour { }
public class CameraFilterPack_Edge_Sigmoid : MonoBehaviour { }
public class CameraFilterPack_FX_8bits : MonoBehaviour { }
public class CameraFilterPack_FX_Ascii : MonoBehaviour { }
public class CameraFilterPack_FX_Dot_Circle : MonoBehaviour { }
public class CameraFilterPack_FX_Hexagon_Black : MonoBehaviour { }
public class CameraFilterPack_Gradients_Ansi : MonoBehaviour { }
public class CameraFilterPack_Sharpen_Sharpen : MonoBehaviour { }
