using System;
using System.IO;
using UnityEngine;

namespace MisaTix.Example
{
    public static class Program
    {
        /// <summary>
        /// Starts the game, then reads commands from standard input until "quit" or its end. Arguments: the data
        /// folder (optional), and --private-server to log in through TibProxy's private-server settings.
        /// </summary>
        public static int Main(string[] args)
        {
            bool privateServer = Array.IndexOf(args, "--private-server") >= 0;
            string[] folders = Array.FindAll(args, a => a != "--private-server");
            string dataPath = folders.Length > 0 ? folders[0] : Path.Combine(Path.GetTempPath(), "misatix-data");
            Host.Start(dataPath, privateServer);
            string line;
            while (!EngineHost.quitRequested && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Console.Write(Host.Execute(line));
            }
            return 0;
        }
    }
}
