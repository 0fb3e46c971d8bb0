/*
 * Opens files under Unity's persistent data path on behalf of the client library's IFileManager.
 * It returns null instead of throwing when a stream can't be opened.
 */
using System;
using System.IO;
using MisaTix.Library.Client;
using UnityEngine;

namespace MisaTix.Unity
{
    public class SettingsFileManager : IFileManager
    {
        public string dataPath { get; private set; }

        public SettingsFileManager()
        {
            dataPath = Application.persistentDataPath;
        }

        public FileStream Get(string fileName, FileMode mode)
        {
            try
            {
                // Path.Combine returns fileName unchanged when it is a rooted path, so such a name
                // bypasses dataPath.
                return new FileStream(Path.Combine(dataPath, fileName), mode);
            }
            catch (Exception)
            {
                // Any failure, such as a missing file with FileMode.Open, becomes null, so callers
                // must check the result.
                return null;
            }
        }
    }
}
