using System;
using System.IO;
using UnityEngine;

namespace MisaTix.Example
{
    public static class Program
    {
        /// <summary>Starts the game, then reads commands from standard input until "quit" or its end.</summary>
        public static int Main(string[] args)
        {
            string dataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "misatix-data");
            Host.Start(dataPath);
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
