/*
 * Scrolls a horizontal menu, the first child with a Rigidbody, by dragging and lets it coast on
 * release. A touch start on this object stops the coast and marks a drag. On drag end the release
 * speed becomes the Rigidbody velocity. While not dragging, Update pushes the menu back whenever
 * the first item passes the left limit or the last item passes the right one; limits and firstLast
 * each need two entries.
 */
using UnityEngine;

public class ScrollBarController : MonoBehaviour {
	public Transform[] limits;
	public Transform[] firstLast;
	private Transform scrollMenu;
	private Rigidbody scrollRB;
	private bool isDrag;
	private int width;
	// Use this for initialization
	void Start () {
		scrollMenu = transform.GetChild (0);
		scrollRB = scrollMenu.GetComponent<Rigidbody> ();
		width = Screen.width;
	}
	void OnEnable(){
		gameObject.layer = LayerMask.NameToLayer("touch");
		EasyTouch.On_Drag+= new EasyTouch.DragHandler(OnDragStay);
		EasyTouch.On_DragEnd+=new EasyTouch.DragEndHandler(DragEnd);
		EasyTouch.On_TouchStart+= new EasyTouch.TouchStartHandler(OnTouchStart);

		
	}
	void OnDisable(){
		EasyTouch.On_Drag-= new EasyTouch.DragHandler(OnDragStay);
		EasyTouch.On_DragEnd-= new EasyTouch.DragEndHandler(DragEnd);
		EasyTouch.On_TouchStart-= new EasyTouch.TouchStartHandler(OnTouchStart);
	}
	void OnDestroy(){
		EasyTouch.On_Drag-= new EasyTouch.DragHandler(OnDragStay);
		EasyTouch.On_DragEnd-= new EasyTouch.DragEndHandler(DragEnd);
		EasyTouch.On_TouchStart-= new EasyTouch.TouchStartHandler(OnTouchStart);
	}
	void OnTouchStart(Gesture gesture){
		if (gesture.pickedObject == gameObject) {
			isDrag = true;
			scrollRB.velocity = Vector3.zero;
		}
	}
	void OnDragStay(Gesture gesture){
		if(gesture.pickedObject == gameObject){
			// Moves by a tenth of the screen delta, scaled by frame time.
			scrollMenu.Translate(Vector3.right * (gesture.deltaPosition.x * 0.1f)*Time.deltaTime,Space.Self);
		}
	}
	void DragEnd(Gesture gesture){
		if (gesture.pickedObject == gameObject) {
			isDrag = false;
			// Example: a last delta of 50 pixels gives a velocity of 5 along x.
			scrollRB.velocity = Vector3.right * (gesture.deltaPosition.x * 0.1f);
		}
	}
	void Update () {
		if (!isDrag) {
			if (firstLast [0].position.x > limits [0].position.x) {
				scrollRB.velocity = Vector3.zero;
				// Moves back by exactly the overshoot, so an item 0.3 past the limit lands on it.
				scrollMenu.Translate (-Vector3.right * (firstLast [0].position.x - limits [0].position.x));
			}
			if (firstLast [1].position.x < limits [1].position.x) {
				scrollRB.velocity = Vector3.zero;
				scrollMenu.Translate (Vector3.right * (limits [1].position.x - firstLast [1].position.x));
			}
		}
	}
}
