// Stand-in for EasyTouch: Gesture, the data an EasyTouch event carries.
using UnityEngine;

public class Gesture : BaseFinger
{
    public EasyTouch.SwipeDirection swipe;
    public Vector2 swipeVector;
    public float swipeLength;

    /// <summary>Change of the distance between two fingers since the last pinch event (pixels, always positive).</summary>
    public float deltaPinch;
}
