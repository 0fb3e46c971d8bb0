using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace MisaTix.Example
{
    /// <summary>
    /// The host's part of what Unity does: loads the boot scene, runs frames, and takes text commands in place of
    /// a screen and a mouse. Paths are GameObject names from the scene root, joined by '/'.
    /// </summary>
    public static class Host
    {
        public static string webFolder;

        /// <summary>Starts the program as Unity would: the boot scene (build index 0) loads, frames run.</summary>
        public static void Start(string dataPath)
        {
            EngineHost.Reset();
            EngineHost.persistentDataPath = dataPath;
            Directory.CreateDirectory(dataPath);
            webFolder = Path.Combine(AppContext.BaseDirectory, "web");
            Scenes.Register();
            EngineHost.LoadScene(Scenes.Boot);
            EngineHost.Frames(3);
        }

        public static string Execute(string line)
        {
            string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#"))
                return "";
            switch (parts[0])
            {
                case "frames":
                    EngineHost.Frames(int.Parse(parts[1]));
                    return "";
                case "key":
                    EngineHost.SetKeyDown(Enum.Parse<KeyCode>(parts[1]));
                    EngineHost.Frames(1);
                    return "";
                case "screen":
                    return Screen();
                case "quit":
                    Application.Quit();
                    return "";
                default:
                    return Input(parts);
            }
        }

        /// <summary>click, hold and type: input delivered to a widget the way the UI kit does.</summary>
        private static string Input(string[] parts)
        {
            if (parts.Length < 2)
                return "unknown command: " + string.Join(" ", parts);
            GameObject go = Find(parts[1]);
            if (go == null)
                return "not found: " + parts[1];
            switch (parts[0])
            {
                default:
                    return "unknown command: " + parts[0];
            }
        }

        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            foreach (GameObject root in EngineHost.GetRootGameObjects())
            {
                if (root.name != names[0])
                    continue;
                Transform t = root.transform;
                for (int i = 1; i < names.Length && t != null; i++)
                {
                    Transform next = null;
                    foreach (Transform child in t)
                        if (child.name == names[i] && (next == null || !next.gameObject.activeInHierarchy))
                            next = child;
                    t = next;
                }
                if (t != null)
                    return t.gameObject;
            }
            return null;
        }

        /// <summary>Each active GameObject: its path, then what its components show.</summary>
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in EngineHost.GetRootGameObjects())
                Print(sb, root.transform, root.name);
            return sb.ToString();
        }

        private static void Print(StringBuilder sb, Transform t, string path)
        {
            if (!t.gameObject.activeInHierarchy)
                return;
            List<string> shown = new List<string>();
            foreach (Component c in t.GetComponents<Component>())
            {
                string what = Describe(c);
                if (what != null)
                    shown.Add(what);
            }
            sb.Append(path);
            if (shown.Count > 0)
                sb.Append("  ").Append(string.Join("  ", shown));
            sb.AppendLine();
            foreach (Transform child in t)
                Print(sb, child, path + "/" + child.name);
        }

        private static string Describe(Component c)
        {
            switch (c)
            {
                case Transform _:
                    return null;
                case Behaviour b when !b.enabled:
                    return "[" + c.GetType().Name + " disabled]";
                default:
                    return "[" + c.GetType().Name + "]";
            }
        }
    }
}
