/*
 * At start, sets the attached camera's event mask to zero, so it sends mouse events to no layers.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ClearEventMask : MonoBehaviour
{
	void Start()
	{
	    Camera nguiCamera = GetComponent<Camera>();
		nguiCamera.eventMask = 0;
	}
}
