using UnityEngine;

namespace MisaTix.Unity.UI
{
	/// <summary>
	/// This is for adding nguicameras in Layermask in unity.
	/// </summary>
	[RequireComponent(typeof(EasyTouch))]
	public class AddEasyTouchNGUICameras : MonoBehaviour
	{
		public LayerMask[] forLayers;

		void Start()
		{
			EasyTouch easy = GetComponent<EasyTouch>();

			for (int i = 0; i < forLayers.Length; i++)
			{
				Debug.Log(string.Format("add camera for layer: {0}, {1}", forLayers[i], forLayers[i].value));
				// Only the first UICamera whose culling mask overlaps these layers is used. Layers
				// with no such camera are skipped and are not added to nGUILayers.
				UICamera cam = FindCameraForLayer((int)forLayers[i]);
				if (cam == null)
				{
					Debug.Log("------- cam is null");
					continue;
				}
				easy.nGUILayers |= forLayers[i].value;
				easy.nGUICameras.Add(cam.GetComponent<Camera>());
			}
		}

		public static UICamera FindCameraForLayer(int layerMask)
		{
			// Only the first size entries of the list's buffer are valid.
			for (int i = 0; i < UICamera.list.size; i++)
			{
				UICamera uiCam = UICamera.list.buffer[i];
				
				// Get the camera
				Camera cam = uiCam.cachedCamera;

				// If the camera's looking at this object, return it
				if (cam != null && (cam.cullingMask & layerMask) != 0)
				{
					return uiCam;
				}
			}
			return null;
		}
	}
}
