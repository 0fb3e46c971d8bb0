using System.Collections;

namespace MisaTix.Unity
{
    /// <summary>
    /// A web file load that a coroutine yields on until it is done.
    /// </summary>
    public interface IWebFileLoadOperation : IEnumerator
    {
        string fileText { get; }
        string wwwError { get; }
        bool wwwLoadSuccess { get; }
    }
}
