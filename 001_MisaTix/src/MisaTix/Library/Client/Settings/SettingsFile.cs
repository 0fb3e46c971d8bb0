using System.IO;
using System.Xml.Serialization;

namespace MisaTix.Library.Client.Settings
{
    /// <summary>
    /// Keeps settings as XML files opened through an IFileManager.
    /// </summary>
    public static class SettingsFile
    {
        /// <summary>
        /// A missing file gives new defaults.
        /// </summary>
        public static T Load<T>(IFileManager files, string fileName) where T : new()
        {
            using (FileStream stream = files.Get(fileName, FileMode.Open))
            {
                return stream == null ? new T() : (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        /// <summary>
        /// Nothing is written when the file cannot be opened.
        /// </summary>
        public static void Save<T>(IFileManager files, string fileName, T settings)
        {
            using (FileStream stream = files.Get(fileName, FileMode.Create))
            {
                if (stream != null)
                {
                    new XmlSerializer(typeof(T)).Serialize(stream, settings);
                }
            }
        }
    }
}
