/*
 * Debug panel that drives the UIScaleManager singleton. A slider maps linearly onto a manual
 * height, a toggle sets DPI adjustment, and a button switches the scaling style. It also shows
 * screen and UIRoot details, refreshed every 11 frames. Start positions the slider by mapping the
 * current screen height back into the slider range.
 */
using UnityEngine;

namespace MisaTix.Unity
{
	public class ScreenManagerDebugWindow
		: MonoBehaviour
	{
		public UILabel label;
		public UISlider uiScaleSlider;
		public int minScaleHeight;
		public int maxScaleHeight;

		public MisaTix.Unity.UI.UISwitchControl adjustByDpiToggle;

		public void UpdateUIScale()
		{
			if(UIPopupList.current != null)
			{
				switch(UIPopupList.current.value)
				{
					case "Small":
						break;
					case "Normal":
						break;
					case "Larger":
						break;
				}
			}
		}

		public void OnScaleSliderChange()
		{
			if(UIProgressBar.current != null)
			{
				// Linear interpolation between the two heights. For example, with min 720, max
				// 1440 and a slider value of 0.5, the result is 720 + 720 × 0.5 = 1080.
				var newManualHeight = Mathf.RoundToInt(minScaleHeight + (maxScaleHeight - minScaleHeight) * UIProgressBar.current.value);
				Debug.Log(string.Format("New manual height: {0}", newManualHeight));
        MisaTix.Unity.UI.PreInstantiatedSingleton<UIScaleManager>.Instance.manualHeight = newManualHeight;
      }
		}

		public void OnAdjustByDpiChange()
		{
      MisaTix.Unity.UI.PreInstantiatedSingleton<UIScaleManager>.Instance.adjustByDPI = adjustByDpiToggle.value;
		  UIScaleManager.UpdateUiScale();
    }

		public void ToggleScaleStyle()
		{
			// Only Flexible switches to Constrained, so any other style switches to Flexible.
			if(MisaTix.Unity.UI.PreInstantiatedSingleton<UIScaleManager>.Instance.scalingStyle == UIRoot.Scaling.Flexible)
			{
        MisaTix.Unity.UI.PreInstantiatedSingleton<UIScaleManager>.Instance.scalingStyle = UIRoot.Scaling.Constrained;
			}
			else
			{
        MisaTix.Unity.UI.PreInstantiatedSingleton<UIScaleManager>.Instance.scalingStyle = UIRoot.Scaling.Flexible;
			}
			UIScaleManager.UpdateUiScale();
		}

		public void UpdateScreenInfo()
		{
			var sb = new System.Text.StringBuilder();
			sb.AppendFormat("Camera Aspect Ratio: {0}\n", _uiCamera.aspect);
			sb.AppendFormat("Reported Resolution: {0}x{1}\n", Screen.currentResolution.width, Screen.currentResolution.height);
			sb.AppendFormat("Reported Height: {0}\n", Screen.height);
			sb.AppendFormat("Reported Width: {0}\n", Screen.width);
			sb.AppendFormat("Reported DPI: {0}\n", Screen.dpi);
			sb.AppendFormat("Height Adjusted By DPI: {0}\n", NGUIMath.AdjustByDPI(Screen.height));
			if(System.Linq.Enumerable.FirstOrDefault(UIRoot.list) != null)
			{
				// The first entry in UIRoot.list is read, not a parent of this window.
				var uiroot = System.Linq.Enumerable.First(UIRoot.list);
				sb.AppendFormat("UIRoot Active Height: {0}\n", uiroot.activeHeight);
				sb.AppendFormat("UIRoot Scaling Style: {0}\n", uiroot.scalingStyle);
				// In this window, Flexible scaling reports its minimum and maximum heights and
				// other styles report the manual height.
				if(uiroot.scalingStyle == UIRoot.Scaling.Flexible)
				{
					sb.AppendFormat("UIRoot Maximum Height: {0}\n", uiroot.maximumHeight);
					sb.AppendFormat("UIRoot Minimum Height: {0}\n", uiroot.minimumHeight);
				}
				else
				{
					sb.AppendFormat("UIRoot Manual Height: {0}\n", uiroot.manualHeight);
				}
				sb.AppendFormat("UIRoot Adjust by DPI: {0}\n", uiroot.adjustByDPI);
				sb.AppendFormat("UIRoot Pixel Size Adjustment: {0}\n", uiroot.pixelSizeAdjustment);
			}
			label.text = sb.ToString();
		}

		Camera _uiCamera;

		private void Awake()
		{
			_uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}


		private void Start()
		{
			// This is the inverse of OnScaleSliderChange. For example, a screen height of 1080
			// with min 720 and max 1440 gives 0.5. Heights outside the range give values below 0
			// or above 1, and equal min and max divide by zero in float arithmetic.
			var percent = ((float)Screen.height - (float)minScaleHeight) / ((float)maxScaleHeight - (float)minScaleHeight);
			Debug.Log(string.Format("starting slider value: {0} - {1} {2}", percent, minScaleHeight, maxScaleHeight));
			uiScaleSlider.value = percent;
		}

		int _nextUpdateFrame = 0;

		private void Update()
		{
			// A refresh at frame 100 sets the next one to 110, and it runs when the frame count
			// exceeds that at 111, so the label refreshes every 11 frames.
			if(_nextUpdateFrame < Time.frameCount)
			{
				UpdateScreenInfo();
				_nextUpdateFrame = Time.frameCount + 10;
			}
		}


	}
}
