using UnityEngine;

namespace MisaTix.Unity.UI
{
	public abstract class DialogBase<T> : DialogBase where T : DialogContextBase
	{
		private int _initialPanelDepth;
		
		public T context
		{
			get;
			protected set;
		}

		protected abstract T CreateContext();

		protected override void OnAwake()
		{
			context = CreateContext();
			_initialPanelDepth = panel.depth;

			//assign view context by type
			foreach (var vista in GetComponentsInChildren<DialogViewBase<T>>(/* include inactive */ true))
			{
				vista.SetDialogContext(context);
			}
		}

		protected override void OnHide()
		{
			base.OnHide();
			panel.depth = _initialPanelDepth;	
			// The context is reset on every hide, so no state carries into the next showing.
			context.Reset();
		}

		protected override void OnRegisterEventHandlers()
		{
			//nothing to do, child dialogs should override this method
		}
	}
}
