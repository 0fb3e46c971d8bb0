/*
 * Runs the program from a fresh start through the login scene into the main scene, using TestHost
 * to pump frames and read the screen dump. One test also checks the message-of-the-day failure
 * path by moving the web file away and then putting it back.
 */
using MisaTix.Example;
using MisaTix.Unity;
using UnityEngine;
using Xunit;
using SM = UnityEngine.SceneManagement.SceneManager;

namespace MisaTix.Tests
{
    /// <summary>The program from its start: boot, login scene, login, main scene.</summary>
    public class StartupTests
    {
        [Fact]
        public void BootBuildsTheMapThenShowsTheMessageOfTheDay()
        {
            TestHost.StartToLogin();
            string screen = TestHost.Run("screen");
            Assert.Contains("Welcome to MisaTix!", screen);
            Assert.Contains("UIRoot/MotdWindow/loginButton  [button]", screen);
            // Without the file the error shows and login stays disabled, while frames go on (the retry waits).
            string motd = System.IO.Path.Combine(Host.webFolder, "motd.txt");
            System.IO.File.Move(motd, motd + ".away");
            try
            {
                // The start runs on a worker task with a 30-second limit, so a hung wait fails
                // this assert instead of blocking the whole test run.
                Assert.True(System.Threading.Tasks.Task.Run(() => TestHost.StartToLogin()).Wait(30000), "the login scene hangs");
                screen = TestHost.Run("screen");
                Assert.Contains("-=[ Error loading Web files.  Please check your Internet connection. ]=-", screen);
                Assert.Contains("UIRoot/MotdWindow/loginButton  [button disabled]", screen);
            }
            finally
            {
                // The file is put back even on failure, because later tests read motd.txt from the
                // shared web folder.
                System.IO.File.Move(motd + ".away", motd);
            }
        }

        [Fact]
        public void TypedCredentialsLogInAndReachTheMainScene()
        {
            TestHost.LoginToMain();
            // The active scene is identified by build index, so the Scenes constants must match
            // the build order.
            Assert.Equal(Scenes.Main, SM.GetActiveScene().buildIndex);
            Assert.True(TibProxy.gameState.IsLoggedIn);
            Assert.Equal("pilot", TibProxy.gameState.MyPlayer.Name);
        }
    }
}
