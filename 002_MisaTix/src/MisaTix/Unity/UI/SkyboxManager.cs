/*
 * Switches the scene background between a rotating skybox, a full-screen UI texture and a plain
 * camera colour, and picks normal or rift assets for the current mode. Start reads the account's
 * Background setting, choosing skybox when it is on and solid colour when it is off. The
 * settings-updated event re-applies the mode whenever that derived choice changes.
 * UpdateUniverseBackground only swaps the asset within the current mode. A static Instance holds
 * the first copy to Awake, and later copies destroy themselves.
 */
using UnityEngine;

namespace MisaTix.Unity.UI
{
    public class SkyboxManager : MonoBehaviour 
    {
        private static SkyboxManager _instance;
        public static SkyboxManager Instance
        {
            get { return _instance; }
        }
        
        public enum SkyboxStyle
        {
            Skybox, Texture, SolidColor
        }

        public Camera skyboxCamera;
        public Skybox skybox;
        public Material normalSkyboxMaterial;
        public Material riftSkyboxMaterial;
        public TweenRotation skyboxTweener;

        public Color backgroundColor;
        public UITexture backgroundTexture;
        public Texture2D normalTexture;
        public Texture2D riftTexture;

        public SkyboxStyle style;
        private bool _updateSkybox;
        private bool _isRift;
        /// <summary>
        /// Setting a different value raises _updateSkybox; setting the same value again changes
        /// nothing.
        /// </summary>
        private bool isRiftView
        {
            get { return _isRift; }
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
                Destroy(this.gameObject);
                return;
            }
            if (_instance == null)
            {
                _instance = this.gameObject.GetComponent<SkyboxManager>();
            }
        }

        /// <summary>
        /// The ContextMenu attribute lets it be run from the inspector. Leaving Skybox mode resets
        /// and stops the tweener and zeroes the sky's rotation. Only SolidColor writes the camera
        /// background colour.
        /// </summary>
        [ContextMenu("Update Skybox Style")]
        public void UpdateSkyboxStyle()
        {
            switch (style)
            {
                case SkyboxStyle.Skybox:
                    {
                        skybox.enabled = true;
                        skyboxTweener.enabled = true;
                        NGUITools.SetActive(backgroundTexture.gameObject, false);
                        break;
                    }
                case SkyboxStyle.Texture:
                    {
                        skybox.enabled = false;
                        skyboxTweener.ResetToBeginning();
                        skyboxTweener.enabled = false;
                        skybox.transform.rotation = Quaternion.identity;
                        NGUITools.SetActive(backgroundTexture.gameObject, true);
                        break;
                    }
                case SkyboxStyle.SolidColor:
                    {
                        skybox.enabled = false;
                        skyboxTweener.ResetToBeginning();
                        skyboxTweener.enabled = false;
                        skybox.transform.rotation = Quaternion.identity;
                        NGUITools.SetActive(backgroundTexture.gameObject, false);
                        skyboxCamera.backgroundColor = backgroundColor;
                        break;
                    }
            }
        }

        /// <summary>
        /// SolidColor has no variant, so the rift flag has no effect in that mode.
        /// </summary>
        public void UpdateUniverseBackground(bool rift)
        {
            switch (style)
            {
                case SkyboxStyle.Skybox:
                    {
                        skybox.material = rift ? riftSkyboxMaterial : normalSkyboxMaterial;
                        break;
                    }
                case SkyboxStyle.Texture:
                    {
                        backgroundTexture.mainTexture = rift ? riftTexture : normalTexture;
                        break;
                    }
            }
        }

        /// <summary>
        /// Turns every element off and applies the colour first, so UpdateSkyboxStyle only has to
        /// switch on what the chosen mode uses.
        /// </summary>
        private void Start()
        {
            style = TibProxy.accountManager.systemSettings.Background ? SkyboxStyle.Skybox : SkyboxStyle.SolidColor;
            skybox.enabled = false;
            skyboxTweener.enabled = false;
            NGUITools.SetActive(backgroundTexture.gameObject, false);
            skyboxCamera.backgroundColor = backgroundColor;
            _isRift = false;

            UpdateSkyboxStyle();
        }

        /// <summary>
        /// Re-applies only when the derived style changes, so other settings updates do not reset
        /// the tweener.
        /// </summary>
        private void AccountManager_onSettingsUpdatedEvent(object sender, SettingsUpdatedEventEventArgs e)
        {
            SkyboxStyle newStyle = TibProxy.accountManager.systemSettings.Background ? SkyboxStyle.Skybox : SkyboxStyle.SolidColor;
            if (style != newStyle)
            {
                style = newStyle;
                UpdateSkyboxStyle();
            }
        }
    
        /// <summary>
        /// TibProxy.accountManager must exist when this is enabled; OnDisable checks it for null.
        /// </summary>
        private void OnEnable()
        {
            TibProxy.accountManager.onSettingsUpdatedEvent -= AccountManager_onSettingsUpdatedEvent;
            TibProxy.accountManager.onSettingsUpdatedEvent += AccountManager_onSettingsUpdatedEvent;
        }

        private void OnDisable()
        {
            if (TibProxy.accountManager != null)
            {
                TibProxy.accountManager.onSettingsUpdatedEvent -= AccountManager_onSettingsUpdatedEvent;
            }
        }
    }
}
