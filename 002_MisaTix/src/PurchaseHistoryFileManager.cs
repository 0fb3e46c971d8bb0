using System;
using System.IO;
using MisaTix.Library.Client;
using UnityEngine;

/// <summary>
/// Opens the purchase history file under Application.persistentDataPath.
/// </summary>
public class PurchaseHistoryFileManager : IFileManager
{
    public string dataPath { get; private set; }

    public PurchaseHistoryFileManager()
    {
        dataPath = Application.persistentDataPath;
    }

    /// <summary>
    /// Null when the file cannot be opened, a missing file with FileMode.Open included. The caller
    /// disposes the stream.
    /// </summary>
    public FileStream Get(string fileName, FileMode mode)
    {
        try
        {
            return new FileStream(Path.Combine(dataPath, fileName), mode);
        }
        catch (Exception)
        {
            return null;
        }
    }
}
