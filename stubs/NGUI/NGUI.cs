// Stand-in for the NGUI widget library: the widgets hold the values that the project sets and reads.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1, 1, 1, 1);
	public int width;
	public int height;
}

public class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Vertically, Both }
	public Flip flip;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}

public class UISprite : UIBasicSprite
{
}

public class UILabel : UIWidget
{
	public string text;
}

public class UIButton : MonoBehaviour
{
	public string normalSprite;
}

public class UISlider : MonoBehaviour
{
	public float value;
}
