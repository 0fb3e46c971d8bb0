/*
 * Scene-loading singleton. Awake matches the configured login and main aliases against sceneInfos,
 * and both public Goto methods start the LoadScene coroutine. A flag lets only one load run at a
 * time; later requests are dropped, not queued. After a load, the coroutine updates the UI scale,
 * waits two frames and closes dialogs. Dialogs are kept open only when DialogManager.Instance.ad
 * is a PopupMessageDialog whose canClose is true.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine;
using MisaTix.Unity.UI;

namespace MisaTix.Unity
{
  [AdvancedInspector]
  public class SceneManager
    : PreInstantiatedSingleton<SceneManager>
  {
    #region public
    [Inspect(0)]
    public bool enableReturnToMotd = false;

    /// <summary>
    /// The inspector limits this field to the aliases returned by GetAvaliableSceneAliases.
    /// </summary>
    [Restrict("GetAvaliableSceneAliases")]
		[Inspect(1)]
		public string loginSceneAlias;

    [Inspect(2), Restrict("GetAvaliableSceneAliases")]
    public string mainSceneAlias;

    [Inspect(10)]
    public List<SceneInfo> sceneInfos;

    [Inspect(11), ReadOnly]
    public int activeSceneIndex
    {
      get
      {
        // Read live from Unity's active scene, so the value changes during a load, before
        // _currentSceneInfo is updated.
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
      }
    }

    #endregion

    #region private

    private SceneInfo _loginSceneInfo = null;
    private SceneInfo _mainSceneInfo = null;
    private SceneInfo _currentSceneInfo = null;

    private bool _isLoadSceneCoroutineRunning = false;

    /// <summary>
    /// Set true when a main-scene load is requested and reset only when a load completes. If a load
    /// is already running, the flag stays true until that earlier load finishes.
    /// </summary>
    public bool isLoadingMainGame { get; private set; }

    #endregion

    #region UI Event Callback Functions

    public void GotoMainGameScene()
    {
      isLoadingMainGame = true;
      this.LogD(String.Format("SceneManager.GotoMainGameScene() Frame: {0}", Time.frameCount));
      StartCoroutine(LoadScene(_mainSceneInfo));
    }

    public void GotoLoginScene()
		{
			this.LogD("SceneManager.GoToLoginScene()");
			// A null current scene means no load has completed yet, so the login scene is loaded.
			// Otherwise the call does nothing when the login scene is already current.
			if(_currentSceneInfo == null || _currentSceneInfo != _loginSceneInfo)
			{
				StartCoroutine(LoadScene(_loginSceneInfo));
			}
		}

    #endregion

    protected override void Awake()
		{
			base.Awake();
      // setup login scene info reference
      if(String.IsNullOrEmpty(loginSceneAlias))
      {
        this.LogE(new Exception("Scene alias not found for login scene."));
      }
      if(String.IsNullOrEmpty(mainSceneAlias))
      {
        this.LogE(new Exception("Scene alias not found for main scene."));
      }
      // If several entries share an alias, the last match wins. Missing matches are only logged,
      // so the fields can stay null.
      for(int i = 0; i < sceneInfos.Count; i++)
			{
				if(sceneInfos[i].sceneAlias == loginSceneAlias)
				{
					_loginSceneInfo = sceneInfos[i];
				}
        if(sceneInfos[i].sceneAlias == mainSceneAlias)
        {
          _mainSceneInfo = sceneInfos[i];
        }
      }
      if(_loginSceneInfo == null)
      {
        this.LogE(new Exception("SceneInfo not found for login scene."));
      }
      if(_mainSceneInfo == null)
      {
        this.LogE(new Exception("SceneInfo not found for main game scene."));
      }
    }
    
    private System.Collections.IEnumerator LoadScene(SceneInfo sceneInfo)
    {
      // make sure we have no race condition here
      if(!_isLoadSceneCoroutineRunning)
      {
        _isLoadSceneCoroutineRunning = true;
        // Loading starts at the end of the frame in which it was requested.
        yield return new WaitForEndOfFrame();

        this.LogI("Current scene count: " + UnityEngine.SceneManagement.SceneManager.sceneCount.ToString());
        this.LogI(String.Format("Starting level load for scene. frame: {0} alias: {1} build index: {2} path: {3}", Time.frameCount, sceneInfo.sceneAlias, sceneInfo.sceneBuildIndex, sceneInfo.scenePath));
        yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneInfo.sceneBuildIndex);
        this.LogI("Loaded level: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        this.LogI("Current scene count: " + UnityEngine.SceneManagement.SceneManager.sceneCount.ToString());
        // The UI scale is recalculated for the newly loaded scene before its dialogs are examined.
        UIScaleManager.UpdateUiScale();

        // scene loaded; wait then close dialogs
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        var dialog = DialogManager.Instance.ad as PopupMessageDialog;
        if(null == dialog || !dialog.canClose)
        {
          DialogManager.CloseAllDialogs();
        }

        isLoadingMainGame = false;
        this.LogI(String.Format("Scene Loaded. alias: {0} build index: {1} path: {2}", sceneInfo.sceneAlias, sceneInfo.sceneBuildIndex, sceneInfo.scenePath));
        // The current scene is recorded only after the whole sequence, so GotoLoginScene compares
        // against the last finished load.
        _currentSceneInfo = sceneInfo;
        _isLoadSceneCoroutineRunning = false;
      }
    }

    #region Support Functions

    public string[] GetAvaliableSceneAliases()
    {
      // Returns aliases in list order, including empty or duplicate ones.
      return sceneInfos.Select(s => s.sceneAlias).ToArray();
    }

    #endregion

  }
}
