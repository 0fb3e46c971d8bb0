using System;
using System.IO;
using UnityEngine;
using MisaTix.Library.Client;

namespace MisaTix.Unity
{
  public class SettingsFileManager 
    : IFileManager
  {
    #region Public Properties
    /// <summary>
    /// Path to the files.
    /// </summary>
    public string dataPath { get; private set; }
    #endregion

    public SettingsFileManager()
		{
			// All files resolve under Application.persistentDataPath.
			dataPath = Application.persistentDataPath;
		}
    #region IFileManager Methods

    /// <summary>
    /// Returns a <see cref="FileStream"/> object for the given <paramref name="fileName"/> 
    /// opened with the given <see cref="System.IO.FileMode"/>.
    /// </summary>
    public FileStream Get(string fileName, FileMode mode)
    {
      // Any exception returns null, so callers must check for null. The caller owns and disposes
      // the stream.
      try
      {
        // A rooted fileName replaces dataPath in Path.Combine.
        string fullPath = Path.Combine(dataPath, fileName);
        return new FileStream(fullPath, mode);
      }
      catch(Exception)
      {
				return null;
      }
    }      
    #endregion
  }
}
