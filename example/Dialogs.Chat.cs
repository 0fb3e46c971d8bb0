using PathologicalGames;
using UnityEngine;

namespace MisaTix.Example
{
    public static partial class Dialogs
    {
        private static void SetupChatDialog(ChatDialog dialog)
        {
            dialog.prefParagraph = Prefab.Asset<ChatParagraphCell>("ChatParagraph").transform;
            dialog.prefPrivateChannelTab = Prefab.Asset<PrivateChatChannelCell>("PrivateChannelTab").transform;
            dialog.view = Prefab.Child<ChatScrollView>(dialog, "view");
            dialog.view.cellPool = dialog.view.gameObject.AddComponent<SpawnPool>();
        }
    }
}
