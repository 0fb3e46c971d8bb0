/*
 * Chooses how the scene background is drawn (a rotating skybox, a UI texture or a solid camera
 * colour) and whether normal or rift assets are used. Start and the settings-updated handler
 * derive the style from the account's Background setting: on gives Skybox, off gives SolidColor.
 * UpdateSkyboxStyle then switches the skybox, its rotation tween and the background texture to
 * match. UpdateUniverseBackground swaps assets only for the current style. Awake sets Instance and
 * destroys later copies, but unlike PreInstantiatedSingleton it does not keep the object across
 * scenes.
 */
using MisaTix.Library.Client.Events;
using UnityEngine;

namespace MisaTix.Unity.UI
{
    public class SkyboxManager : MonoBehaviour
    {
        private static SkyboxManager _instance;

        public enum SkyboxStyle
        {
            Skybox = 0,
            Texture = 1,
            SolidColor = 2
        }

        public Camera skyboxCamera;
        public Skybox skybox;
        public Material normalSkyboxMaterial, riftSkyboxMaterial;
        public TweenRotation skyboxTweener;

        public Color backgroundColor;
        public UITexture backgroundTexture;
        public Texture2D normalTexture, riftTexture;

        /// <summary>
        /// Start and the settings handler only ever pick Skybox or SolidColor.
        /// </summary>
        public SkyboxStyle style;
        
        bool _updateSkybox;
        bool _isRift;

        public static SkyboxManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The setter flags _updateSkybox only when the value actually changes.
        /// </summary>
        bool isRiftView
        {
            get
            {
                return _isRift;
            }
            set
            {
                if (_isRift != value)
                {
                    _isRift = value;
                    _updateSkybox = true;
                }

            }
        }

        protected virtual void Awake()
        {
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }
            if (_instance == null)
            {
                _instance = gameObject.GetComponent<SkyboxManager>();
            }
        }

        [ContextMenu("Update Skybox Style")]
        public void UpdateSkyboxStyle()
        {
            // The context menu entry lets this run from the inspector. Leaving Skybox resets the
            // tween and zeroes the rotation, so the sky starts aligned when it is enabled again.
            // Only SolidColor sets the camera colour.
            switch (style)
            {
                case SkyboxStyle.Skybox:
                    skybox.enabled = true;
                    skyboxTweener.enabled = true;
                    NGUITools.SetActive(backgroundTexture.gameObject, false);
                    break;
                case SkyboxStyle.Texture:
                    skybox.enabled = false;
                    skyboxTweener.ResetToBeginning();
                    skyboxTweener.enabled = false;
                    skybox.transform.rotation = Quaternion.identity;
                    NGUITools.SetActive(backgroundTexture.gameObject, true);
                    break;
                case SkyboxStyle.SolidColor:
                    skybox.enabled = false;
                    skyboxTweener.ResetToBeginning();
                    skyboxTweener.enabled = false;
                    skybox.transform.rotation = Quaternion.identity;
                    NGUITools.SetActive(backgroundTexture.gameObject, false);
                    skyboxCamera.backgroundColor = backgroundColor;
                    break;
            }
        }

        /// <summary>
        /// SolidColor has no assets to swap, so the call has no effect in that style.
        /// </summary>
        public void UpdateUniverseBackground(bool rift)
        {
            switch (style)
            {
                case SkyboxStyle.Skybox:
                    skybox.material = (rift) ? riftSkyboxMaterial : normalSkyboxMaterial;
                    break;
                case SkyboxStyle.Texture:
                    backgroundTexture.mainTexture = (rift) ? riftTexture : normalTexture;
                    break;
            }
        }

        // Use this for initialization
        void Start()
        {
            style = (TibProxy.accountManager.systemSettings.Background)
                ? SkyboxStyle.Skybox
                : SkyboxStyle.SolidColor;

            // Everything is switched off first so that UpdateSkyboxStyle re-enables only what the
            // chosen style needs; _isRift is set directly, bypassing the setter's flag.
            skybox.enabled = false;
            skyboxTweener.enabled = false;
            NGUITools.SetActive(backgroundTexture.gameObject, false);
            skyboxCamera.backgroundColor = backgroundColor;
            _isRift = false;
            UpdateSkyboxStyle();
        }

        private void AccountManager_onSettingsUpdatedEvent(object sender, SettingsUpdatedEventEventArgs e)
        {
            var curStyle = (TibProxy.accountManager.systemSettings.Background)
                ? SkyboxStyle.Skybox
                : SkyboxStyle.SolidColor;

            // Re-applies only when the derived style differs, so unrelated settings updates do not
            // reset the skybox tween.
            if (style != curStyle)
            {
                style = curStyle;
                UpdateSkyboxStyle();
            }
        }

        void OnEnable()
        {
            // Removing before adding keeps the handler from being attached twice.
            TibProxy.accountManager.onSettingsUpdatedEvent -= AccountManager_onSettingsUpdatedEvent;

            TibProxy.accountManager.onSettingsUpdatedEvent += AccountManager_onSettingsUpdatedEvent;
        }

        void OnDisable()
        {
            if (TibProxy.accountManager != null)
            {
                TibProxy.accountManager.onSettingsUpdatedEvent -= AccountManager_onSettingsUpdatedEvent;
            }
        }
    }
}
