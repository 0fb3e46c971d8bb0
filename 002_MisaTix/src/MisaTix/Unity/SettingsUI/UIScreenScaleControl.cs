/*
 * A dialog that maps a 0..1 slider onto a multiplier between minMultiplier and maxMultiplier. It
 * shows the multiplier on the thumb label and raises onScaleChangedEvent on every slider change.
 * When hidden, it raises onDialogCloseEvent, drops all subscribers and moves the slider back to
 * the position for a multiplier of 1.
 */
using UnityEngine;
using AdvancedInspector;
using MisaTix.Unity.UI;
using System;

namespace MisaTix.Unity.SettingsUI
{
    public class UIScreenScaleControl : DialogBase
    {
        public UISlider uiMultiplierSlider;
        public UILabel uiMultiplierSliderThumbLabel;
        public UILabel dialogTitleLabel;

        public string dialogTitle { set { dialogTitleLabel.text = value; } }

        public float minMultiplier;
        public float maxMultiplier;

        public float currentMultiplier;
        public bool useMultiplierInverse;

        public event EventHandler<ScaleChangedEventArgs> onScaleChangedEvent;
        public event EventHandler onDialogCloseEvent;

        public float value { get { return uiMultiplierSlider.value; } }

        public void OnSliderChange()
        {
            // UIProgressBar.current is set only while NGUI is dispatching a slider change, so a
            // call from anywhere else does nothing.
            if (UIProgressBar.current != null)
            {
                // Slider 0 gives min and slider 1 gives max; with min 1, max 2 and
                // slider 0.5 this is 1.5, and the inverse label shows 0.67x.
                currentMultiplier = minMultiplier + ((maxMultiplier - minMultiplier) * UIProgressBar.current.value);
                uiMultiplierSliderThumbLabel.text = string.Format("{0:n2}x", useMultiplierInverse ? 1 / currentMultiplier : currentMultiplier);
                OnOnScaleChanged(new ScaleChangedEventArgs(currentMultiplier));
            }
        }

        public void ResetToDefault()
        {
            // This finds the slider position that yields a multiplier of exactly 1. For example,
            // min 0.5 and max 2 give (1 - 0.5) / 1.5 ≈ 0.333.
            uiMultiplierSlider.value = (1 - minMultiplier) / (maxMultiplier - minMultiplier);
        }

        protected override void OnShow()
        {
            // Places the slider at currentMultiplier by inverting the mapping in OnSliderChange,
            // then forces a refresh so the thumb matches when the dialog opens.
            uiMultiplierSlider.value = (currentMultiplier - minMultiplier) / (maxMultiplier - minMultiplier);
            uiMultiplierSlider.ForceUpdate();
        }

        protected override void OnHide()
        {
            OnDialogClose();
            dialogTitleLabel.text = string.Empty;
        }

        protected override void OnRegisterEventHandlers()
        {
        }

        protected override void OnUnRegisterEventHandlers()
        {
        }

        protected virtual void OnOnScaleChanged(ScaleChangedEventArgs e)
        {
            var handler = onScaleChangedEvent;

            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnDialogClose()
        {
            var handler = onDialogCloseEvent;
            if (handler != null) handler(this, EventArgs.Empty);

            // Subscribers are cleared after the close event, so callers must subscribe again each
            // time the dialog is shown.
            onScaleChangedEvent = null;
            onDialogCloseEvent = null;

            // Runs after the handlers are cleared, so any slider change this reset triggers
            // reaches no scale subscriber.
            ResetToDefault();
        }
    }
}
