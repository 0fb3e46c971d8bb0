/*
 * Shows a message with accept and decline buttons, opened either by DialogBase.Show with arguments
 * or by TibProxy's accept/decline event; each button runs its callback and then hides the dialog.
 * OnHide clears both buttons' handlers, so each showing starts with only the handlers it adds
 * itself. The TibProxy subscription is added in OnInitialize and removed in OnCleanup or
 * OnUnRegisterEventHandlers.
 */
using System;
using MisaTix.Unity.UI;
using UnityEngine;
using Spellbook.Unity.SBUI;
using MisaTix.Library;
using MisaTix.Library.Client.Events;

namespace MisaTix.Unity.UI
{
	public class AcceptDeclineDialog : DialogBase
	{
		public UILabel messageText;
		public SBUIButton acceptButton;
		public SBUIButton declineButton;

		/// <param name="args">string message, [EventDelegate.Callback onAccept], [EventDelegate.Callback onDecline]</param>
		protected override bool ProcessArgs(object[] args)
		{
			// Accepts one to three arguments; a non-string message or a non-callback entry fails
			// in the casts below.
			if (args.Length < 1 || 3 < args.Length)
			{
				throw new ArgumentException();
			}

			EventDelegate.Callback onAccept = null;
			EventDelegate.Callback onDecline = null;

			if (2 <= args.Length)
			{
				onAccept = (EventDelegate.Callback) args[1];
			}
			if (3 <= args.Length)
			{
				onDecline = (EventDelegate.Callback) args[2];
			}
			
			Show_Internal((string) args[0], onAccept, onDecline);
			
			// False is passed on as dimPreviousDialogs, so dialogs beneath stay undimmed.
			return false;
		}

		private void Show_Internal(string message, EventDelegate.Callback onAccept, EventDelegate.Callback onDecline)
		{
			messageText.text = message;
			EventDelegate.Add(acceptButton.onClick, () =>
			{
				if (onAccept != null)
				{
					onAccept.Invoke();
				}

				Hide();
			});
			EventDelegate.Add(declineButton.onClick, () =>
			{
				if (onDecline != null)
				{
					onDecline.Invoke();
				}

				Hide();
			});
		}

		protected override void OnRegisterEventHandlers()
		{
			///nothing to do.  Must store delegates if unregistering.
		}

		protected override void OnUnRegisterEventHandlers()
		{
			TibProxy.Instance.onAcceptDeclineWindowsEvent -= TibProxy_onAcceptDeclineWindowsEvent;
		}

		protected override void OnAwake()
		{
			base.OnAwake();
			messageText.text = string.Empty;
		}


		protected override void OnInitialize()
		{
			base.OnInitialize();
			// Removing first keeps a second Initialize after Cleanup from subscribing the handler
			// twice.
			TibProxy.Instance.onAcceptDeclineWindowsEvent -= TibProxy_onAcceptDeclineWindowsEvent;
			TibProxy.Instance.onAcceptDeclineWindowsEvent += TibProxy_onAcceptDeclineWindowsEvent;
		}

		protected override void OnCleanup()
		{
			base.OnCleanup();
			TibProxy.Instance.onAcceptDeclineWindowsEvent -= TibProxy_onAcceptDeclineWindowsEvent;
		}

		protected override void OnHide()
		{
			base.OnHide();
			acceptButton.onClick.Clear();
			declineButton.onClick.Clear();
			messageText.text = string.Empty;
		}

		void TibProxy_onAcceptDeclineWindowsEvent(object sender, AcceptDeclineWindowEventArgs e)
		{
			messageText.text = e.Text;
			// Clearing drops handlers from an earlier showing that was never hidden, so one click
			// doesn't answer twice.
			acceptButton.onClick.Clear();
			declineButton.onClick.Clear();
			EventDelegate.Add(acceptButton.onClick, () =>
			{
				e.Accept();
				Hide();
			});
			EventDelegate.Add(declineButton.onClick, () =>
			{
				e.Decline();
				Hide();
			});

			// Shown without dimming and without raising the panel depth, unlike ShowOnTop.
			DialogManager.ShowingDialog(this, false);
			OnShow();
		}
	}
}
