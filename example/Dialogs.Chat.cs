using MisaTix.Unity.UI;
using PathologicalGames;
using UnityEngine;

namespace MisaTix.Example
{
    public static partial class Dialogs
    {
        /// <summary>
        /// The chat window: the paragraph view, the input (Return submits), the help overlay, the seven channel
        /// buttons, the reply/help/side-menu buttons, and the side menu holding the player directory.
        /// </summary>
        private static void SetupChatDialog(ChatDialog dialog)
        {
            dialog.prefParagraph = Prefab.Asset<ChatParagraphCell>("ChatParagraph").transform;
            dialog.prefPrivateChannelTab = Prefab.Asset<PrivateChatChannelCell>("PrivateChannelTab",
                c => c.gameObject.AddComponent<BoxCollider>()).transform;
            dialog.view = Prefab.Child<ChatScrollView>(dialog, "view");
            dialog.view.cellPool = dialog.view.gameObject.AddComponent<SpawnPool>();

            dialog.chatInput = Prefab.Child<UIChatInput>(dialog, "chatInput");
            dialog.chatInput.label = dialog.chatInput.gameObject.AddComponent<UILabel>();
            dialog.chatInput.gameObject.AddComponent<BoxCollider>();
            EventDelegate.Add(dialog.chatInput.onSubmit, dialog.OnInputSubmit);

            ChatHelpOverlay help = Prefab.Child<ChatHelpOverlay>(dialog, "chatHelpRoot");
            help.defaultMessage = "Loading chat commands...";
            dialog.chatHelpRoot = help.gameObject;

            Transform channels = new GameObject("channels").transform;
            channels.parent = dialog.transform;
            LoginScene.Button(channels, "Universe", dialog.ShowUniverseChat);
            LoginScene.Button(channels, "Server", dialog.ShowServerChat);
            LoginScene.Button(channels, "Sector", dialog.ShowSectorChat);
            LoginScene.Button(channels, "Corp", dialog.ShowCorpChat);
            LoginScene.Button(channels, "Alliance", dialog.ShowAllianceChat);
            LoginScene.Button(channels, "Market", dialog.ShowMarketChat);
            LoginScene.Button(channels, "Events", dialog.ShowEventsChat);
            LoginScene.Button(dialog.transform, "ReplyButton", dialog.OnReplyButtonPressed);
            LoginScene.Button(dialog.transform, "HelpButton", dialog.ShowChatHelp);
            LoginScene.Button(dialog.transform, "SideMenuButton", dialog.OnToggleSideMenu);
            LoginScene.Button(dialog.transform, "Background", dialog.BackgroundColliderOnClick);

            dialog.sideMenuRoot = new GameObject("sideMenuRoot");
            dialog.sideMenuRoot.transform.parent = dialog.transform;
            GameObject directory = new GameObject("playerDirectory");
            directory.transform.parent = dialog.sideMenuRoot.transform;
            dialog.playerDirectory = directory.AddComponent<PlayerDirectory>();
            dialog.playerDirectory.prefPlayerEntry = DirectoryCell("PlayerEntry");
            dialog.playerDirectory.prefGroupHeading = DirectoryCell("GroupHeading");
            dialog.playerDirectory.prefAlphaHeading = DirectoryCell("AlphaHeading");
            dialog.playerDirectory.view = Prefab.Child<PlayerDirectoryScrollView>(dialog.playerDirectory, "view");
            dialog.playerDirectory.view.cellPool = dialog.playerDirectory.view.gameObject.AddComponent<SpawnPool>();
            Prefab.Fill(dialog.playerDirectory, 1);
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
