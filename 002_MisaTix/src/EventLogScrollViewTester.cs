/*
 * Editor helper that injects a chat event into the game event stream from the Unity context menu.
 * Each call puts a running counter before the text and sends the event through TibProxy.Show.
 */
using MisaTix.Library;
using MisaTix.Library.Client.Events;
using MisaTix.Unity;
using UnityEngine;

public class EventLogScrollViewTester : MonoBehaviour
{
    public EventLogScrollView scrollView;
    public Transform prefEventLogEntry;
    public string sender;
    public string receiver;
    public string chatLine1;
    public string chatLine2;
    public ChatType chatTypeToAdd;
    public int messageCount;


    [ContextMenu("Add Chat Event")]
    public void OnAddChatEvent()
    {
        // When a second line is given, it is joined to the first with a newline.
        string chatText = string.IsNullOrEmpty(chatLine2) ? chatLine1 : chatLine1 + "\n" + chatLine2;
        var chatArgs = new ChatEventArgs(TibProxy.gameState, string.Format("{0}: {1}", messageCount, chatText), receiver, sender, chatTypeToAdd);
        TibProxy.Instance.Show(chatArgs);
        
        messageCount++;
        chatTypeToAdd = ChatType.logged;            // Make sure we don't spam the game on accident
    }
}
