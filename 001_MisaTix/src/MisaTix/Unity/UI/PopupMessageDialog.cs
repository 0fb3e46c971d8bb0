/*
 * Shows messages either by adding lines to a text list or, when no list is assigned, in a single
 * label. Show(PopupWindowEventArgs) replaces the content and reports the dialog to DialogManager
 * without closing other dialogs. ProcessArgs builds an event from a message and an append flag.
 * canClose controls the close button, and Update rechecks it every frame. Closing notifies
 * DialogManager and then clears the content.
 */
using System;
using MisaTix.Library.Client.Events;
using UnityEngine;

namespace MisaTix.Unity.UI
{
    public class PopupMessageDialog : DialogBase
    {
        public UITextList textList;
        public UILabel messageText;
        public UIButton closeButton;
        public GameObject screenOverlay;
        public bool canClose;

        protected override bool ProcessArgs(object[] args)
        {
            // args[0] must be the message string and args[1] the append flag; the casts throw if
            // the types differ.
            if (args.Length != 2)
            {
                throw new ArgumentException("Expected args length is 2");
            }

            var evnt = new PopupWindowEventArgs(TibProxy.gameState, (string) args[0], true);
            Show_Internal(evnt, (bool)args[1]);
            return false;
        }

        public void Show(PopupWindowEventArgs e)
        {
            Show_Internal(e, false);

            DialogManager.ShowingDialog(this, false);
            OnShow();
        }

        /// <summary>
        /// With a label holding "A" and appendMessage true, text "B" gives "AB", with no separator
        /// added.
        /// </summary>
        void Show_Internal(PopupWindowEventArgs e, bool appendMessage)
        {
            canClose = e.CanClose;
            if (textList)
            {
                if (!appendMessage)
                    textList.Clear();
                textList.Add(e.Text);
            }
            else
            {
                if (appendMessage)
                    messageText.text += e.Text;
                else
                    messageText.text = e.Text;
            }
            
        }

        /// <summary>
        /// The content is cleared after ClosingDialog, so Close event listeners still see the text.
        /// </summary>
        public void OnCloseClicked()
        {
            DialogManager.ClosingDialog(this);
            if (textList)
                textList.Clear();
            else
                messageText.text = string.Empty;
        }

        protected override void OnInitialize()
        {
        }

        protected override void OnRegisterEventHandlers()
        {
        }

        protected override void OnUnRegisterEventHandlers()
        {
        }

        protected override void OnShow()
        {
            // The overlay is shown only for fullscreen dialogs, and the button only when canClose
            // is set.
            screenOverlay.SetActive(isFullScreen);
            closeButton.gameObject.SetActive(canClose);
        }

        void Start()
        {
            EventDelegate.Add(closeButton.onClick, OnCloseClicked);
        }

        /// <summary>
        /// Keeps the button in step when canClose changes after OnShow, for example through
        /// ProcessArgs.
        /// </summary>
        void Update()
        {
            if (closeButton.gameObject.activeSelf != canClose)
                closeButton.gameObject.SetActive(canClose);
        }
    }
}
