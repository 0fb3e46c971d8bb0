/*
 * Base for dialogs that registers itself with DialogManager on Awake, caches its UIPanel and
 * starting depth, and routes Show, ShowOnTop and Hide through DialogManager before calling the
 * subclass hooks. Initialize and Cleanup, and RegisterEventHandlers and UnRegisterEventHandlers,
 * are flag-guarded pairs so each hook runs once per cycle. Hide restores the starting depth that
 * ShowOnTop may have raised.
 */
using PathologicalGames;
using UnityEngine;
using MisaTix.Library;
using MisaTix.Unity.UI;

namespace MisaTix.Unity.UI
{
	[RequireComponent(typeof(UIPanel))]
	public abstract class DialogBase : MonoBehaviour
	{
		public bool isFullScreen;
		
		private bool _isRegistered;
		private bool _isInitialized;
		protected abstract void OnRegisterEventHandlers();
		protected abstract void OnUnRegisterEventHandlers();
		private int _originalDepth;
		private bool _eventHandlersRegistered;
		
		public bool isVisible
		{
			get
			{
				return gameObject.activeSelf;
			}
		}
		
		public virtual int panelDepth
		{
			get
			{
				return panel.depth;
			}
			set
			{
				panel.depth = value;
			}
		}

		public UIPanel panel
		{
			get;
			protected set;
		}

		public void Initialize()
		{
			this.LogI("Initializing Dialog: " + name);
			if(!_isInitialized)
			{
				OnInitialize();
				_isInitialized = true;
			}
		}

		public void Cleanup()
		{
			UnRegisterEventHandlers();

			OnCleanup();
			
			_isInitialized = false;
		}

		public void ShowOnTop()
		{
			// Takes the next unused depth so this panel draws above the panels already in use.
			panelDepth = UIPanel.nextUnusedDepth;
			DialogManager.ShowingDialog(this, false);
			OnShow();
		}

		public void Show(object[] args)
		{
			// Subclasses decide through the return value whether dialogs already shown get dimmed;
			// the default is true.
			bool dimPreviousDialogs = ProcessArgs(args);
			DialogManager.ShowingDialog(this, dimPreviousDialogs);
			OnShow();
		}

		protected virtual bool ProcessArgs(object[] args)
		{
			return true;
		}

		public void Show()
		{
			DialogManager.ShowingDialog(this, true);
			OnShow();
		}

		public void Hide()
		{
			OnHide();
			// Put back after OnHide so a depth raised by ShowOnTop doesn't persist into the next
			// showing.
			panel.depth = _originalDepth;
			DialogManager.ClosingDialog(this);
		}

		public void RegisterEventHandlers()
		{
			if(!_eventHandlersRegistered)
			{
				OnRegisterEventHandlers();
				_eventHandlersRegistered = true;
			}
		}

		public void UnRegisterEventHandlers()
		{
			if (_eventHandlersRegistered)
			{
				OnUnRegisterEventHandlers();
				_eventHandlersRegistered = false;
			}
		}

		protected void Awake()
		{
			DialogManager.RegisterDialog(this);
			_isRegistered = true;
			panel = GetComponent<UIPanel>();
			_originalDepth = panel.depth;
				
			OnAwake();
		}

		protected void OnEnable()
		{
			if (!_isRegistered)
			{
				DialogManager.RegisterDialog(this);
				_isRegistered = true;
			}
			if (panel == null)
			{
				panel = GetComponent<UIPanel>();
				_originalDepth = panel.depth;
			}
		}

		protected void OnDestroy()
		{
			// Calls the hook directly, bypassing the registered flag, so subscriptions are removed
			// even if RegisterEventHandlers never ran.
			OnUnRegisterEventHandlers();
			
			var pools = GetComponentsInChildren<SpawnPool>();
			foreach (var pool in pools)
			{
				// Returns pooled instances spawned under this dialog before it is destroyed.
				pool.DespawnAll();
			}
		}
		
		protected virtual void OnAwake()
		{}

		protected virtual void OnInitialize()
		{}

		protected virtual void OnCleanup()
		{}

		protected virtual void OnHide()
		{}

		protected virtual void OnShow()
		{}
	}
}
