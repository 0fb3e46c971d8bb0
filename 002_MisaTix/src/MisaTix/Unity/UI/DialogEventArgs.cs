/*
 * Event data naming a dialog and whether it opened or closed; both values are fixed by the
 * constructor, with setters open only to subclasses.
 */
using System;
using MisaTix.Library.Client.Events;
using UnityEngine;

namespace MisaTix.Unity.UI
{
	public class DialogEventArgs : EventArgs
	{
		public enum DialogEventType
		{
			Open,
			Close,
		}

		public DialogEventType type { get; protected set; }
		public DialogBase dialog { get; protected set; }
		
		public DialogEventArgs(DialogBase dialog, DialogEventType type)
		{
			this.dialog = dialog;
			this.type = type;
		}
	}
}
