/*
 * Dialog that rewrites its label every frame with the UI camera's aspect ratio, the screen
 * resolution, size and DPI, and the settings of the nearest parent UIRoot. The camera is looked up
 * by this object's layer in OnEnable, before Update reads it. The register and unregister
 * overrides hook up no handlers.
 */
using System.Linq;
using System.Text;
using MisaTix.Unity.UI;
using UnityEngine;

namespace MisaTix.Unity
{
	public class ScreenInfoDialog
		: DialogBase
	{
		public UILabel label;
    public UISwitchControl adjustByDpiToggle;

    protected override void OnRegisterEventHandlers()
		{
		}

		protected override void OnUnRegisterEventHandlers()
		{
		}

		Camera _uiCamera;

    public void UpdateScreenInfo()
		{
			var sb = new StringBuilder();
			sb.AppendFormat("Camera Aspect Ratio: {0}\n", _uiCamera.aspect);
			sb.AppendFormat("Reported Resolution: {0}x{1}\n", Screen.currentResolution.width, Screen.currentResolution.height);
			sb.AppendFormat("Reported Height: {0}\n", Screen.height);
			sb.AppendFormat("Reported Width: {0}\n", Screen.width);
			sb.AppendFormat("Reported DPI: {0}\n", Screen.dpi);
			sb.AppendFormat("Height Adjusted By DPI: {0}\n", NGUIMath.AdjustByDPI(Screen.height));
			// This checks only that some UIRoot exists. The one actually read is the nearest
			// UIRoot above this object.
			if(UIRoot.list.FirstOrDefault() != null)
			{
				var uiroot = NGUITools.FindInParents<UIRoot>(gameObject);
				sb.AppendFormat("UIRoot Active Height: {0}\n", uiroot.activeHeight);
				sb.AppendFormat("UIRoot Scaling Style: {0}\n", uiroot.scalingStyle);
				// Constrained scaling reports its minimum and maximum heights. Every other style
				// reports the manual height.
				if(uiroot.scalingStyle == UIRoot.Scaling.Constrained)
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

    private void Awake()
		{
		}

		private void Start()
		{
		}

		private void OnEnable()
		{
			// The camera is found again on each enable, so it follows the layer this object has at
			// that moment.
			_uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}

		private void Update()
		{
			UpdateScreenInfo();
		}

	}
}
