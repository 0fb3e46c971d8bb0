using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using MisaTix.Server;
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

        /// <summary>The server list's address file: written at each start, pointing at the server stand-in.</summary>
        public static string serverAddressFile;

        public static GameServer server;

        /// <summary>
        /// Starts the game server stand-in on a free loopback port, then the program as Unity would: the boot
        /// scene (build index 0) loads, frames run.
        /// </summary>
        public static void Start(string dataPath)
        {
            EngineHost.Reset();
            server?.Stop();
            server = new GameServer();
            server.Start(0);
            EngineHost.persistentDataPath = dataPath;
            Directory.CreateDirectory(dataPath);
            webFolder = Path.Combine(AppContext.BaseDirectory, "web");
            serverAddressFile = Path.Combine(dataPath, "server_ip.txt");
            File.WriteAllText(serverAddressFile, "0%127.0.0.1%" + server.Port + "\n1%127.0.0.1%" + server.Port + "\n2%127.0.0.1%"
                + server.Port + "\n3%127.0.0.1%" + server.Port + "\n4%127.0.0.1%" + server.Port + "\ndev%127.0.0.1%" + server.Port + "\n");
            Scenes.Register();
            EngineHost.LoadScene(Scenes.Boot);
            EngineHost.Frames(3);
        }

        public static string Execute(string line)
        {
            string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            // A clicked path is the rest of the line, a held one all but the seconds: names may hold spaces.
            if (parts.Length == 3 && parts[0] == "click")
                parts = new[] { parts[0], parts[1] + " " + parts[2] };
            else if (parts.Length == 3 && parts[0] == "hold")
            {
                int cut = line.Trim().LastIndexOf(' ');
                parts = new[] { parts[0], line.Trim().Substring(5, cut - 5).Trim(), line.Trim().Substring(cut + 1) };
            }
            if (parts.Length == 0 || parts[0].StartsWith("#"))
                return "";
            switch (parts[0])
            {
                case "frames":
                    EngineHost.Frames(int.Parse(parts[1]));
                    return "";
                case "key":
                    KeyCode key = Enum.Parse<KeyCode>(parts[1]);
                    EngineHost.SetKeyDown(key);
                    UICamera.SimulateKey(key);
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
                return "unknown command: " + string.Join(" ", parts) + "\n";
            GameObject go = Find(parts[1]);
            if (go == null)
                return "not found: " + parts[1] + "\n";
            switch (parts[0])
            {
                case "click":
                    UICamera.SimulateClick(go);
                    break;
                case "hold":
                    UICamera.SimulatePress(go, true);
                    EngineHost.Frames(Mathf.CeilToInt(float.Parse(parts[2], CultureInfo.InvariantCulture) / EngineHost.frameStep));
                    UICamera.SimulatePress(go, false);
                    break;
                case "type":
                    UICamera.SimulateType(go, parts.Length > 2 ? parts[2] : "");
                    break;
                default:
                    return "unknown command: " + parts[0] + "\n";
            }
            EngineHost.Frames(1);
            return "";
        }

        /// <summary>The object at the path: the first active child of each name, or with "#n" after a name its n-th child of that name.</summary>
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
                    string name = names[i];
                    int hash = name.LastIndexOf('#'), nth = 0, n = 0;
                    if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth))
                        name = name.Substring(0, hash);
                    foreach (Transform child in t)
                        if (child.name == name && (nth > 0 ? ++n == nth : next == null || !next.gameObject.activeInHierarchy))
                            next = child;
                    t = next;
                }
                if (t != null)
                    return t.gameObject;
            }
            return null;
        }

        /// <summary>Each active root object and widget: its path, then what its components show.</summary>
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
            bool widget = false;
            foreach (Component c in t.GetComponents<Component>())
            {
                string what = Describe(c);
                if (what != null)
                    shown.Add(what);
                widget |= what != null && c.GetType().Assembly != typeof(GameAudio).Assembly;
            }
            // Root objects and widgets; a game component alone (map sections, managers' children) is not on screen.
            if (widget || t.parent == null)
                sb.Append(path).Append("  ").AppendLine(string.Join("  ", shown));
            foreach (Transform child in t)
                Print(sb, child, path + "/" + child.name);
        }

        /// <summary>What a widget shows; a game component by its name; engine parts not at all.</summary>
        private static string Describe(Component c)
        {
            string what;
            switch (c)
            {
                case UILabel l:
                    what = "text=\"" + l.text.Replace("\n", " | ") + "\"";
                    break;
                case UISprite s:
                    what = "sprite=" + s.spriteName;
                    break;
                case UIToggle t:
                    what = "value=" + t.value;
                    break;
                case UIProgressBar p:
                    what = "value=" + p.value.ToString("0.##", CultureInfo.InvariantCulture);
                    break;
                case UIInput i:
                    what = "value=\"" + i.value + "\"";
                    break;
                case UIButton b:
                    what = b.isEnabled ? "button" : "button disabled";
                    break;
                case Spellbook.Unity.SBUI.SBUIButton b:
                    what = b.isEnabled ? "button" : "button disabled";
                    break;
                default:
                    if (c == null || c.GetType().Assembly != typeof(GameAudio).Assembly)
                        return null;
                    what = c.GetType().Name;
                    break;
            }
            return c is Behaviour beh && !beh.enabled ? "[" + what + " (off)]" : "[" + what + "]";
        }
    }
}
