/*
 * Lets the user move, scale, rotate and mirror a stamp texture by touch through EasyTouch gesture
 * events. The move, scale, rotate and mirror handlers act only when the gesture picked this object
 * and the game controller is not saving. Enabling resets the texture's scale, rotation and
 * collider radius, subscribes every handler, and starts init to place the texture at the
 * controller's stamp center. Disabling or destroying unsubscribes the handlers. The collider
 * radius follows the texture scale so the touch area grows and shrinks with pinch zoom, and the
 * Stamp event can switch the collider, and with it picking, on or off.
 */
using UnityEngine;
using System.Collections;

public class ObjectHandler : MonoBehaviour {
	public UITexture uit;
	/// <summary>
	/// World point of the last touch seen; OnTouch measures the drag direction from it.
	/// </summary>
	Vector3 lastPos;
	/// <summary>
	/// True between pinch start and pinch end.
	/// </summary>
	bool isPinch;
	GameController gc;
	SphereCollider c;
	void Start () {
	
	}
	void OnEnable(){
		// Components are fetched on the first enable only; later enables reuse them.
		if (c == null) {
			c=GetComponent<SphereCollider>();
			gc=GameController.gc;
		}
		c.enabled = true;
		// 490 is the base radius that the pinch handlers multiply by the texture's x scale.
		c.radius = 490;
		uit.transform.localScale = Vector3.one;
		uit.transform.localRotation = Quaternion.identity;
		gameObject.layer = LayerMask.NameToLayer("touch");
		// Placement waits a frame inside init, so the texture is hidden until then.
		StartCoroutine (init ());
		GameController.Stamp += new GameController.StampHandler(EnableStamp);
		EasyTouch.On_TouchDown += new EasyTouch.TouchDownHandler(OnTouch);
		EasyTouch.On_TouchStart+= new EasyTouch.TouchStartHandler(OnTouchStart);
		EasyTouch.On_PinchIn+= new EasyTouch.PinchInHandler(OnPinchIn);
		EasyTouch.On_PinchOut+= new EasyTouch.PinchOutHandler(OnPinchOut);
		EasyTouch.On_Twist+= new EasyTouch.TwistHandler(OnTwist);
		EasyTouch.On_DoubleTap+= new EasyTouch.DoubleTapHandler(OnDoubleTap);
		EasyTouch.On_PinchStart+= new EasyTouch.PinchStartHandler(OnPinchStart);
		EasyTouch.On_PinchEnd+= new EasyTouch.PinchEndHandler(OnPinchEnd);

	}
	void OnDisable(){
		// Removing a new delegate for the same method and target matches the one added in
		// OnEnable.
		GameController.Stamp -= new GameController.StampHandler(EnableStamp);
		
		EasyTouch.On_TouchDown -= new EasyTouch.TouchDownHandler(OnTouch);
		EasyTouch.On_TouchStart-= new EasyTouch.TouchStartHandler(OnTouchStart);
		EasyTouch.On_PinchIn-= new EasyTouch.PinchInHandler(OnPinchIn);
		EasyTouch.On_PinchOut-= new EasyTouch.PinchOutHandler(OnPinchOut);
		EasyTouch.On_Twist-= new EasyTouch.TwistHandler(OnTwist);
		EasyTouch.On_DoubleTap-= new EasyTouch.DoubleTapHandler(OnDoubleTap);
		EasyTouch.On_PinchStart-= new EasyTouch.PinchStartHandler(OnPinchStart);
		EasyTouch.On_PinchEnd-= new EasyTouch.PinchEndHandler(OnPinchEnd);

	}
	void OnDestroy(){
		GameController.Stamp -= new GameController.StampHandler(EnableStamp);
		
		EasyTouch.On_TouchDown -= new EasyTouch.TouchDownHandler(OnTouch);
		EasyTouch.On_TouchStart-= new EasyTouch.TouchStartHandler(OnTouchStart);
		EasyTouch.On_PinchIn-= new EasyTouch.PinchInHandler(OnPinchIn);
		EasyTouch.On_PinchOut-= new EasyTouch.PinchOutHandler(OnPinchOut);
		EasyTouch.On_Twist-= new EasyTouch.TwistHandler(OnTwist);
		EasyTouch.On_DoubleTap-= new EasyTouch.DoubleTapHandler(OnDoubleTap);
		EasyTouch.On_PinchStart-= new EasyTouch.PinchStartHandler(OnPinchStart);
		EasyTouch.On_PinchEnd-= new EasyTouch.PinchEndHandler(OnPinchEnd);
	}
	public void InitStamp(){ 
		StartCoroutine (init ());		
	}

