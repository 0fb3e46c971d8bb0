/*
 * Kinds of game event. Each event class passes its own kind to the base constructor, so listeners
 * can switch on EventType.
 */
namespace MisaTix.Library.Client.Events
{
    public enum GameEventType
    {
        Chat,
        Popup,
        AcceptDecline,
        LoginSuccess,
        Disconnect,
        LocationChanged,
        ShowEntityDetail,
        InventoryChanged,
        BankChanged,
        ResourcesChanged,
        PlayerOnlineStatusChanged,
        EntityArrive,
        EntityExit
    }
}
