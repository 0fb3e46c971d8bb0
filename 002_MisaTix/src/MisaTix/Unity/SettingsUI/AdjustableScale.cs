/*
 * Lets a GameObject's local scale be changed at run time through one shared scale dialog. Each
 * enabled instance that has an alias adds itself to a static alias table. OpenScaler looks up the
 * alias and copies that scaler's title, range and start value into the UIScreenScaleControl
 * dialog. It also subscribes the scaler to the dialog's change and close events. Each change then
 * reaches UpdateScale, which multiplies defaultScale by the slider multiplier or by its inverse.
 * Subclasses supply initialValue and can react to the dialog closing through OnDialogClose.
 */
using System.Collections.Generic;
using UnityEngine;
using MisaTix.Unity.UI;
namespace MisaTix.Unity.SettingsUI
{
    public abstract class AdjustableScale : MonoBehaviour
    {
        public string dialogTitle;
        public string alias;
        public Vector3 defaultScale = Vector3.one;
        public float min;
        public float max;
        public bool useMultiplierInverse;

        protected bool mIsInitialized;
        /// <summary>
        /// Keyed by alias and shared by all subclasses. OnEnable fills it and OnDisable empties it,
        /// so only enabled scalers can be opened.
        /// </summary>
        private static readonly Dictionary<string, AdjustableScale> _list = new Dictionary<string, AdjustableScale>();
        private Transform _trans;

        public abstract float initialValue { get; }

        /// <summary>
        /// Returns null instead of throwing when no enabled scaler holds the alias.
        /// </summary>
        public static AdjustableScale GetScaler(string scalerAlias)
        {
            if (_list.ContainsKey(scalerAlias))
            {
                return _list[scalerAlias];
            }
            return null;
        }

        public static void OpenScaler(string scalerAlias)
        {
            if (_list.ContainsKey(scalerAlias))
            {
                var scaleDialog = DialogManager.GetDialog<UIScreenScaleControl>();
                if (scaleDialog != null)
                {
                    var scaler = _list[scalerAlias];
                    // Removing before adding leaves exactly one subscription when the same scaler
                    // is opened again while the dialog still holds its handlers.
                    scaleDialog.onScaleChangedEvent -= scaler.UIScreenScaleControl_onScaleChangedEvent;
                    scaleDialog.onScaleChangedEvent += scaler.UIScreenScaleControl_onScaleChangedEvent;
                    scaleDialog.onDialogCloseEvent -= scaler.UIScreenScaleControl_onDialogCloseEvent;
                    scaleDialog.onDialogCloseEvent += scaler.UIScreenScaleControl_onDialogCloseEvent;

                    scaleDialog.dialogTitle = _list[scalerAlias].dialogTitle;
                    scaleDialog.useMultiplierInverse = _list[scalerAlias].useMultiplierInverse;
                    scaleDialog.minMultiplier = _list[scalerAlias].min;
                    scaleDialog.maxMultiplier = _list[scalerAlias].max;
                    // The dialog starts from initialValue, not from the transform's present scale.
                    scaleDialog.currentMultiplier = _list[scalerAlias].initialValue;

                    DialogManager.ShowDialog<UIScreenScaleControl>(false);
                }
            }
        }

        /// <summary>
        /// Detaches both handlers on close, so a later OpenScaler for another alias does not also
        /// drive this scaler. It then runs the OnDialogClose hook.
        /// </summary>
        private void UIScreenScaleControl_onDialogCloseEvent(object sender, System.EventArgs e)
        {
            var dialog = sender as UIScreenScaleControl;
            if (dialog != null)
            {
                dialog.onScaleChangedEvent -= UIScreenScaleControl_onScaleChangedEvent;
                dialog.onDialogCloseEvent -= UIScreenScaleControl_onDialogCloseEvent;
                OnDialogClose();
            }
        }

        private void UIScreenScaleControl_onScaleChangedEvent(object sender, ScaleChangedEventArgs e)
        {
            UpdateScale(e.scaleMultiplier);
        }

        public virtual void UpdateScale(float scaleMultiplier)
        {
            // Example: with defaultScale (1,1,1), a multiplier of 2 gives (2,2,2); with
            // useMultiplierInverse set it gives (0.5,0.5,0.5).
            var scale = (useMultiplierInverse ? 1f/scaleMultiplier : scaleMultiplier)*defaultScale;
            // _trans is cached in OnEnable, so this needs the component to have been enabled
            // first.
            _trans.localScale = scale;
        }

        protected virtual void OnDialogClose()
        {

        }

        protected void Initialize()
        {
            OnInitialize();
        }

        /// <summary>
        /// Applies initialValue once and sets the flag that stops Update from retrying.
        /// </summary>
        protected virtual void OnInitialize()
        {
            UpdateScale(initialValue);
            mIsInitialized = true;
        }

        private void Start()
        {
            // When accountManager is null, Start only logs. Update still sees mIsInitialized false
            // and initializes without making this check.
            if (TibProxy.accountManager == null)
            {
                Debug.Log("AdjustableScale.Start(): TibProxy.accountManager is null");
                return;
            }

            Initialize();
        }

        private void OnEnable()
        {
            // Cached before registering, so UpdateScale can run as soon as the scaler can be
            // reached through the table.
            _trans = transform;
            if (!string.IsNullOrEmpty(alias))
            {
                // Dictionary.Add throws if another enabled scaler already holds this alias, so
                // aliases must be unique among enabled instances. An empty alias keeps the scaler
                // out of the table.
                _list.Add(alias, this);
            }
        }

        private void OnDisable()
        {
            if (_list.ContainsKey(alias))
            {
                _list.Remove(alias);
            }
        }

        // Mono Updates

        private void Update()
        {
            // Retries every frame until OnInitialize, or a subclass override of it, sets
            // mIsInitialized.
            if (!mIsInitialized)
                Initialize();
        }
    }
}
