/*
 * Shows text messages in a text list, or in a single label when no list is set, either replacing
 * or appending to what is shown. The generic show path passes a message and an append flag through
 * ProcessArgs. Show takes popup event args instead and also reports the dialog to DialogManager
 * and sets up the overlay and close button. Closing reports back to DialogManager and empties the
 * text.
 */
using System;
using MisaTix.Library.Client.Events;
using UnityEngine;

namespace MisaTix.Unity.UI
{
	public class PopupMessageDialog : DialogBase
	{
        /// <summary>
        /// The popup text will use this textlist if it is set, 
        /// else there is a fall-back to messageText
        /// </summary>
        public UITextList textList;

        /// <summary>
        /// The label used for the popup text when textList is not set
        /// </summary>
        public UILabel messageText;

        public UIButton closeButton;
        public GameObject screenOverlay;
        
        /// <summary>
        /// Whether or not the message can be closed/dismissed by
        /// the user.
        /// </summary>
        public bool canClose;

        /// <summary>
        /// Expects exactly a string message and a bool append flag; any other count throws
        /// ArgumentException, and wrong types throw InvalidCastException at the casts.
        /// </summary>
        protected override bool ProcessArgs(object[] args)
        {
            if (args.Length != 2)
            {
                throw new ArgumentException("Expected args length is 2");
            }

            // Wraps the message in event args built from the current game state, so Show_Internal
            // reads the text and close flag the same way for both show paths.
            PopupWindowEventArgs ea = new PopupWindowEventArgs(TibProxy.gameState, (string)args[0], true);
            Show_Internal(ea, (bool) args[1]);
            return false;
        }

        /// <summary>
        /// Order: content first, then DialogManager marks the dialog active and shown, then OnShow
        /// sets the overlay and close button from the values just stored.
        /// </summary>
        public void Show(PopupWindowEventArgs e)
        {
            Show_Internal(e, false);
            DialogManager.ShowingDialog(this, false);
            OnShow();
        }

        /// <summary>
        /// canClose is copied from the event before the text is written. Appending to the label
        /// adds the text with no separator, for example "A" then "B" gives "AB".
        /// </summary>
        private void Show_Internal(PopupWindowEventArgs e, bool appendMessage)
        {
            canClose = e.CanClose;
            if (null != textList)
            {
                if (!appendMessage)
                {
                    textList.Clear();
                }
                textList.Add(e.Text);
            }
            else
            {
                if (appendMessage)
                {
                    messageText.text += e.Text;
                }
                else
                {
                    messageText.text = e.Text;
                }
            }
        }

        public void OnCloseClicked()
        {
            DialogManager.ClosingDialog(this);
            if (null != textList)
            {
                textList.Clear();
            }
            else
            {
                messageText.text = string.Empty;
            }
        }

        protected override void OnInitialize()
        { }

        protected override void OnRegisterEventHandlers()
        { }

        protected override void OnUnRegisterEventHandlers()
        { }

        /// <summary>
        /// Both are driven by state set in Show_Internal, so OnShow must run after it.
        /// </summary>
        protected override void OnShow()
        {
            screenOverlay.SetActive(this.isFullScreen);
            closeButton.gameObject.SetActive(this.canClose);
        }

        /// <summary>
        /// The close button is hooked up once, at Start.
        /// </summary>
        private void Start()
        {
            EventDelegate.Add(closeButton.onClick, OnCloseClicked);
        }

        /// <summary>
        /// Keeps the close button's visibility matching canClose every frame, so changes made after
        /// OnShow still take effect.
        /// </summary>
        void Update()
        {
            if (closeButton.gameObject.activeSelf != canClose)
            {
                closeButton.gameObject.SetActive(canClose);
            }
        }
    }
}
