/*
 * Static helpers for XML persistence with XmlSerializer. Serialize turns a value into a string.
 * SaveFile, DoesFileExist and LoadFileIfExists work on files under Application.persistentDataPath
 * combined with directoryName. LoadDataFromResourcesIfExists reads a TextAsset from Resources. The
 * file and Resources methods pass extraTypes so that ValueWrapper values of those primitive types
 * can be handled where the declared type is more general.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using MisaTix.Library;
using UnityEngine;

public class XMLMan
{
    private static Type[] extraTypes = new Type[] { typeof(ValueWrapper<int>), 
                                                    typeof(ValueWrapper<float>), 
                                                    typeof(ValueWrapper<double>),
                                                    typeof(ValueWrapper<decimal>),
                                                    typeof(ValueWrapper<bool>) };

    /// <summary>
    /// Serializes an object into an XML string.
    /// </summary>
    public static string Serialize<T>(T value) 
    {
        // A null value yields null rather than an empty document.
        if (value == null)
        {
            return null;
        }

        // Uses the compile-time type T and no extraTypes, unlike the file and Resources methods.
        var serializer = new XmlSerializer(typeof(T));
        var settings = new XmlWriterSettings();
        
        settings.Indent = false;
        settings.OmitXmlDeclaration = false;

        using (var textWriter = new StringWriter())
        {
            // The writer is disposed before ToString, so its buffered output is flushed into
            // textWriter. Because StringWriter reports UTF-16, the declaration states utf-16.
            using (var xmlWriter = XmlWriter.Create(textWriter, settings))
            {
                serializer.Serialize(xmlWriter, value);
            }

            return textWriter.ToString();
        }
    }

    /// <summary>
    /// Saves the file as an xml file in the system application data file.
    /// </summary>
    public static void SaveFile(string directoryName, string fileName, Type type, object data)      
    {
        string fullDirectoryPath = Path.Combine(GetRoot(), directoryName);

      Log.D(new XMLMan(), "SaveFile", "fullDirectoryPath: " + fullDirectoryPath);

          // FileMode.Create overwrites any existing file. The directory under the root must
          // already exist, since nothing here creates it.
          using (FileStream stream = new FileStream(Path.Combine(fullDirectoryPath, fileName), FileMode.Create))
          {
              XmlSerializer writer = new XmlSerializer(type, extraTypes);
              writer.Serialize(stream, data);
          }
    }

    /// <summary>
    /// returns true if the file exists
    /// </summary>
    public static bool DoesFileExist(string directoryName, string fileName) 
    {
        return File.Exists(Path.Combine(Path.Combine(GetRoot(), directoryName), fileName));
    }

    /// <summary>
    /// returns null if no file was found.
    /// </summary>
    public static object LoadFileIfExists(string directoryName, string fileName, Type type)
    {        
        string fullDirectoryPath = Path.Combine(GetRoot(), directoryName);
        object output; 

        // A missing file returns null; a malformed file throws from Deserialize.
        if (File.Exists(Path.Combine(fullDirectoryPath, fileName)))
        {
            using (FileStream stream = new FileStream(Path.Combine(fullDirectoryPath, fileName), FileMode.Open))
            {
                XmlSerializer serializer = new XmlSerializer(type, extraTypes);
                output = serializer.Deserialize(stream);
            }
        }
        else
        {
            return null;
        }

        return output;
    }

    /// <summary>
    /// returns null if no file was found.
    /// </summary>
    public static object LoadDataFromResourcesIfExists(string nameWithoutExtension, Type type)
    {        
      // The name is a path relative to a Resources folder, without its extension. An asset that is
      // missing or is not a TextAsset gives null.
      TextAsset textAsset = (TextAsset)Resources.Load(nameWithoutExtension, typeof(TextAsset));

      if (textAsset != null)
      {
        var stringReader = new StringReader(textAsset.text);
        var xmlTextReader = new XmlTextReader(stringReader);
        // With no resolver, DTDs or external entities referenced by the text are not fetched.
        xmlTextReader.XmlResolver = null;
        XmlSerializer serializer = new XmlSerializer(type, extraTypes);
        return serializer.Deserialize(xmlTextReader);
      }

      return null;
    }

    /// <summary>
    /// Gets the root folder for the file system.
    /// </summary>
    public static string GetRoot()
    {
          return Application.persistentDataPath;
    }
}
