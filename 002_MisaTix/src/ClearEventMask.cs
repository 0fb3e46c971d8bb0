/*
 * Zeroes the attached camera's event mask at start, so no layer receives events through it.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ClearEventMask : MonoBehaviour
{
	void Start()
	{
	    var camera = GetComponent<Camera>();
	    camera.eventMask = 0;
	}
}
