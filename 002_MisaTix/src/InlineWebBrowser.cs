/*
 * Dialog shell for web content whose static Show methods simply hand the URL to the system browser
 * through Application.OpenURL, without opening the dialog. The instance side only switches its
 * layout between windowed and full screen through isFullScreen, and is set back to windowed when
 * awakened and when hidden.
 */
using MisaTix.Unity.UI;
using UnityEngine;

/// <summary>
/// Dialog for web content; pages are opened in the system browser.
/// </summary>
public class InlineWebBrowser : DialogBase
{
    public GameObject webView;

    private string _url;

    public UIWidget dialogContent;

    public UIWidget fullScreenToolbar;

    public UIWidget windowedToolbar;

    public UIWidget webViewSizer;
    
    private bool _isFullScreen;

    private int _screenWidth;

    private int _screenHeight;

    private bool _browserIsShowing;

    public bool isFullScreen
    {
        get { return _isFullScreen; }
        set
        {
            _isFullScreen = value;
            fullScreenToolbar.gameObject.SetActive(_isFullScreen);
            windowedToolbar.gameObject.SetActive(!_isFullScreen);
            // Full screen stretches the content from the parent's top edge to its bottom edge;
            // windowed starts 29 pixels below the top and ends at 10% of the parent's height above
            // the bottom. The web view top sits the full-screen toolbar height plus 10 pixels
            // down, or 5 pixels when windowed.
            if (_isFullScreen)
            {
                dialogContent.topAnchor.relative = 1;
                dialogContent.topAnchor.absolute = 0;

                dialogContent.bottomAnchor.relative = 0;
                dialogContent.bottomAnchor.absolute = 0;
                dialogContent.UpdateAnchors();                
                webViewSizer.topAnchor.absolute = -(fullScreenToolbar.height + 10);
            }
            else
            {
                dialogContent.topAnchor.relative = 1;
                dialogContent.topAnchor.absolute = -29;

                dialogContent.bottomAnchor.relative = 0.1f;
                dialogContent.bottomAnchor.absolute = 0;
                dialogContent.UpdateAnchors();
                webViewSizer.topAnchor.absolute = -5;
            }
        }
    }

    public static void ShowFullScreen(string pUrl)
	{
        Application.OpenURL(pUrl);
	}
    public static void Show(string pUrl)
    {
        Application.OpenURL(pUrl);
    }
    public void BrowserBack()
    { }

    public void BrowserForward()
    { }

    protected override void OnAwake()
    {
        base.OnAwake();
        isFullScreen = false;
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    protected override void OnHide()
    {
        isFullScreen = false;
    }

    protected override void OnRegisterEventHandlers()
    { }

    protected override void OnUnRegisterEventHandlers()
    { }
}
