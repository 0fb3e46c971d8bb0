/*
 * Extends NGUI's text input for chat. Pressing Enter while the field is not focused focuses it.
 * Each focus change moves the caret to the end of the text on the following LateUpdate.
 * BeginMessageTo focuses the field and can prefill text.
 */
using System;
using UnityEngine;

namespace MisaTix.Unity.UI
{
    public class UIChatInput : UIInput
    {
        private bool _setCursorToEnd;
        public void BeginMessageTo()
        {
            isSelected = true;
        }

        public void BeginMessageTo(string to)
        {
            // With select-all off, the prefilled text is not highlighted on focus, so typing adds
            // to it instead of replacing it.
            selectAllTextOnFocus = false;
            isSelected = true;
            value = to;
        }

        protected override void OnPress(bool isPressed)
        {
            base.OnPress(isPressed);
        }
        
        protected override void OnSelect(bool s)
        {
            base.OnSelect(s);
            // The caret move waits for LateUpdate, so it runs after this frame's Update.
            _setCursorToEnd = true;
        }
        protected override void Update()
        {
            base.Update();
            if (!isSelected)
            {
                // Enter is detected three ways: keypad Enter, Return, or a key press whose input
                // string is a newline.
                if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return) ||
                    Input.anyKeyDown && Input.inputString == Environment.NewLine)
                {
                    isSelected = true;
                    OnPress(true);
                }
            }
        }

        private void LateUpdate()
        {
            if (_setCursorToEnd)
            {
                _setCursorToEnd = false;
                // if we are selected, set selection to last character
                selectionEnd = label.text.Length;
                // Start is set to the end just assigned, so nothing is highlighted and only the
                // caret sits at the end.
                selectionStart = mSelectionEnd; // cursor == highlight start


                cursorPosition = label.text.Length;
                _setCursorToEnd = false;
            }
        }

        public void OnChange()
        {
        }

    }
}
