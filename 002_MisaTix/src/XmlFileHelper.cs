using System.IO;
using System.Xml.Serialization;
using MisaTix.Library.Client;

/// <summary>
/// Reads and writes an object as an XML file opened through an IFileManager.
/// </summary>
public static class XmlFileHelper
{
    /// <summary>
    /// The default of T (null for a class) when the file cannot be opened.
    /// </summary>
    public static T Load<T>(IFileManager fileManager, string fileName)
    {
        using (FileStream stream = fileManager.Get(fileName, FileMode.Open))
        {
            if (stream == null)
            {
                return default(T);
            }
            return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }
    }

    /// <summary>
    /// Replaces the file; writes nothing when it cannot be opened.
    /// </summary>
    public static void Save<T>(IFileManager fileManager, string fileName, T data)
    {
        using (FileStream stream = fileManager.Get(fileName, FileMode.Create))
        {
            if (stream == null)
            {
                return;
            }
            new XmlSerializer(typeof(T)).Serialize(stream, data);
        }
    }
}
