/*
 * Shows the message of the day and keeps the login button disabled until both the MOTD text and
 * the server list have loaded. OnEnable and resuming from pause start both loads as coroutines.
 * Update polls their state each frame, shows an error line while either load reports an error, and
 * on success copies the loaded lines into the text list once. In private server mode the MOTD
 * download is skipped, a fixed banner with the server address is shown, and the login button stays
 * enabled.
 */
using System;
using System.Collections;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;
using MisaTix.Unity.UI;
using UnityEngine;
using Spellbook.Unity.SBUI;

namespace MisaTix.Unity.Login
{
public class MotdWindow : MonoBehaviour
{
    public UITextList motdTextList;
    public UILabel clientVersionLabel;
    public SBUIButton loginButton;

    /// <summary>
    /// True only when the server info and the MOTD file have both finished loading.
    /// </summary>
    private bool filesLoaded
    {
        get
        {
            return ServerInfo.Instance.isLoaded && _motdFileLoaded;
        }
    }

    /// <summary>
    /// True while either load has a non-empty error string. LoadMotdFile clears its own error once
    /// a retry succeeds.
    /// </summary>
    private bool wwwError
    {
        get
        {
            return !String.IsNullOrEmpty(ServerInfo.Instance.loadError) || !String.IsNullOrEmpty(_motdFileLoadError);
        }
    }
    
    public void OpenTutorial()
    {
        InlineWebBrowser.ShowFullScreen("https://game.example/tutorial.html");
    }

    public void OpenForums()
    {
        InlineWebBrowser.ShowFullScreen("https://game.example/forums.html");
    }

    public void OpenWiki()
    {
        InlineWebBrowser.ShowFullScreen("https://game.example/wiki.html");
    }
    
    void Start()
    {
        // Start runs after the first OnEnable, so the button starts disabled until Update enables
        // it.
        loginButton.isEnabled = false;
    }

    void OnEnable()
    {
        clientVersionLabel.text = TibProxy.Instance.clientVersion;
        _motdFileLoaded = false;
        _checkFiles = true;
        motdTextList.Clear();

        // The MOTD is marked loaded at once here, so only the server info load remains.
        if (TibProxy.UsePrivateServer)
        {
            motdTextList.Add("-=[ Private Server Mode ]=-");
            motdTextList.Add(string.Format("-=[ Connecting to {0}:{1} ]=-", TibProxy.PrivateServerIP, TibProxy.PrivateServerPort));
            _motdText = new[] { "Private Server Mode", string.Format("Server: {0}:{1}", TibProxy.PrivateServerIP, TibProxy.PrivateServerPort) };
            _motdFileLoaded = true;
            StartCoroutine(ServerInfo.Instance.LoadFromWeb());
        }
        else
        {
            motdTextList.Add("-=[ Loading MOTD, Please wait. ]=-");
            motdTextList.Add("-=[ If this does not load please check your network connection ]=-");
            StartCoroutine(this.LoadMotdFile());
            StartCoroutine(ServerInfo.Instance.LoadFromWeb());
        }
    }

    void OnDisable()
    {
        this.LogD("Hiding Banner View");
    }
    
    void OnApplicationPause(bool isPaused)
    {
        // Pausing resets the load flags, so on resume both texts are reloaded and shown again.
        if (isPaused)
        {
           loginButton.isEnabled = false;
            _motdFileLoaded = false;
            _checkFiles = true;
            _showingError = false;
        }

        if (!isPaused)
        {
            motdTextList.Clear();
            if (TibProxy.UsePrivateServer)
            {
                motdTextList.Add("-=[ Private Server Mode ]=-");
                motdTextList.Add(string.Format("-=[ Connecting to {0}:{1} ]=-", TibProxy.PrivateServerIP, TibProxy.PrivateServerPort));
                _motdFileLoaded = true;
                StartCoroutine(ServerInfo.Instance.LoadFromWeb());
            }
            else
            {
                motdTextList.Add("-=[ Loading MOTD, Please wait. ]=-");
                motdTextList.Add("-=[ If this does not load please check your network connection ]=-");
                StartCoroutine(this.LoadMotdFile());
                StartCoroutine(ServerInfo.Instance.LoadFromWeb());
            }
        }
    }

    void Update()
    {
        // Private mode skips the load checks entirely.
        if (TibProxy.UsePrivateServer)
        {
            loginButton.isEnabled = true;
            return;
        }
        
        if (wwwError)
        {
            loginButton.isEnabled = false;
            // The error line is written only once per failure. _checkFiles stays true so the MOTD
            // is still shown once loading succeeds.
            if (!_showingError)
            {
                motdTextList.Clear();
                motdTextList.Add("-=[ Error loading Web files.  Please check your Internet connection. ]=-");
                _checkFiles = true;
                _showingError = true;
            }
        } else if (_checkFiles && filesLoaded)
        {
            _showingError = false;
            _checkFiles = false;
            motdTextList.Clear();

            // _motdText is released after copying, and setting _checkFiles to false stops this
            // branch from running again until the next reload.
            for (int i = 0; i < _motdText.Length; i++)
            {
                motdTextList.Add(_motdText[i]);
            }

            _motdText = null;
            loginButton.isEnabled = true;
        }
    }

    private IEnumerator LoadMotdFile()
    {
        yield return new WaitForEndOfFrame();
        bool again = true;
        IWebFileLoadOperation request = PreInstantiatedSingleton<WebFileManager>.Instance.LoadFile("motd");
        // Retries once a second until the download succeeds, keeping the last error in
        // _motdFileLoadError in the meantime.
        while (again)
        {
            yield return request;
            if (!request.wwwLoadSuccess)
            {
                _motdFileLoadError = request.wwwError;
                yield return new WaitForSeconds(1f);
                request = PreInstantiatedSingleton<WebFileManager>.Instance.LoadFile("motd");
            }
            else
            {
                _motdFileLoadError = string.Empty;
                again = false;
            }
        }
        string motdString = request.fileText;
        // The CRLF separator is listed first so Windows line ends are not split twice. For
        // example, "Hi", CRLF, "There", LF gives "Hi", "There" and a trailing empty entry.
        _motdText = motdString.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
        
        _motdFileLoaded = true;
        yield break;
    }
    
    private bool _motdFileLoaded;
    private string _motdFileLoadError;
    private bool _checkFiles;
    private string[] _motdText;
    private bool _showingError;
}


}
