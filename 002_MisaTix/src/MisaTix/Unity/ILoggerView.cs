namespace MisaTix.Unity
{
    /// <summary>
    /// An on-screen view that shows each line the client logger writes.
    /// </summary>
    public interface ILoggerView
    {
        void AddLine(string line);
    }
}
