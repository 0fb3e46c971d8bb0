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
        }

        [Fact]
        public void TypedCredentialsLogInAndReachTheMainScene()
        {
            TestHost.LoginToMain();
            Assert.Equal(Scenes.Main, SM.GetActiveScene().buildIndex);
            Assert.True(TibProxy.gameState.IsLoggedIn);
            Assert.Equal("pilot", TibProxy.gameState.MyPlayer.Name);
        }
    }
}
