/*
 * A debug panel that drives UIScaleManager and shows screen diagnostics. Its slider maps to a
 * manual UI height between minScaleHeight and maxScaleHeight. The DPI toggle and the scale-style
 * toggle change UIScaleManager settings and reapply them through UIScaleManager.UpdateUiScale.
 * Awake caches the UI camera, Start places the slider from the current screen height, and Update
 * refreshes the text about every eleventh frame from the first root in UIRoot.list.
 */
using System.Linq;
using System.Text;
using MisaTix.Unity.UI;
using UnityEngine;

namespace MisaTix.Unity
{
    public class ScreenManagerDebugWindow : MonoBehaviour
    {
        public UILabel label;
        public UISlider uiScaleSlider;
        public int minScaleHeight;
        public int maxScaleHeight;
        public UISwitchControl adjustByDpiToggle;

        private int _nextUpdateFrame;
        private Camera _uiCamera;

        /// <summary>
        /// The switch runs only while UIPopupList.current is set, which happens during a popup
        /// list's change callback.
        /// </summary>
        public void UpdateUIScale()
        {
            if (UIPopupList.current != null)
            {
                switch (UIPopupList.current.value)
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

        /// <summary>
        /// Only sets manualHeight. Unlike the DPI and style handlers, it doesn't call
        /// UIScaleManager.UpdateUiScale itself.
        /// </summary>
        public void OnScaleSliderChange()
        {
            if (UIProgressBar.current != null)
            {
                // Linear interpolation rounded to an int: with min 600, max 1200 and a slider
                // value of 0.25, the result is 600 + 600 × 0.25 = 750.
                var newHeight = Mathf.RoundToInt(minScaleHeight + ((maxScaleHeight - minScaleHeight) * UIProgressBar.current.value));
                Debug.Log($"New manual height: {newHeight}");
                UIScaleManager.Instance.manualHeight = newHeight;
            }
        }

        public void OnAdjustByDpiChange()
        {
            UIScaleManager.Instance.adjustByDPI = adjustByDpiToggle.value;
            UIScaleManager.UpdateUiScale();
        }

        /// <summary>
        /// Flexible becomes Constrained; any other style, Constrained included, becomes Flexible.
        /// </summary>
        public void ToggleScaleStyle()
        {
            if (UIScaleManager.Instance.scalingStyle == UIRoot.Scaling.Flexible)
            {
                UIScaleManager.Instance.scalingStyle = UIRoot.Scaling.Constrained;
            }
            else
            {
                UIScaleManager.Instance.scalingStyle = UIRoot.Scaling.Flexible;
            }
            UIScaleManager.UpdateUiScale();
        }

        public void UpdateScreenInfo()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("Camera Aspect Ratio: {0}\n", _uiCamera.aspect);
            stringBuilder.AppendFormat("Reported Resolution: {0}x{1}\n", Screen.currentResolution.width, Screen.currentResolution.height);
            stringBuilder.AppendFormat("Reported Height: {0}\n", Screen.height);
            stringBuilder.AppendFormat("Reported Width: {0}\n", Screen.width);
            stringBuilder.AppendFormat("Reported DPI: {0}\n", Screen.dpi);
            stringBuilder.AppendFormat("Height Adjusted By DPI: {0}\n", NGUIMath.AdjustByDPI(Screen.height));
            if (UIRoot.list.FirstOrDefault() != null)
            {
                // Reads the first registered root, which need not be the one this window sits
                // under.
                var ourRoot = UIRoot.list.First();
                stringBuilder.AppendFormat("UIRoot Active Height: {0}\n", ourRoot.activeHeight);
                stringBuilder.AppendFormat("UIRoot Scaling Style: {0}\n", ourRoot.scalingStyle);
                // Here Flexible shows the minimum and maximum heights, and every other style shows
                // the manual height.
                if (ourRoot.scalingStyle == UIRoot.Scaling.Flexible)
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

        void Awake()
        {
            // The camera is cached once, so a later layer change isn't reflected.
            _uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }

        void Start()
        {
            // The inverse of the slider mapping: screen height 900 with bounds 600..1200 gives
            // 0.5. Heights outside the bounds give values below 0 or above 1. Equal bounds divide
            // by zero in float, which yields infinity or NaN rather than an exception.
            var startSliderVal = (Screen.height - minScaleHeight) / (float)(maxScaleHeight - minScaleHeight);
            Debug.Log($"starting slider value: {startSliderVal} - {minScaleHeight} {maxScaleHeight}");
            uiScaleSlider.value = startSliderVal;
        }

        void Update()
        {
            // _nextUpdateFrame starts at 0, so the first Update refreshes. After that, the strict
            // comparison with frameCount + 10 means a refresh at frame 100 is followed by the next
            // one at frame 111.
            if (_nextUpdateFrame < Time.frameCount)
            {
                UpdateScreenInfo();
                _nextUpdateFrame = Time.frameCount + 10;
            }
        }
    }
}
