// Stand-in for EasyTouch: BaseFinger, what is known about one finger (the game's Finger adds its own state).
using UnityEngine;

public class BaseFinger
{
    public int fingerIndex;
    public int touchCount;
    public Vector2 startPosition;
    public Vector2 position;
    public Vector2 deltaPosition;
    public float actionTime;
}
