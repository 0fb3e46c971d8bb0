/*
 * Serializable scene record holding an alias, an asset path and a build index, with a ToString
 * that flags a missing alias or path.
 */
using System;
using System.Text;
using AdvancedInspector;
using UnityEngine;

namespace MisaTix.Unity
{
  [Serializable]
  [AdvancedInspector]
  public class SceneInfo
  {
    [Inspect(0)]
    public string sceneAlias;

    [SerializeField]
    private int _sceneBuildIndex;

    [SerializeField]
    private string _scenePath;

    [Inspect(1)]
    public string scenePath
    {
      get { return _scenePath; }
      set { _scenePath = value; }
    }

    /// <summary>
    /// The build index has no setter, so its value comes only from serialized data.
    /// </summary>
    [Inspect(2), ReadOnly]
    public int sceneBuildIndex
    {
      get { return _sceneBuildIndex; }
    }

    public override string ToString()
    {
      var sb = new StringBuilder();
      // For example, alias "Main" with an empty path gives "Main [NO SCENE PATH]", and an empty
      // alias gives "[NO ALIAS SPECIFIED]".
      if(String.IsNullOrEmpty(sceneAlias))
      {
        sb.Append("[NO ALIAS SPECIFIED]");
      }
      else
      {
        sb.Append(sceneAlias);
      }
      if(String.IsNullOrEmpty(scenePath))
      {
        sb.Append(" [NO SCENE PATH]");
      }
      return sb.ToString();
    }
  }
}
