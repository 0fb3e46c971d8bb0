/*
 * Inspector test harness that loads a file through WebFileManager by alias and logs its text, the
 * frames on which loading started and finished, and any WWW error.
 */
using MisaTix.Unity;
using AdvancedInspector;
using UnityEngine;
using System.Collections;
using MisaTix.Unity.UI;

[AdvancedInspector]
public class WebFileTester : MonoBehaviour 
{
    #region Variables

    [Inspect(0)]
    public string fileAlias;


    #endregion

    #region Exposed
    [Inspect(10)]
    void LoadFile()
    {
        Debug.Log("Starting Coroutine");
        StartCoroutine(LoadFileCoroutine());
    }
    #endregion

    /// <summary>
    /// Replaces the global client logger with a new one set to DEBUG level before any load can run.
    /// </summary>
    private void Awake()
    {
        MisaTix.Unity.ClientLog.Instance = new MisaTix.Unity.ClientLogger();
        MisaTix.Unity.ClientLog.Instance.Debug = false;
        MisaTix.Unity.ClientLog.Instance.clientLogLevel = MisaTix.Unity.ClientLogLevel.DEBUG;
    }

    IEnumerator LoadFileCoroutine()
    {
        Debug.Log("Starting load at frame: " + Time.frameCount.ToString());
        var request = WebFileManager.Instance.LoadFile(fileAlias);
        // The request is yielded directly, so the coroutine resumes only after it completes.
        yield return request;
        Debug.Log("File Loaded at frame: " + Time.frameCount.ToString());
        Debug.Log(request.fileText);

        if (!request.wwwLoadSuccess)
        {
            Debug.Log("WWW error occured");
            Debug.Log(request.wwwError);
        }
    }
}
