/*
 * Shows chat help text loaded through WebFileManager. On the first enable it shows defaultMessage
 * centred and starts a coroutine that keeps requesting the file until it returns text. Later
 * enables only reset the scroll position.
 */
using System.Collections;
using UnityEngine;

using MisaTix.Unity.UI;
using MisaTix.Unity;

public class ChatHelpOverlay : MonoBehaviour
{
    public UIScrollView contentScrollView;
    public UILabel content;
    public string webfileKey;
    public string defaultMessage;
    
    bool _contentIsSet;
    
    void OnEnable()
    {
        if (_contentIsSet)
        {
            contentScrollView.ResetPosition();
        }
        else
        {
            content.alignment = NGUIText.Alignment.Center;
            content.text = defaultMessage;
            StartCoroutine(ParseHelpFileCoroutine());
        }
    }

    IEnumerator ParseHelpFileCoroutine()
    {
        while (!_contentIsSet)
        {
            var request = PreInstantiatedSingleton<WebFileManager>.Instance.LoadFile("chatCommands");
            yield return request;

            // Empty or missing text sends the loop round to request the file again.
            if (!string.IsNullOrEmpty(request.fileText))
            {
                content.alignment = NGUIText.Alignment.Left;
                yield return 1; //next frame

                // Setting the flag here ends the loop after this pass. The text is applied at the
                // end of a later frame, and then the scroll position is reset.
                _contentIsSet = true;
                
                yield return new WaitForEndOfFrame();
                content.text = request.fileText;
                contentScrollView.ResetPosition();
            }
        }
    }
}
