/*
 * Mirrors live touch state from NGUI's UICamera and from EasyTouch into inspector-ordered
 * properties, and raises OnDataChanged from Update when any of them was written. Start hooks six
 * EasyTouch events whose handlers log and copy gesture.touchCount into ezTouchCount, plus a
 * swipe-start hook that only logs. Update polls the NGUI touch count, EasyTouch's NGUI camera
 * count and the selected object, fires the event, then clears the shared change flag. The setters
 * flag a change without comparing values, and Update assigns three properties every frame, so the
 * event is raised every frame whenever OnDataChanged has subscribers.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector]
public class EzT_NGUI_Testing : MonoBehaviour, IDataChanged
{
	public event GenericEventHandler OnDataChanged;

	/// <summary>
	/// Set by every property setter, including the EasyTouch handlers that run between frames, and
	/// cleared at the end of Update after the event has been raised.
	/// </summary>
	bool _hasChanged;

	int _nguiTouchCount;
	[Inspect(0)]
	public int nguiTouchCount {
		get{return _nguiTouchCount;}
		set{
			_nguiTouchCount = value;
			_hasChanged = true;
		}
	}

	int _ezTouchCount;
	[Inspect(1)]
	public int ezTouchCount {
		get {return _ezTouchCount; }
		set{
			_ezTouchCount = value;
			_hasChanged = true;
		}
	}

	int _ezNguiCams;
	[Inspect(2)]
	public int ezNguiCams {
		get{ return _ezNguiCams; }
		set{
			_ezNguiCams = value;
			_hasChanged = true;
		}
	}

	GameObject _nguiSelecteGameObject;
	[Inspect(3)]
	public GameObject nguiSelectedObject
	{
		get{ return _nguiSelecteGameObject; }
		set{
			_nguiSelecteGameObject = value;
			_hasChanged = true;
		}
	}

	// Use this for initialization
	void Start () {

		// Removing each handler before adding it keeps at most one subscription per handler for
		// this instance.
		EasyTouch.On_TouchStart -= EasyTouch_OnTouchStart;
		EasyTouch.On_TouchStart += EasyTouch_OnTouchStart;

		EasyTouch.On_TouchStart2Fingers -= EasyTouch_OnTouchStart2Fingers;
		EasyTouch.On_TouchStart2Fingers += EasyTouch_OnTouchStart2Fingers;

		EasyTouch.On_TouchUp -= EasyTouch_OnTouchUp;
		EasyTouch.On_TouchUp += EasyTouch_OnTouchUp;

		EasyTouch.On_TouchUp2Fingers -= EasyTouch_OnTouchUp2Fingers;
		EasyTouch.On_TouchUp2Fingers += EasyTouch_OnTouchUp2Fingers;

		EasyTouch.On_Pinch -= EasyTouch_OnPinch;
		EasyTouch.On_Pinch += EasyTouch_OnPinch;

		EasyTouch.On_PinchEnd -= EasyTouch_OnPinchEnd;
		EasyTouch.On_PinchEnd += EasyTouch_OnPinchEnd;

		EasyTouch.On_SwipeStart -= EasyTouch_On_SwipeStart;
		EasyTouch.On_SwipeStart += EasyTouch_On_SwipeStart;
	}

	void EasyTouch_On_SwipeStart (Gesture gesture)
	{
		Debug.Log (">>>>>>>> EzTouch - SwipeStart");
	}

	// Update is called once per frame
	void Update () {
		nguiTouchCount = UICamera.activeTouches.Count;
		ezNguiCams = EasyTouch.instance.nGUICameras.Count;
		nguiSelectedObject = UICamera.selectedObject;
		if ( _hasChanged ) {
			FireOnDataChanged();
		}
		_hasChanged = false;
	}

	void EasyTouch_OnPinch (Gesture gesture)
	{
		Debug.Log (">>>>>>>> EzTouch - PinchStart");
		ezTouchCount = gesture.touchCount;
	}

	void EasyTouch_OnPinchEnd (Gesture gesture)
	{
		Debug.Log (">>>>>>>> EzTouch - PinchEnd");
		ezTouchCount = gesture.touchCount;
	}

	void EasyTouch_OnTouchStart (Gesture gesture)
	{
		Debug.Log (">>>>>>>> EzTouch - TouchStart");
		ezTouchCount = gesture.touchCount;
	} 

	void EasyTouch_OnTouchStart2Fingers (Gesture gesture)
	{
		Debug.Log (">>>>>>>> EzTouch - TouchStart2Fingers");
		ezTouchCount = gesture.touchCount;
	} 

	void EasyTouch_OnTouchUp (Gesture gesture)
	{
		Debug.Log (">>>>>>>> EzTouch - TouchUp");
		ezTouchCount = gesture.touchCount;
	}

	void EasyTouch_OnTouchUp2Fingers (Gesture gesture)
	{
		Debug.Log (">>>>>>>> EzTouch - TouchUp2Fingers");
		ezTouchCount = gesture.touchCount;
	}

	void FireOnDataChanged() {
		if ( OnDataChanged != null ) {
			OnDataChanged();
		}
	}

	public void DataChanged() {
	}
}