	/// <summary>
	/// Hides the texture until the frame has ended, then centres this object and puts the texture
	/// at the stamp center. For the front camera it turns the texture 180 degrees about z and
	/// mirrors it horizontally.
	/// </summary>
	IEnumerator init(){
		uit.enabled = false;
		yield return new WaitForEndOfFrame();
		transform.localPosition = Vector3.zero;
		uit.transform.position = gc.stampCenter.position;
		if (gc.isfrontCamera) {
			uit.transform.localRotation = Quaternion.Euler(0,0,180);
			uit.flip = UIBasicSprite.Flip.Horizontally;
		}
		uit.enabled = true;
	}
	void OnTouchStart(Gesture gesture){
		// Skipped while a pinch is in progress, so lastPos is not moved then.
		if (gesture.pickedObject == gameObject && !isPinch && !gc.isSaving) {
			lastPos = gesture.GetTouchToWorldPoint (0);
		}
	}
	void EnableStamp(bool isEnable){
		c.enabled = isEnable;
	}
	void OnPinchStart(Gesture gesture){
		isPinch = true;
	}
	void OnPinchEnd(Gesture gesture){
		isPinch = false;
	}
	void OnPinchIn(Gesture gesture){
		if (gesture.pickedObject == gameObject) {
			// Shrinks only while x scale is above 0.7. Example: scale 1, deltaPinch 20, deltaTime
			// 0.02 gives a step of 0.04, so the scale becomes 0.96 and the radius 470.4.
			if(uit.transform.localScale.x > 0.7f && !gc.isSaving){
				uit.transform.localScale -= Vector3.one*gesture.deltaPinch*Time.deltaTime*0.1f;
				c.radius = 490 * uit.transform.localScale.x;
			}
		}
	}
	void OnPinchOut(Gesture gesture){
		if (gesture.pickedObject == gameObject) {
			// Grows only while x scale is below 3.5, with the same step as pinch in.
			if(uit.transform.localScale.x < 3.5f && !gc.isSaving){
				uit.transform.localScale += Vector3.one*gesture.deltaPinch*Time.deltaTime*0.1f;
				c.radius = 490 * uit.transform.localScale.x;
			}
		}
	}
	void OnTouch(Gesture gesture){
		// Needs one finger and a world point that differs from lastPos, so Normalize never gets a
		// zero vector.
		if (gesture.pickedObject == gameObject && gesture.GetTouchToWorldPoint (0) != lastPos && !gc.isSaving && gesture.touchCount == 1) {
			// Direction from lastPos to the current point, with length three times the screen
			// delta's magnitude.
			Vector3 dir = Vector3.Normalize(gesture.GetTouchToWorldPoint(0)-lastPos) * gesture.deltaPosition.magnitude * 3;

			if(gc.isfrontCamera){
				// With the front camera the texture also moves by -2 times the vertical part.
				uit.transform.localPosition += new Vector3(0, -2* dir.y, 0);
			}
			transform.localPosition += dir;
			lastPos = gesture.GetTouchToWorldPoint(0);
		}
	}
	void OnTwist(Gesture gesture){
		if (gesture.pickedObject == gameObject && !gc.isSaving) {
			Vector3 ang = uit.transform.localRotation.eulerAngles;
			// The twist sign is reversed for the front camera, where init turned the texture 180
			// degrees.
			if(gc.isfrontCamera){
				ang -= Vector3.forward * gesture.twistAngle;
			}else{
				ang += Vector3.forward * gesture.twistAngle;
			}
			uit.transform.localRotation = Quaternion.Euler(ang);
		}
	}
	void OnDoubleTap(Gesture gesture){
		if (gesture.pickedObject == gameObject&& !gc.isSaving) {
			// Any flip other than Nothing goes back to Nothing.
			if(uit.flip == UIBasicSprite.Flip.Nothing){
				uit.flip = UIBasicSprite.Flip.Horizontally;
			}else{
				uit.flip=UIBasicSprite.Flip.Nothing;

			}
		}
	}
}
