/*
 * Extends NGUI's input field for chat. Enter pressed while the field is unfocused focuses it, and
 * BeginMessageTo focuses it, optionally with text already filled in. Every selection change moves
 * the caret to the end of the text on the next LateUpdate.
 */
using System;
using UnityEngine;

namespace MisaTix.Unity.UI
{
    public class UIChatInput : UIInput
    {
        bool _setCursorToEnd;

        public void BeginMessageTo()
        {
            isSelected = true;
        }

        public void BeginMessageTo(string to)
        {
            // Turning off select-all keeps the prefilled text from being selected and then
            // replaced by the first keystroke.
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
            // The caret move is deferred to LateUpdate, after this frame's updates have run.
            _setCursorToEnd = true;
        }

        protected override void  Update()
        {
            base.Update();
            if (!isSelected) {
                // Accepts the keypad Enter, Return, or an input string equal to the platform
                // newline.
                if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return) || Input.anyKeyDown && Input.inputString == Environment.NewLine)
                {
                    isSelected = true;
                    OnPress(true);
                }
            }
        }

        void LateUpdate()
        {
            if (_setCursorToEnd)
            {
                _setCursorToEnd = false;
                // Collapses the selection to the end of the label text, leaving the caret after
                // the last character.
                selectionEnd = label.text.Length;
                selectionStart = mSelectionEnd;
                cursorPosition = label.text.Length;
                _setCursorToEnd = false;
            }
        }

        public void OnChange()
        { }
    }
}
