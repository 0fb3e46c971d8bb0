/*
 * Builds the chat window's parts in code: the paragraph and private-channel tab prefabs, the
 * pooled paragraph view, the input, the help overlay, seven channel toggles and the side-menu
 * player directory. SetupChatDialog drives the whole build. It calls Channel once per channel and
 * DirectoryCell once per kind of directory row. Each button, input and toggle is hooked to a
 * ChatDialog method through EventDelegate.
 */
using System;
using MisaTix.Unity.UI;
using PathologicalGames;
using UnityEngine;

namespace MisaTix.Example
{
    public static partial class Dialogs
    {
        /// <summary>
        /// The chat window: the paragraph view, the input (Return submits), the help overlay, the seven channel
        /// toggles (one group, Universe on), the reply/help/side-menu buttons, and the side menu holding the player
        /// directory.
        /// </summary>
        private static void SetupChatDialog(ChatDialog dialog)
        {
            dialog.prefParagraph = Prefab.Asset<ChatParagraphCell>("ChatParagraph").transform;
            // The collider is added inside the asset callback, so it is part of the tab prefab
            // rather than added to each tab later.
            dialog.prefPrivateChannelTab = Prefab.Asset<PrivateChatChannelCell>("PrivateChannelTab",
                c => c.gameObject.AddComponent<BoxCollider>()).transform;
            dialog.view = Prefab.Child<ChatScrollView>(dialog, "view");
            // The paragraph view gets its own spawn pool, just as the directory view does further
            // down.
            dialog.view.cellPool = dialog.view.gameObject.AddComponent<SpawnPool>();
            dialog.view.contentPivot = UIWidget.Pivot.Bottom;

            dialog.chatInput = Prefab.Child<UIChatInput>(dialog, "chatInput");
            // The label goes on the input's own object, next to the collider added on the
            // following line.
            dialog.chatInput.label = dialog.chatInput.gameObject.AddComponent<UILabel>();
            dialog.chatInput.gameObject.AddComponent<BoxCollider>();
            EventDelegate.Add(dialog.chatInput.onSubmit, dialog.OnInputSubmit);

            ChatHelpOverlay help = Prefab.Child<ChatHelpOverlay>(dialog, "chatHelpRoot");
            help.defaultMessage = "Loading chat commands...";
            dialog.chatHelpRoot = help.gameObject;

            Transform channels = new GameObject("channels").transform;
            channels.parent = dialog.transform;
            // Only Universe starts on. The other six begin off, and their shared group keeps at
            // most one channel on at a time.
            Channel(channels, "Universe", d => d.ShowUniverseChat()).startsActive = true;
            Channel(channels, "Server", d => d.ShowServerChat());
            Channel(channels, "Sector", d => d.ShowSectorChat());
            Channel(channels, "Corp", d => d.ShowCorpChat());
            Channel(channels, "Alliance", d => d.ShowAllianceChat());
            Channel(channels, "Market", d => d.ShowMarketChat());
            Channel(channels, "Events", d => d.ShowEventsChat());
            // The reply, help, side-menu and background handlers are hooked by child name under
            // the dialog.
            LoginScene.Button(dialog.transform, "ReplyButton", dialog.OnReplyButtonPressed);
            LoginScene.Button(dialog.transform, "HelpButton", dialog.ShowChatHelp);
            LoginScene.Button(dialog.transform, "SideMenuButton", dialog.OnToggleSideMenu);
            LoginScene.Button(dialog.transform, "Background", dialog.BackgroundColliderOnClick);

            // The directory is built under its own root, so the side menu and its directory hang
            // from one object.
            dialog.sideMenuRoot = new GameObject("sideMenuRoot");
            dialog.sideMenuRoot.transform.parent = dialog.transform;
            GameObject directory = new GameObject("playerDirectory");
            directory.transform.parent = dialog.sideMenuRoot.transform;
            dialog.playerDirectory = directory.AddComponent<PlayerDirectory>();
            // All three row kinds go through one builder, so entries and both heading kinds get
            // the same collider and the same 200 by 30 size.
            dialog.playerDirectory.prefPlayerEntry = DirectoryCell("PlayerEntry");
            dialog.playerDirectory.prefGroupHeading = DirectoryCell("GroupHeading");
            dialog.playerDirectory.prefAlphaHeading = DirectoryCell("AlphaHeading");
            dialog.playerDirectory.view = Prefab.Child<PlayerDirectoryScrollView>(dialog.playerDirectory, "view");
            dialog.playerDirectory.view.cellPool = dialog.playerDirectory.view.gameObject.AddComponent<SpawnPool>();
            dialog.playerDirectory.view.contentPivot = UIWidget.Pivot.Top;
            Prefab.Fill(dialog.playerDirectory, 1);
        }

        /// <summary>
        /// A channel button: a toggle of the channels' group that shows its channel when it turns on (in the live chat
        /// window, looked up as the prefab's button target would be).
        /// </summary>
        private static UIToggle Channel(Transform channels, string name, Action<ChatDialog> show)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = channels;
            go.AddComponent<BoxCollider>();
            UIToggle toggle = go.AddComponent<UIToggle>();
            // Every channel toggle uses group 22, and no other toggle in this window does, so
            // turning one channel on turns the previous one off.
            toggle.group = 22;
            // UIToggle.current is the toggle raising the event. The value check skips the call
            // made when a toggle turns off, so switching channels shows only the newly chosen one.
            EventDelegate.Add(toggle.onChange, () => { if (UIToggle.current.value) show(DialogManager.GetDialog<ChatDialog>()); });
            return toggle;
        }

        /// <summary>A row of the player directory: a player (click: message them, hold: ":who") or a heading.</summary>
        private static Transform DirectoryCell(string name)
        {
            return Prefab.Asset<PlayerDirectoryEntryCell>(name, c =>
            {
                c.gameObject.AddComponent<BoxCollider>();
                UIWidget widget = c.GetComponent<UIWidget>();
                widget.width = 200;
                widget.height = 30;
            }).transform;
        }
    }
}
