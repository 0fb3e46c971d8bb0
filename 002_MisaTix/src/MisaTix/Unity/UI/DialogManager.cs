/*
 * Keeps a static registry of dialogs keyed by their runtime class name, so any code can show,
 * fetch or hide a dialog by type through static calls. Dialogs report back through ShowingDialog
 * and ClosingDialog, which forward to the singleton instance. The instance tracks the active and
 * previous dialog, counts open dialogs and raises onDialogEvent. It also switches keyboard map
 * input and sector map control off while dialogs are open and back on when they close. On Start,
 * and again when a disconnect event arrives with a logged-in state, a coroutine destroys every
 * registered dialog, adds the prefabs as hidden children, initializes what is registered and
 * caches the popup dialog that server popup events are shown in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AdvancedInspector;
using MisaTix.Library;
using MisaTix.Library.Client.Events;
using MisaTix.Unity.Map;
using UnityEngine;

namespace MisaTix.Unity.UI
{
    [AdvancedInspector]
    public class DialogManager : PreInstantiatedSingleton<DialogManager>
    {
        /// <summary>
        /// list of dialog prefabs to initialize
        /// </summary>
        [Inspect(10)]
        public GameObject[] dialogPrefabs;
        
        /// <summary>
        /// Goes up when a dialog whose GameObject is inactive is shown and down on every close; at
        /// zero or below, map controls are re-enabled. DoCloseAllDialogs forces it back to 0.
        /// </summary>
        [Inspect(0)] 
        public int openDlgCount;

        
        /// <summary>
        /// the dialog currently being shown
        /// </summary>
        public DialogBase ad; // ad = 'active dialog' - for debug tracking
        
        /// <summary>
        /// the dialog that was previously shown
        /// </summary>
        public DialogBase pd; // pd = 'previous dialog' - for debug tracking

        /// <summary>
        /// Static so the static helpers can read it; the property setter also copies each new value
        /// into the instance field ad.
        /// </summary>
        private static DialogBase _activeDialog;
        protected static DialogBase activeDialog
        {
            get { return _activeDialog; }
            set
            {
                _activeDialog = value;
                // The setter dereferences Instance, so the singleton must exist whenever the
                // property is assigned.
                DialogManager inst = DialogManager.Instance;
                inst.ad = _activeDialog;
            }
        }

        private static DialogBase _previousDialog;
        protected static DialogBase previousDialog
        {
            get { return _previousDialog; }
            set
            {
                _previousDialog = value;
                DialogManager inst = DialogManager.Instance;
                inst.pd = _previousDialog;
            }
        }

        /// <summary>
        /// this event will fire when dialogs open and close
        /// </summary>
        public event EventHandler<DialogEventArgs> onDialogEvent;


        /// <summary>
        /// Looks up by typeof(T).Name, so T must be the exact concrete class that registered. An
        /// unregistered name throws ArgumentException, and the arguments pass straight to the
        /// dialog's Show.
        /// </summary>
        public static void ShowDialog<T>(params object[] arguments)
        {
            string type = typeof(T).Name;
            if (!_dialogs.ContainsKey(type))
            {
                throw new ArgumentException("Dialog of type: " + type + " has not been registered.");
            }
            _dialogs[type].Show(arguments);
        }

        /// <summary>
        /// The key comes from the instance's runtime type, not from T. A second dialog with the
        /// same class name is ignored and the first one stays registered.
        /// </summary>
        public static void RegisterDialog<T>(T dialog) where T : DialogBase
        {
            string type = dialog.GetType().Name;
            if (!_dialogs.ContainsKey(type))
            {
                _dialogs.Add(type, (DialogBase)dialog);
            }
        }

        /// <summary>
        /// Returns null when nothing is registered under T's name or when the stored dialog is not
        /// a T.
        /// </summary>
        public static T GetDialog<T>() where T : DialogBase
        {
            string type = typeof(T).Name;
            return !_dialogs.ContainsKey(type) ? null : _dialogs[type] as T;
        }

        /// <summary>
        /// Stores the current active dialog as previous before showing on top, so that closing this
        /// dialog while logged in makes the earlier one active again. T must be registered, since
        /// GetDialog returns null otherwise.
        /// </summary>
        public static T ShowDialogAsPopup<T>() where T : DialogBase
        {
            DialogManager.previousDialog = DialogManager.activeDialog;
            T dlg = DialogManager.GetDialog<T>();
            dlg.ShowOnTop();
            return dlg;
        }

        /// <summary>
        /// Unlike the params overload, an unregistered type is skipped instead of throwing, and
        /// Show is called with no arguments.
        /// </summary>
        public static void ShowDialog<T>(bool keepHistory) where T : DialogBase
        {
            string type = typeof(T).Name;
            if (_dialogs.ContainsKey(type))
            {
                _dialogs[type].Show();
            }
        }

        /// <summary>
        /// Returns without hiding anything when no dialog is active, even if T's dialog is visible.
        /// </summary>
        public static void CloseDialog<T>() where T : DialogBase
        {
            if (DialogManager.Instance == null || DialogManager.activeDialog == null)
                return;
            string type = typeof(T).Name;
            if (_dialogs.ContainsKey(type))
            {
                _dialogs[type].Hide();
            }
        }

        /// <summary>
        /// Logs and returns instead of throwing when no instance exists; ClosingDialog and
        /// CloseAllDialogs follow the same pattern.
        /// </summary>
        public static void ShowingDialog(DialogBase dialog, bool closeExisting)
        {
            if (DialogManager.Instance == null)
            {
                Debug.Log("DialogManager.ShowingDialog - Instance is null");
                return;
            }
            DialogManager.Instance.OnShowingDialog(dialog, closeExisting);
        }

        public static void ClosingDialog(DialogBase dialog)
        {
            if (DialogManager.Instance == null)
            {
                Debug.Log("DialogManager.ClosingDialog - Instance is null");
                return;
            }
            DialogManager.Instance.OnClosingDialog(dialog);
        }

        public static void CloseAllDialogs()
        {
            if (DialogManager.Instance == null)
            {
                Debug.Log("DialogManager.CloseAllDialogs - Instance is null");
                return;
            }
            DialogManager.Instance.DoCloseAllDialogs();
        }

        /// <summary>
        /// Does nothing while InitializeDialogs is between its start and end, because _dialogs is
        /// being emptied and refilled then.
        /// </summary>
        private void DoCloseAllDialogs()
        {
            if (_initializingDialogs) return;

            foreach (DialogBase dialog in _dialogs.Values)
            {
				if (dialog.isVisible)
                {
                    dialog.Hide();
                }
            }

            // History and map input are reset here directly, whatever the Hide calls did
            // themselves.
            DialogManager.activeDialog = null;
            DialogManager.previousDialog = null;

            if( null != KeyboardMapController.Instance)
            {
                KeyboardMapController.Instance.isEnabled = true;
            }

            if( null != SectorMap.Instance)
            {
                SectorMap.Instance.controller.mapControlEventsEnabled = true;
            }

            openDlgCount = 0;
        }

        /// <summary>
        /// Order matters: the optional close-all runs first, then the Open event, then the dialog
        /// becomes active, so listeners still see the old activeDialog while handling the event.
        /// </summary>
        private void OnShowingDialog(DialogBase dialog, bool closeExisting)
        {
            if (closeExisting)
            {
                CloseAllDialogs();
            }

            DialogEventArgs ea = new DialogEventArgs(dialog, DialogEventArgs.DialogEventType.Open);
            if (onDialogEvent != null)
            {
                onDialogEvent(this, ea);
            }

            DialogManager.activeDialog = dialog;

            // Only counts a dialog whose GameObject is still inactive, so showing an already open
            // dialog again does not raise the count.
            if (!dialog.gameObject.activeSelf)
            {
                openDlgCount++;
            }

            NGUITools.SetActiveSelf(dialog.gameObject, true);
            if( null != KeyboardMapController.Instance)
            {
                KeyboardMapController.Instance.isEnabled = false;
            }

            if( null != SectorMap.Instance)
            {
                SectorMap.Instance.controller.mapControlEventsEnabled = false;
            }
        }

        /// <summary>
        /// Deactivates the dialog before raising Close, so listeners see it already hidden.
        /// </summary>
        private void OnClosingDialog(DialogBase dialog)
        {
            NGUITools.SetActiveSelf(dialog.gameObject, false);

            DialogEventArgs ea = new DialogEventArgs(dialog, DialogEventArgs.DialogEventType.Close);
            if (onDialogEvent != null)
            {
                onDialogEvent(this, ea);
            }

            // History is only rewound while logged in. Closing the active dialog makes the
            // previous one active and clears previous; closing the previous one just clears it.
            if (TibProxy.Instance != null && TibProxy.gameState != null && TibProxy.gameState.IsLoggedIn)
            {
                if (DialogManager.activeDialog == dialog)
                {
                    DialogManager.activeDialog = DialogManager.previousDialog;
                    DialogManager.previousDialog = null;
                }
                else if (dialog == DialogManager.previousDialog)
                {
                    DialogManager.previousDialog = null;
                }

                if (DialogManager.activeDialog == null && KeyboardMapController.Instance != null)
                {
                    KeyboardMapController.Instance.isEnabled = true;
                }
            }
            
            // Example: two dialogs open gives 2, the first close gives 1, the second gives 0 and
            // re-enables both controls. The count also drops for a dialog that was already
            // inactive, and the <= 0 test covers it going negative.
            openDlgCount--;
            if (openDlgCount <= 0)
            {
                if( null != SectorMap.Instance)
                {
                    SectorMap.Instance.controller.mapControlEventsEnabled = true;
                }

                if( null != KeyboardMapController.Instance)
                {
                    KeyboardMapController.Instance.isEnabled = true;
                }
            }
        }

        /// <summary>
        /// Builds the dialogs in a coroutine, so they are not ready until a couple of frames after
        /// Start.
        /// </summary>
        private void Start()
        {
            StartCoroutine(InitializeDialogs());
        }

        /// <summary>
        /// Static, so it outlives any one instance. Keys are bare class names, so two dialog
        /// classes sharing a name in different namespaces would collide.
        /// </summary>
        private static readonly Dictionary<string, DialogBase> _dialogs = new Dictionary<string, DialogBase>();

        private bool _initializingDialogs;
        /// <summary>
        /// Removing each handler before adding it keeps a single subscription when the object is
        /// enabled more than once.
        /// </summary>
        private void OnEnable()
        {
            this.LogI(">>>>>>>><b>DialogManager.OnEnable</b><<<<<<<<");
            TibProxy.Instance.onDisconnectEvent -= Instance_onDisconnectEvent;
            TibProxy.Instance.onDisconnectEvent += Instance_onDisconnectEvent;

            TibProxy.Instance.onPopupWindowEvent -= TibProxy_onPopupWindowEvent;
            TibProxy.Instance.onPopupWindowEvent += TibProxy_onPopupWindowEvent;
        }
        
        /// <summary>
        /// The flag check makes a second run that starts while one is in progress exit immediately,
        /// for example a disconnect during the first setup.
        /// </summary>
        private IEnumerator InitializeDialogs()
        {
            if (_initializingDialogs)
            {
                yield break;
            }

            this.LogI(">>>>>>>><b>DialogManager.InitializeDialogs()</b><<<<<<<<");

            _initializingDialogs = true;
            activeDialog = null;
            previousDialog = null;
            // Keys are copied to a list first because the loop assigns into the dictionary, which
            // would break a live enumeration of its keys.
            List<string> list = _dialogs.Keys.ToList();
            for (int i = 0; i < list.Count; ++i )
            {
                DialogBase dialog = _dialogs[list[i]];
                _dialogs[list[i]].Cleanup();
                _dialogs[list[i]] = null;
                UnityEngine.Object.Destroy(dialog.gameObject);
            }
            _dialogs.Clear();

            // Waits one frame so the deferred Destroy calls finish before the new copies are
            // created.
            yield return null;

            // Each prefab becomes a child named after its DialogBase class and is deactivated; a
            // prefab without a DialogBase component throws at dlg.GetType().
            foreach (GameObject dlgObject in dialogPrefabs)
            {
                GameObject dlgGameObject = NGUITools.AddChild(this.gameObject, dlgObject);
                DialogBase dlg = dlgGameObject.GetComponent<DialogBase>();
                dlgGameObject.name = dlg.GetType().Name;
                NGUITools.SetActive(dlgGameObject, false);
            }

            // Initializes whatever _dialogs holds at this point; the prefab loop above does not
            // add entries itself.
            foreach (DialogBase dlg in _dialogs.Values)
            {
                this.LogD("Initializing Dialog: " + dlg.GetType().Name);
                dlg.Initialize();
            }

            // handle yield before using the unity null to ensure the game object has fully instantiated and order of creation is firm
            yield return null;

            // Stays null when no PopupMessageDialog is registered, and popup events are then
            // dropped.
            _popupDialog = DialogManager.GetDialog<PopupMessageDialog>();
            if( null == _popupDialog)
            {
                this.LogD("PopupMessageDialog was not registered");
            }
            

            _initializingDialogs = false;
        }

        [Inspect(1)] private PopupMessageDialog _popupDialog;
        
        /// <summary>
        /// Rebuilds all dialogs only when the disconnect event carries a logged-in state.
        /// </summary>
        private void Instance_onDisconnectEvent(object sender, DisconnectEventArgs e)
        {
            if (e.State != null && e.State.IsLoggedIn)
            {
                StartCoroutine(InitializeDialogs());
            }
        }

        /// <summary>
        /// Puts the text into messageText directly, and Show then sets it again through
        /// Show_Internal, or fills textList when one is set.
        /// </summary>
        private void TibProxy_onPopupWindowEvent(object sender, PopupWindowEventArgs e)
        {
            if( null == _popupDialog)
                return;
            _popupDialog.messageText.text = e.Text;
            _popupDialog.Show(e);
        }

        /// <summary>
        /// Calls Cleanup on each dialog but leaves it registered; only InitializeDialogs removes
        /// and destroys dialogs.
        /// </summary>
        private void OnDisable()
        {
            TibProxy.Instance.onPopupWindowEvent -= TibProxy_onPopupWindowEvent;
            foreach (DialogBase dialog in _dialogs.Values)
            {
                dialog.Cleanup();
            }
        }


    }
}
