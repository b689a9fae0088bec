using UnityEngine;
/// <summary>
/// Controlador de pestaña informativa.
/// </summary>
public class ScrollInfoCOntroller : MonoBehaviour {
	public Transform pivot;
	public float originaly;
	public UILabel[] labels;
	public float[] limitsPriv;
	public float[] limitsTerm;
	public GameObject menu;
	public GameObject dragArea;
	public float scrollVel;
	/// <summary>
	/// limits[0] is the lowest and limits[1] the highest pivot local y. It holds the same array as
	/// limitsPriv or limitsTerm.
	/// </summary>
	public float[] limits;
	// Use this for initialization
	void Start () {
		
	}
	/// <summary>
	/// Llama a pestaña sobre privacidad
	/// </summary>
	public void PrivButton(){
		// Each button resets the scroll to originaly and swaps the visible label and the limit
		// pair.
		pivot.localPosition = new Vector3 (0, originaly, 0);
		menu.SetActive (true);
		labels [0].enabled = true;
		labels [1].enabled = false;
		limits = limitsPriv;
	}
	/// <summary>
	/// Llama a pestaña terminos y condiciones.
	/// </summary>
	public void TermButton(){
		pivot.localPosition = new Vector3 (0, originaly, 0);
		menu.SetActive (true);
		labels [1].enabled = true;
		labels [0].enabled = false;
		limits = limitsTerm;
	}
	void OnEnable(){
		EasyTouch.On_TouchDown += new EasyTouch.TouchDownHandler (OnTouch);
	}
	void OnDisable(){
		EasyTouch.On_TouchDown -= new EasyTouch.TouchDownHandler (OnTouch);
	}
	void OnDestroy(){
		EasyTouch.On_TouchDown -= new EasyTouch.TouchDownHandler (OnTouch);
	}
	/// <summary>
	/// Cierra la pestaña informativa.
	/// </summary>
	public void ExitButton(){
		menu.SetActive (false);
	}
	/// <summary>
	/// evento de controlador táctil
	/// </summary>
	/// <param name="gesture">Gesture.</param>
	void OnTouch(Gesture gesture){
		if (gesture.pickedObject == dragArea) {
			if(gesture.deltaPosition.y >0){
				// The limit is checked before moving, so one step can pass it. After that, only
				// movement in the other direction is allowed.
				if(pivot.localPosition.y < limits[1]){
					// Step is deltaPosition.y times scrollVel times deltaTime. The sign of the
					// delta sets the direction.
					pivot.Translate(Vector3.up*Time.deltaTime*gesture.deltaPosition.y*scrollVel);
				}
			}
			if(gesture.deltaPosition.y <0){
				if(pivot.localPosition.y > limits[0]){
					pivot.Translate(Vector3.up*Time.deltaTime*gesture.deltaPosition.y*scrollVel);
				}
			}
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
