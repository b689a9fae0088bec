// Stand-in for the EasyTouch gesture library: its static events, their handler types and Gesture. The
// start raises an event with Raise in place of the touch screen.
using System;
using System.Reflection;
using UnityEngine;

public static class EasyTouch
{
	public delegate void TouchStartHandler(Gesture gesture);
	public delegate void TouchDownHandler(Gesture gesture);
	public delegate void DragHandler(Gesture gesture);
	public delegate void DragEndHandler(Gesture gesture);
	public delegate void PinchStartHandler(Gesture gesture);
	public delegate void PinchInHandler(Gesture gesture);
	public delegate void PinchOutHandler(Gesture gesture);
	public delegate void PinchEndHandler(Gesture gesture);
	public delegate void TwistHandler(Gesture gesture);
	public delegate void DoubleTapHandler(Gesture gesture);
	public static event TouchStartHandler On_TouchStart;
	public static event TouchDownHandler On_TouchDown;
	public static event DragHandler On_Drag;
	public static event DragEndHandler On_DragEnd;
	public static event PinchStartHandler On_PinchStart;
	public static event PinchInHandler On_PinchIn;
	public static event PinchOutHandler On_PinchOut;
	public static event PinchEndHandler On_PinchEnd;
	public static event TwistHandler On_Twist;
	public static event DoubleTapHandler On_DoubleTap;

	/// <summary>
	/// Raises the event of that name (On_TouchStart, On_Drag, ...) with the gesture. False where no
	/// such event is.
	/// </summary>
	public static bool Raise(string eventName, Gesture gesture)
	{
		FieldInfo field = typeof(EasyTouch).GetField(eventName, BindingFlags.Static | BindingFlags.NonPublic);
		if (field == null)
			return false;
		(field.GetValue(null) as Delegate)?.DynamicInvoke(gesture);
		return true;
	}
}

public class Gesture
{
	public GameObject pickedObject;
	public Vector2 position;
	public Vector2 deltaPosition;
	public float deltaPinch;
	public float twistAngle;
	public int touchCount;

	public Vector3 GetTouchToWorldPoint(float z)
	{
		return Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
	}
}
