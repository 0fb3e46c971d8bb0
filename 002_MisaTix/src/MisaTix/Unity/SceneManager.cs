/*
 * A singleton that switches between the login and main game scenes by alias. Awake resolves
 * loginSceneAlias and mainSceneAlias against the sceneInfos list. GotoMainGameScene and
 * GotoLoginScene then start the LoadScene coroutine, which loads by build index in Single mode,
 * refreshes UI scaling, closes dialogs and records the scene as current. While one load runs,
 * _isLoadSceneCoroutineRunning makes any further LoadScene coroutine finish without doing
 * anything, so overlapping requests are dropped, not queued.
 */
using System;
using System.Collections;
using System.Linq;
using MisaTix.Unity.UI;
using UnityEngine;
using AA = AdvancedInspector;
using SM = UnityEngine.SceneManagement.SceneManager;

namespace MisaTix.Unity
{
    [AdvancedInspector.AdvancedInspector]
    public class SceneManager : PreInstantiatedSingleton<SceneManager>
    {
        [AA.Inspect(0)]
        public bool enableReturnToMotd;

        /// <summary>
        /// The Restrict attribute names GetAvaliableSceneAliases as the source of choices for this
        /// field in the inspector.
        /// </summary>
        [AA.Inspect(1)]
        [AA.Restrict("GetAvaliableSceneAliases")]
        public string loginSceneAlias;

        [AA.Inspect(2)]
        [AA.Restrict("GetAvaliableSceneAliases")]
        public string mainSceneAlias;

        [AA.Inspect(10)]
        public System.Collections.Generic.List<SceneInfo> sceneInfos;

        /// <summary>
        /// _loginSceneInfo and _mainSceneInfo are filled in Awake and stay null when no entry's
        /// alias matches.
        /// </summary>
        private SceneInfo _loginSceneInfo;
        private SceneInfo _mainSceneInfo;
        /// <summary>
        /// Assigned only at the very end of a completed LoadScene, so it stays null until the first
        /// load finishes.
        /// </summary>
        private SceneInfo _currentSceneInfo;

        [AA.ReadOnly]
        [AA.Inspect(11)]
        public int activeSceneIndex => SM.GetActiveScene().buildIndex;

        private bool _isLoadSceneCoroutineRunning;

        /// <summary>
        /// Set true by GotoMainGameScene and cleared at the end of any completed LoadScene,
        /// including a login load. If a load is already running, that earlier load is the one that
        /// clears it.
        /// </summary>
        public bool isLoadingMainGame { get; private set; }

        public void GotoMainGameScene()
        {
            isLoadingMainGame = true;
            this.LogD($"SceneManager.GotoMainGameScene() Frame: {Time.frameCount}");
            StartCoroutine(LoadScene(_mainSceneInfo));
        }

        /// <summary>
        /// Before any load has finished, _currentSceneInfo is null, so the login scene always
        /// loads. Afterwards the request is skipped only when the login entry is already current.
        /// </summary>
        public void GotoLoginScene()
        {
            this.LogD("SceneManager.GoToLoginScene()");
            if (_currentSceneInfo == null || _currentSceneInfo != _loginSceneInfo)
            {
                StartCoroutine(LoadScene(_loginSceneInfo));
            }
        }

        protected override void Awake()
        {
            base.Awake();
            if (string.IsNullOrEmpty(loginSceneAlias))
            {
                this.LogE(new Exception("Scene alias not found for login scene."));
            }
            if (string.IsNullOrEmpty(mainSceneAlias))
            {
                this.LogE(new Exception("Scene alias not found for main scene."));
            }

            // Every entry is checked against both aliases, so with duplicate aliases the last
            // matching entry wins. If both aliases are equal, one entry serves both scenes.
            for (int i = 0; i < sceneInfos.Count; i++)
            {
                if (sceneInfos[i].sceneAlias == loginSceneAlias)
                    _loginSceneInfo = sceneInfos[i];
                if (sceneInfos[i].sceneAlias == mainSceneAlias)
                    _mainSceneInfo = sceneInfos[i];
            }

            if (_loginSceneInfo == null)
            {
                this.LogE(new Exception("SceneInfo not found for login scene."));
            }
            if (_mainSceneInfo == null)
            {
                this.LogE(new Exception("SceneInfo not found for main game scene."));
            }
        }

        /// <summary>
        /// If a load is already in progress, this coroutine ends at once with no effect. Otherwise
        /// it waits for the end of the frame before starting the load.
        /// </summary>
        private IEnumerator LoadScene(SceneInfo sceneInfo)
        {
            if (!_isLoadSceneCoroutineRunning)
            {
                _isLoadSceneCoroutineRunning = true;
                yield return new WaitForEndOfFrame();
                this.LogI("Current scene count: " + SM.sceneCount);
                this.LogI($"Starting level load for scene. frame: {Time.frameCount} alias: {sceneInfo.sceneAlias} build index: {sceneInfo.sceneBuildIndex} path: {sceneInfo.scenePath}");

                // Yielding the AsyncOperation suspends the coroutine until the load completes.
                // Single mode replaces the loaded scenes rather than adding to them.
                yield return SM.LoadSceneAsync(sceneInfo.sceneBuildIndex, UnityEngine.SceneManagement.LoadSceneMode.Single);

                this.LogI("Loaded level: " + SM.GetActiveScene().name);
                this.LogI("Current scene count: " + SM.sceneCount);

                // update the ui scaler
                UIScaleManager.UpdateUiScale();

                // Two more end-of-frame waits pass before the dialog check below.
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();

                // Dialogs stay open only when this value is a PopupMessageDialog whose canClose is
                // true. A null value, another type, or a popup that can't close all lead to
                // CloseAllDialogs.
                var popup = DialogManager.Instance.ad as PopupMessageDialog;
                if (popup == null || (!popup.canClose))
                {
                    DialogManager.CloseAllDialogs();
                }
                isLoadingMainGame = false;
                this.LogI($"Scene Loaded. alias: {sceneInfo.sceneAlias} build index: {sceneInfo.sceneBuildIndex} path: {sceneInfo.scenePath}");
                _currentSceneInfo = sceneInfo;
                _isLoadSceneCoroutineRunning = false;
            }
        }

        /// <summary>
        /// Returns aliases in sceneInfos order, including any duplicate, null or empty ones as they
        /// stand.
        /// </summary>
        public string[] GetAvaliableSceneAliases()
        {
            return sceneInfos.Select(s => s.sceneAlias).ToArray();
        }
    }
}
