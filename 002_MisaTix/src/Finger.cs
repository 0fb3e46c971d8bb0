/*
 * Holds per-finger touch tracking state on top of BaseFinger as public fields, with no behavior.
 */
using UnityEngine;

/// <summary>
/// Finger.
/// </summary>
public class Finger : BaseFinger {

	public float 	startTimeAction;
	public Vector2	oldPosition;

	public int				tapCount;
	public TouchPhase		phase;

	public EasyTouch.GestureType 	gesture;
	public EasyTouch.SwipeDirection oldSwipeType;

}
