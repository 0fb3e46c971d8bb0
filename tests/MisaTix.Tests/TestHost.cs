using System;
using System.IO;
using System.Text;
using MisaTix.Example;
using UnityEngine;
using Xunit;
using SM = UnityEngine.SceneManagement.SceneManager;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MisaTix.Tests
{
    /// <summary>Starts the example host afresh, with its own data folder, and drives it with its text commands.</summary>
    public static class TestHost
    {
        /// <summary>Starts the program with the given data folder, or a new one; returns the folder.</summary>
        public static string Start(string dataPath = null)
        {
            string dir = dataPath ?? Path.Combine(Path.GetTempPath(), "misatix-tests", Path.GetRandomFileName());
            Host.Start(dir);
            return dir;
        }

        /// <summary>Runs the commands; returns what they printed.</summary>
        public static string Run(params string[] commands)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string command in commands)
                sb.Append(Host.Execute(command));
            return sb.ToString();
        }

        /// <summary>Runs frames until the condition holds, failing after maxFrames.</summary>
        public static void Until(Func<bool> condition, int maxFrames = 600)
        {
            for (int i = 0; !condition(); i++)
            {
                Assert.True(i < maxFrames, "condition not reached in " + maxFrames + " frames");
                EngineHost.Frame();
                if (i % 10 == 9)
                    System.Threading.Thread.Sleep(5);
            }
        }

        /// <summary>From the start to the login scene's message of the day, login enabled.</summary>
        public static string StartToLogin(string dataPath = null)
        {
            string dir = Start(dataPath);
            Until(() => SM.GetActiveScene().buildIndex == Scenes.Login && Host.Find("UIRoot/MotdWindow") != null);
            EngineHost.Frames(5);
            return dir;
        }

        /// <summary>From the start through the login window to the main scene.</summary>
        public static string LoginToMain(string name = "pilot", string password = "secret")
        {
            string dir = StartToLogin();
            Run("click UIRoot/MotdWindow/loginButton", "click UIRoot/LoginWindow/server1",
                "type UIRoot/LoginWindow/accountNameInput " + name, "type UIRoot/LoginWindow/accountPasswordInput " + password,
                "click UIRoot/LoginWindow/LoginButton");
            Until(() => SM.GetActiveScene().buildIndex == Scenes.Main);
            EngineHost.Frames(5);
            return dir;
        }
    }
}
