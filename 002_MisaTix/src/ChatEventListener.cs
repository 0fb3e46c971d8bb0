/*
 * Writes each chat event's text to a UITextList while the component is enabled, and subscribes to
 * and unsubscribes from the proxy's chat event as it is enabled and disabled.
 */
using UnityEngine;
using System.Text;

using MisaTix.Library;
using MisaTix.Unity;
using MisaTix.Library.Client.Events;

public class ChatEventListener : MonoBehaviour {

    public UITextList chatOutput;
    public UITextList debugOutput;

    protected void Start()
    {
        Log.I(this, "Start", string.Empty);

    }

    protected void Update()
    {

    }

    protected void OnEnable()
    {
        Log.I(this, "OnEnable", string.Empty);
        // This pairs with the removal in OnDisable, so a disabled listener gets no chat events.
        TibProxy.Instance.onChatEvent += OnChatEvent;

    }

    protected  void OnDisable()
    {
        Log.I(this, "OnDisable", string.Empty);
        TibProxy.Instance.onChatEvent -= OnChatEvent;
    }


    public void OnChatEvent(object sender, ChatEventArgs e)
    {
        var stringBuilder = new StringBuilder();
        e.AppendText(stringBuilder);
        
        chatOutput.Add(ReFormatMarkup(stringBuilder));
    }

    protected static string ReFormatMarkup(StringBuilder message)
    {
        // "[-]" is NGUI markup that closes the most recent colour tag, and here it is appended
        // after the event's own text.
        message.Append("[-]");

        return message.ToString();
    }

    
}
