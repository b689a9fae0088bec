using UnityEngine;

/// <summary>
/// One button of a scroll menu. i is its number and group its name group in GameController (0
/// stickers, 1 filters, 2 frames); selected is the highlight shown while it is chosen, and oh the
/// sticker it placed.
/// </summary>
public class ButtonParameters : MonoBehaviour {
	public int i;
	public int group;
	public UISprite selected;
	public ObjectHandler oh;
	public string[] nameLabel;
	void Start () {
		// Line i of the group holds the three label texts, split by '|'.
		string[][] names = {GameController.gc.stampsNames, GameController.gc.filterNames, GameController.gc.marquesNames};
		nameLabel = names[group][i].Split('|');
	}
}
