using System.IO;

namespace MisaTix.Library.Client
{
    /// <summary>
    /// Opens the files settings are kept in; Get gives null when the file cannot be opened.
    /// </summary>
    public interface IFileManager
    {
        string dataPath { get; }

        FileStream Get(string fileName, FileMode mode);
    }
}
