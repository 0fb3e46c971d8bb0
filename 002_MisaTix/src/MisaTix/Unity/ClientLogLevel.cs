namespace MisaTix.Unity
{
    /// <summary>
    /// How much the client logger writes; a message passes when the logger's level is at or above
    /// the message's level, so DEBUG writes everything.
    /// </summary>
    public enum ClientLogLevel
    {
        ERROR,
        WARN,
        INFO,
        DEBUG
    }
}
