/*
 * Applies the shared UserInterfaceScaler value to this transform each time it is enabled, and
 * registers the transform with that scaler. When scaleAllContent is off, the listed content roots
 * get the inverse scale, so their scale multiplied by this transform's comes to 1.
 */
using UnityEngine;
using AdvancedInspector;

namespace MisaTix.Unity.SettingsUI
{
	[AdvancedInspector]
	public class ScalableUserInterfaceTransform : MonoBehaviour
	{
		[Inspect(0)]
		public bool scaleAllContent = true;

		[AdvancedInspector.Expandable(false)]
		[Inspect(1, MethodName = "ShowContentRootsArray")]
		public Transform[] unscaledContentRoots;

		private bool ShowContentRootsArray()
		{
			return !scaleAllContent;
		}

		private void Awake()
		{
	        if(enabled)
	        {
				UserInterfaceScaler.Add(transform);
	        }
		}

	    private void OnEnable()
	    {
	        //set scale initially
	        transform.localScale = UserInterfaceScaler.value;

	        if(scaleAllContent) return;

			// Example: a scaler value of (0.5, 0.5, 0.5) gives the roots (2, 2, 2), and 0.5 × 2 =
			// 1. Any x of 1 or more gives Vector3.one, so enlarged UI enlarges these roots too.
			// Only x is tested.
			Vector3 scale = UserInterfaceScaler.value.x >= 1.0f ? Vector3.one : new Vector3(1.0f / UserInterfaceScaler.value.x, 1.0f / UserInterfaceScaler.value.y, 1.0f / UserInterfaceScaler.value.z);
			for(int i = 0; i < unscaledContentRoots.Length; ++i)
			{
				if (unscaledContentRoots [i] == null)
					continue;

				unscaledContentRoots [i].localScale = scale;
			}
	    }

		private void OnDestroy()
		{
			UserInterfaceScaler.Remove (transform);
		}
	}

	public class ScaleChangedEventArgs : System.EventArgs
	{
		public float scaleMultiplier {get; private set;}

		public ScaleChangedEventArgs(float multiplier)
		{
			scaleMultiplier = multiplier;
		}
	}
}
