/*
 * Keeps a static registry of dialogs, keyed by the name of their runtime type, and shows or hides
 * them by type. It also tracks the active dialog, the dialog that was active before a popup, and
 * how many dialogs are open. Dialogs call the static ShowingDialog and ClosingDialog hooks, which
 * route to the singleton instance. That instance raises onDialogEvent and turns keyboard and
 * sector map input off while dialogs are open, then back on when none remain. On Start, and on a
 * disconnect whose state is logged in, a coroutine destroys every registered dialog, instantiates
 * dialogPrefabs as inactive children, initializes what the registry then holds and caches the
 * popup dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AdvancedInspector;
using MisaTix.Library.Client.Events;
using MisaTix.Unity.Map;

using UnityEngine;

namespace MisaTix.Unity.UI
{
    [AdvancedInspector.AdvancedInspector]
    public class DialogManager : PreInstantiatedSingleton<DialogManager>
    {
        /// <summary>
        /// Raised with Open before the dialog becomes active and is activated, and with Close after
        /// its object has been deactivated.
        /// </summary>
        public event EventHandler<DialogEventArgs> onDialogEvent;

        /// <summary>
        /// Grows in OnShowingDialog only when the dialog's object was inactive, shrinks on every
        /// close and is reset to zero by DoCloseAllDialogs; input is re-enabled once it is zero or
        /// below.
        /// </summary>
        [Inspect(0)]
        public int openDlgCount = 0;

        /// <summary>
        /// Each entry must carry a DialogBase component; every InitializeDialogs run instantiates
        /// them all again as inactive children of this object.
        /// </summary>
        [Inspect(10)]
        public GameObject[] dialogPrefabs;

        /// <summary>
        /// Lookups use typeof(T).Name, so they match only when T is the dialog's exact class, not a
        /// base class. Two classes with the same simple name in different namespaces share one
        /// slot.
        /// </summary>
        static readonly Dictionary<string, DialogBase> _dialogs = new Dictionary<string, DialogBase>();
        /// <summary>
        /// The setter copies the value into the instance's ad field for the inspector; it
        /// dereferences Instance, so it needs the singleton to exist.
        /// </summary>
        protected static DialogBase activeDialog { get { return _activeDialog; } set { _activeDialog = value; Instance.ad = _activeDialog; } }
        /// <summary>
        /// Same as activeDialog, mirroring into pd.
        /// </summary>
        protected static DialogBase previousDialog { get { return _previousDialog; } set { _previousDialog = value; Instance.pd = _previousDialog; } }
        //DEBUG
        public DialogBase ad = null;
        public DialogBase pd = null;
        static DialogBase _activeDialog;
        static DialogBase _previousDialog;
        //DEBUG

        bool _initializingDialogs;

        /// <summary>
        /// Stays null when no PopupMessageDialog is registered, and then popup window events from
        /// TibProxy are dropped.
        /// </summary>
        [Inspect(1)]
        PopupMessageDialog _popupDialog;

        /// <summary>
        /// Forwards the arguments to the dialog's Show. Unlike the other lookups, an unregistered
        /// type throws ArgumentException here.
        /// </summary>
        public static void ShowDialog<T>(params object[] arguments)
        {
            string key = typeof(T).Name;
            if (!_dialogs.ContainsKey(key))
            {
                throw new ArgumentException("Dialog of type: " + key + " has not been registered.");
            }
            _dialogs[key].Show(arguments);
        }

        /// <summary>
        /// Keys on the runtime type of the instance, not on T. A later registration under an
        /// existing name is ignored, so the first dialog keeps the slot until InitializeDialogs
        /// clears the registry.
        /// </summary>
        public static void RegisterDialog<T>(T dialog) where T: DialogBase
        {
            var key = dialog.GetType().Name;
            if (!_dialogs.ContainsKey(key))
                _dialogs.Add(key, (DialogBase)dialog);
        }

        /// <summary>
        /// Returns null both when nothing is registered under T's name and when the registered
        /// object is not a T.
        /// </summary>
        public static T GetDialog<T>() where T: DialogBase
        {
            var key = typeof(T).Name;
            if (!_dialogs.ContainsKey(key))
                return null;
            return _dialogs[key] as T;
        }

        /// <summary>
        /// Saves the current active dialog as previous before showing T on top, so that closing the
        /// popup while logged in makes the saved dialog active again in OnClosingDialog. T must be
        /// registered, since GetDialog returns null otherwise.
        /// </summary>
        public static T ShowDialogAsPopup<T>() where T : DialogBase
        {
            previousDialog = activeDialog;

            var dialog = GetDialog<T>();
            dialog.ShowOnTop();
            return dialog;
        }

        /// <summary>
        /// Shows with no arguments; an unregistered T is ignored instead of throwing.
        /// </summary>
        public static void ShowDialog<T>(bool keepHistory) where T : DialogBase
        {
            string key = typeof(T).Name;
            if (_dialogs.ContainsKey(key))
            {
                _dialogs[key].Show();
            }
        }

        /// <summary>
        /// Returns early whenever no dialog is tracked as active, even if T's dialog is visible;
        /// otherwise it hides T's dialog whichever dialog is active.
        /// </summary>
        public static void CloseDialog<T>() where T : DialogBase
        {
            if (Instance == null || activeDialog == null)
                return;

            var key = typeof(T).Name;
            if (_dialogs.ContainsKey(key))
                _dialogs[key].Hide();
        }

        /// <summary>
        /// Static entry point for a dialog being shown; it only logs when no manager instance
        /// exists.
        /// </summary>
        public static void ShowingDialog(DialogBase dialog, bool closeExisting)
        {
            if (Instance == null)
            {
                Debug.Log("DialogManager.ShowingDialog - Instance is null");
                return;
            }
            Instance.OnShowingDialog(dialog, closeExisting);
        }

        public static void ClosingDialog(DialogBase dialog)
        {
            if (Instance == null)
            {
                Debug.Log("DialogManager.ClosingDialog - Instance is null");
                return;
            }
            Instance.OnClosingDialog(dialog);
        }

        /// <summary>
        /// Static wrapper; DoCloseAllDialogs ignores the call while InitializeDialogs is running.
        /// </summary>
        public static void CloseAllDialogs()
        {
            if (Instance == null)
            {
                Debug.Log("DialogManager.CloseAllDialogs - Instance is null");
                return;
            }
            Instance.DoCloseAllDialogs();
        }

        /// <summary>
        /// After hiding each visible dialog it forces both tracked dialogs to null, re-enables
        /// input and sets openDlgCount to zero, overriding whatever the individual Hide calls did
        /// to the count.
        /// </summary>
        void DoCloseAllDialogs()
        {
            if (_initializingDialogs)
                return;
            
            foreach (var dlg in _dialogs.Values)
            {
                if (dlg.isVisible)
                {
                    dlg.Hide();
                }
            }
            activeDialog = null;
            previousDialog = null;

            if (null != KeyboardMapController.Instance)
            {
                KeyboardMapController.Instance.isEnabled = true;
            }

            if (null != SectorMap.Instance)
            {
                SectorMap.Instance.controller.mapControlEventsEnabled = true;
            }

            openDlgCount = 0;
        }

        /// <summary>
        /// With closeExisting every visible dialog is hidden first. The Open event is raised before
        /// activeDialog changes, so listeners still see the previous active dialog.
        /// </summary>
        private void OnShowingDialog(DialogBase dialog, bool closeExisting)
        {
            if (closeExisting)
            {
                CloseAllDialogs();
            }

            // send the shown event
            var evnt = new DialogEventArgs(dialog, DialogEventArgs.DialogEventType.Open);
            if (onDialogEvent != null)
                onDialogEvent(this, evnt);

            // update active
            activeDialog = dialog;
            // Showing a dialog that is already active leaves the count unchanged, so a single
            // close still brings it from 1 back to 0.
            if (!dialog.gameObject.activeSelf)
            {
                openDlgCount++;
            }
            NGUITools.SetActiveSelf(dialog.gameObject, true);

            if (null != KeyboardMapController.Instance)
            {
                KeyboardMapController.Instance.isEnabled = false;
            }

            if (null != SectorMap.Instance)
            {
                SectorMap.Instance.controller.mapControlEventsEnabled = false;
            }
        }

        /// <summary>
        /// Deactivates the object before raising Close. The active and previous bookkeeping runs
        /// only while logged in.
        /// </summary>
        private void OnClosingDialog(DialogBase dialog)
        {
            NGUITools.SetActiveSelf(dialog.gameObject, false);

            // handle our active bookkeeping
            var evnt = new DialogEventArgs(dialog, DialogEventArgs.DialogEventType.Close);
            if (onDialogEvent != null)
                onDialogEvent(this, evnt);

            if (TibProxy.Instance != null && TibProxy.gameState != null && TibProxy.gameState.IsLoggedIn)
            {
                // Closing the active dialog restores the one saved by ShowDialogAsPopup (or null),
                // and the saved slot is emptied.
                if (activeDialog == dialog)
                {
                    activeDialog = previousDialog;
                    previousDialog = null;
                }
                else if (dialog == previousDialog)
                {
                    previousDialog = null;
                }

                if (activeDialog == null && KeyboardMapController.Instance != null)
                {
                    KeyboardMapController.Instance.isEnabled = true;
                }
            }

            // Decremented on every close, including dialogs never counted, so the value can drop
            // below zero; that is why the test is <= 0.
            openDlgCount--;
            if (openDlgCount <= 0)
            {
                // enable nav
                if (null != SectorMap.Instance)
                {
                    SectorMap.Instance.controller.mapControlEventsEnabled = true;
                }

                if (null != KeyboardMapController.Instance)
                {
                    KeyboardMapController.Instance.isEnabled = true;
                }
            }
        }

        void Start()
        {
            // Runs as a coroutine so the old dialogs' destruction can complete a frame before the
            // new copies are created.
            StartCoroutine(InitializeDialogs());
        }

        void OnEnable()
        {
            this.LogI(">>>>>>>><b>DialogManager.OnEnable</b><<<<<<<<");
            // Removing before adding keeps a handler from being attached twice when OnEnable runs
            // again.
            TibProxy.Instance.onDisconnectEvent -= Instance_onDisconnectEvent;
            TibProxy.Instance.onDisconnectEvent += Instance_onDisconnectEvent;
            TibProxy.Instance.onPopupWindowEvent -= TibProxy_onPopupWindowEvent;
            TibProxy.Instance.onPopupWindowEvent += TibProxy_onPopupWindowEvent;
        }

        IEnumerator InitializeDialogs()
        {
            // Prevents overlapping runs; while the flag is set, CloseAllDialogs is also ignored.
            if (_initializingDialogs)
                yield break;

            this.LogI(">>>>>>>><b>DialogManager.InitializeDialogs()</b><<<<<<<<");

            _initializingDialogs = true;
            activeDialog = null;
            previousDialog = null;

            // The keys are copied to a list because each value is set to null inside the loop,
            // which would change the dictionary during a direct enumeration.
            var keys = _dialogs.Keys.ToList();
            for (var i = 0; i < keys.Count; i++)
            {
                var dlgBase = _dialogs[keys[i]];
                _dialogs[keys[i]].Cleanup();
                _dialogs[keys[i]] = null;
                Destroy(dlgBase.gameObject);
            }
            _dialogs.Clear();
            // Destroy takes effect at the end of the frame, so waiting one frame lets the old
            // objects go before new copies are made.
            yield return null;

    
            // Each copy is renamed to its component's type name and left inactive; this loop does
            // not add anything to _dialogs itself.
            foreach (var dialogObj in dialogPrefabs)
            {
                var dialog = NGUITools.AddChild(gameObject, dialogObj);
                var dlg = dialog.GetComponent<DialogBase>();
                dialog.name = dlg.GetType().Name;
                NGUITools.SetActive(dialog, false);
            }

            // Initializes whatever the registry holds once the prefabs have been instantiated.
            foreach (var dlg in  _dialogs.Values)
            {
                this.LogD("Initializing Dialog: " + dlg.GetType().Name);
                dlg.Initialize();
            }
    
            yield return null;

            //
            // because this gets used so much let's cache it
            //
            _popupDialog = GetDialog<PopupMessageDialog>();
            if (null == _popupDialog)
            {
                this.LogD("PopupMessageDialog was not registered");
            }

            _initializingDialogs = false;
        }

        void Instance_onDisconnectEvent(object sender, DisconnectEventArgs e)
        {
            // Only a disconnect whose state still reports logged in rebuilds the dialogs.
            if (e.State != null && e.State.IsLoggedIn)
                StartCoroutine(InitializeDialogs());
        }

        void TibProxy_onPopupWindowEvent(object sender, PopupWindowEventArgs e)
        {
            if (null == _popupDialog)
                return;

            // The text is set here as well as inside Show, which replaces or appends the same
            // text.
            _popupDialog.messageText.text = e.Text;
            _popupDialog.Show(e);
        }

        void OnDisable()
        {
            TibProxy.Instance.onPopupWindowEvent -= TibProxy_onPopupWindowEvent;
            // Every registered dialog gets Cleanup when the manager is disabled.
            foreach (var dlg in _dialogs.Values)
            {
                dlg.Cleanup();
            }
        }
    }
}
