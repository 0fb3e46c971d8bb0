/*
 * A dialog that fills its label with screen and NGUI scaling diagnostics, rebuilt on every frame
 * by Update. OnEnable caches the camera that renders this object's layer, and UpdateScreenInfo
 * reads its aspect. The UIRoot values come from the root found among this object's parents. Its
 * event registration hooks do nothing.
 */
using System.Linq;
using System.Text;
using MisaTix.Unity.UI;
using UnityEngine;

namespace MisaTix.Unity
{
    public class ScreenInfoDialog : DialogBase
    {
        public UILabel label;
        public UISwitchControl adjustByDpiToggle;

        private Camera _uiCamera;

        /// <summary>
        /// Rebuilds the whole text on each call. It reads _uiCamera, so OnEnable must already have
        /// run.
        /// </summary>
        public void UpdateScreenInfo()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("Camera Aspect Ratio: {0}\n", _uiCamera.aspect);
            stringBuilder.AppendFormat("Reported Resolution: {0}x{1}\n", Screen.currentResolution.width,
                Screen.currentResolution.height);
            stringBuilder.AppendFormat("Reported Height: {0}\n", Screen.height);
            stringBuilder.AppendFormat("Reported Width: {0}\n", Screen.width);
            stringBuilder.AppendFormat("Reported DPI: {0}\n", Screen.dpi);
            stringBuilder.AppendFormat("Height Adjusted By DPI: {0}\n", NGUIMath.AdjustByDPI(Screen.height));
            // A non-empty UIRoot.list gates this block, but the values shown come from the UIRoot
            // among this object's parents, not from the first entry in the list.
            if (UIRoot.list.FirstOrDefault() != null)
            {
                var ourRoot = NGUITools.FindInParents<UIRoot>(gameObject);
                stringBuilder.AppendFormat("UIRoot Active Height: {0}\n", ourRoot.activeHeight);
                stringBuilder.AppendFormat("UIRoot Scaling Style: {0}\n", ourRoot.scalingStyle);
                // Constrained scaling shows the minimum and maximum heights; every other style
                // shows the manual height.
                if (ourRoot.scalingStyle == UIRoot.Scaling.Constrained)
                {
                    stringBuilder.AppendFormat("UIRoot Maximum Height: {0}\n", ourRoot.maximumHeight);
                    stringBuilder.AppendFormat("UIRoot Minimum Height: {0}\n", ourRoot.minimumHeight);
                }
                else
                {
                    stringBuilder.AppendFormat("UIRoot Manual Height: {0}\n", ourRoot.manualHeight);
                }
                stringBuilder.AppendFormat("UIRoot Adjust by DPI: {0}\n", ourRoot.adjustByDPI);
                stringBuilder.AppendFormat("UIRoot Pixel Size Adjustment: {0}\n", ourRoot.pixelSizeAdjustment);
            }

            label.text = stringBuilder.ToString();
        }

        protected override void OnRegisterEventHandlers() { }

        protected override void OnUnRegisterEventHandlers() { }

        // DialogBase.Awake registers the dialog with DialogManager.
        void Awake() { base.Awake(); }

        void Start() { }

        void OnEnable()
        {
            // The camera is looked up again on every enable, so a layer change between activations
            // is picked up.
            _uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }

        void Update()
        {
            UpdateScreenInfo();
        }
    }
}
