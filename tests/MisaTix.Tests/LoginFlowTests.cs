/*
 * Tests that drive the login scene through text commands to TestHost ("click", "type", "frames",
 * "key") and check the screen dump, the scene index or TibProxy's game state. Each test starts its
 * own host, either at the login scene or already in the main game. TibProxy's private-server
 * fields are static, so the test that sets them turns the mode back off in a finally block. The
 * last two tests show that the same flow reaches the main scene and can leave it again, by log off
 * or by quit.
 */
using MisaTix.Example;
using MisaTix.Unity;
using MisaTix.Unity.Map;
using UnityEngine;
using Xunit;
using SM = UnityEngine.SceneManagement.SceneManager;

namespace MisaTix.Tests
{
    /// <summary>The login scene's jobs: private-server MOTD, saved characters, refusals, new accounts, log off and quit.</summary>
    public class LoginFlowTests
    {
        [Fact]
        public void PrivateServerModeShowsItsAddressAndEnablesLogin()
        {
            TestHost.Start();
            // The MOTD header has to show exactly this address and the port of the running test
            // server.
            TibProxy.UsePrivateServer = true;
            TibProxy.PrivateServerIP = "127.0.0.1";
            TibProxy.PrivateServerPort = Host.server.Port;
            try
            {
                // The MOTD window is created some time after start, so the test polls for it and
                // then runs five more frames before it reads the screen.
                TestHost.Until(() => Host.Find("UIRoot/MotdWindow") != null);
                EngineHost.Frames(5);
                string screen = TestHost.Run("screen");
                // The header text is built from the same IP and port set above, so it shows that
                // the private-server settings reach the MOTD.
                Assert.Contains("-=[ Connecting to 127.0.0.1:" + Host.server.Port + " ]=-", screen);
                Assert.Contains("UIRoot/MotdWindow/loginButton  [button]", screen);
            }
            finally
            {
                // Only the mode flag is turned off, and that is what sends later tests back to
                // normal mode.
                TibProxy.UsePrivateServer = false;
            }
        }

        [Fact]
        public void ASavedCharacterCardFillsTheLoginFields()
        {
            // A login as "saved" with password "pass1" runs first and its result is passed to
            // StartToLogin, so the login window offers a card under that name.
            TestHost.StartToLogin(TestHost.LoginToMain("saved", "pass1"));
            // A server is picked before the card is tapped, and two frames let the character list
            // appear.
            TestHost.Run("click UIRoot/MotdWindow/loginButton", "click UIRoot/LoginWindow/server1", "frames 2",
                "click UIRoot/LoginWindow/Characters/knownCharacters/saved");
            string screen = TestHost.Run("screen");
            Assert.Contains("UIRoot/LoginWindow/accountNameInput  [value=\"saved\"]", screen);
            Assert.Contains("UIRoot/LoginWindow/accountPasswordInput  [value=\"pass1\"]", screen);
            // The card's own label must show the same account name that the input fields received.
            Assert.Contains("knownCharacters/saved/accountNameLabel  [text=\"saved\"]", screen);
        }

        [Fact]
        public void RefusedLoginsGiveTheirPopup()
        {
            TestHost.StartToLogin();
            // LastServerID is set to 9 before the window opens, and the first attempt must then be
            // refused with "Must select a server!".
            TibProxy.accountManager.systemSettings.LastServerID = 9;
            TestHost.Run("click UIRoot/MotdWindow/loginButton", "frames 2", "click UIRoot/LoginWindow/LoginButton");
            Assert.Contains("messageText  [text=\"Must select a server!\"]", TestHost.Run("screen"));

            // The second refusal comes with a server picked and a name typed but no password.
            TestHost.Run("click UIRoot/LoginWindow/server1", "type UIRoot/LoginWindow/accountNameInput pilot",
                "click UIRoot/LoginWindow/LoginButton");
            // This popup is polled for rather than read at once, and the scene must still be Login
            // afterwards.
            TestHost.Until(() => TestHost.Run("screen").Contains("messageText  [text=\"Enter an account name and a password.\"]"));
            Assert.Equal(Scenes.Login, SM.GetActiveScene().buildIndex);
        }

        [Fact]
        public void CreatingAnAccountChecksThePasswordsThenEntersTheGame()
        {
            TestHost.StartToLogin();
            // The two password fields get different values on purpose ("pw1" and "pw2").
            TestHost.Run("click UIRoot/MotdWindow/CreateAccountButton", "frames 2",
                "type UIRoot/CreateAccountWindow/accountNameInput newbie", "type UIRoot/CreateAccountWindow/passwordInput1 pw1",
                "type UIRoot/CreateAccountWindow/passwordInput2 pw2", "click UIRoot/CreateAccountWindow/CreateButton");
            Assert.Contains("messageText  [text=\"Password fields required and must match\"]", TestHost.Run("screen"));

            // Once the second field matches the first, the same Create button goes on into the
            // main scene with the new account as the player.
            TestHost.Run("type UIRoot/CreateAccountWindow/passwordInput2 pw1", "click UIRoot/CreateAccountWindow/CreateButton");
            TestHost.Until(() => SM.GetActiveScene().buildIndex == Scenes.Main);
            Assert.Equal("newbie", TibProxy.gameState.MyPlayer.Name);

            // Two scene changes in one frame: the first loads and the second is dropped.
            TestHost.Run("frames 3");
            // Both requests come in one frame. The wait ends when isLoadingMainGame is false, and
            // the active scene must then be Login.
            SceneManager.Instance.GotoLoginScene();
            SceneManager.Instance.GotoMainGameScene();
            TestHost.Until(() => !SceneManager.Instance.isLoadingMainGame);
            Assert.Equal(Scenes.Login, SM.GetActiveScene().buildIndex);
        }

        [Fact]
        public void LoggingOffEndsTheSessionAndExitQuits()
        {
            TestHost.LoginToMain();
            // Three frames let the log off finish before the game state and the screen are
            // checked.
            TestHost.Run("click UIRoot/LogoffButton", "frames 3");
            Assert.False(TibProxy.gameState.IsLoggedIn);
            Assert.Null(TibProxy.gameState.MyShip);
            // No sector countdown timer may be left on the screen after log off.
            Assert.DoesNotContain("SectorCountdownTimer", TestHost.Run("screen"));

            // Quit is tested from a new login scene. It only sets EngineHost.quitRequested.
            TestHost.StartToLogin();
            TestHost.Run("click UIRoot/MotdWindow/ExitButton");
            Assert.True(EngineHost.quitRequested);
        }
    }
}
