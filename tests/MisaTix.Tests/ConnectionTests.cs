using System;
using System.Linq;
using System.Threading;
using MisaTix.Library.Client.Events;
using MisaTix.Server;
using MisaTix.Unity;
using UnityEngine;
using Xunit;

namespace MisaTix.Tests
{
    /// <summary>TibProxy against the game server stand-in over loopback.</summary>
    public class ConnectionTests : IDisposable
    {
        private readonly GameServer _server = new GameServer();
        private readonly TibProxy _proxy;

        public ConnectionTests()
        {
            TestHost.Start();
            _server.Start(0);
            TibProxy.UsePrivateServer = true;
            TibProxy.PrivateServerIP = "127.0.0.1";
            TibProxy.PrivateServerPort = _server.Port;
            _proxy = TibProxy.Instance != null ? TibProxy.Instance : new GameObject("TibProxy").AddComponent<TibProxy>();
        }

        public void Dispose()
        {
            _server.Stop();
            TibProxy.UsePrivateServer = false;
        }

        /// <summary>Runs frames until the condition holds, giving the sockets time between frames.</summary>
        private static bool FramesUntil(Func<bool> condition)
        {
            for (int i = 0; i < 500 && !condition(); i++)
            {
                EngineHost.Frame();
                Thread.Sleep(10);
            }
            return condition();
        }

        [Fact]
        public void LoginReachesTheLoggedInStateAndALostServerDisconnects()
        {
            int logins = 0;
            int disconnects = 0;
            _proxy.onLoginSuccessEvent += (sender, e) => logins++;
            _proxy.onDisconnectEvent += (sender, e) => disconnects++;

            _proxy.Login(0, "tester", "secret");

            Assert.True(FramesUntil(() => TibProxy.gameState.IsLoggedIn));
            Assert.Equal(1, logins);
            Assert.Equal("tester", TibProxy.gameState.MyPlayer.Name);
            Assert.NotNull(TibProxy.gameState.MyShip);
            Assert.NotNull(TibProxy.gameState.MyLoc);
            Assert.Same(TibProxy.mySettings, TibProxy.gameState.MySettings);
            Assert.Equal("secret", TibProxy.accountManager.KnownServerCharacters(0).Single().accountPassword);

            _server.Stop();
            Assert.True(FramesUntil(() => disconnects == 1));
            Assert.False(TibProxy.gameState.IsLoggedIn);
        }

        [Fact]
        public void AWrongPasswordIsRefusedWithAPopup()
        {
            _proxy.Login(0, "tester", "secret");
            Assert.True(FramesUntil(() => TibProxy.gameState.IsLoggedIn));
            _proxy.Disconnect("User Logoff", true);
            string popup = null;
            _proxy.onPopupWindowEvent += (sender, e) => popup = e.Text;

            _proxy.Login(0, "tester", "wrong");

            Assert.True(FramesUntil(() => popup != null));
            Assert.Equal("Wrong account name or password.", popup);
            Assert.False(TibProxy.gameState.IsLoggedIn);
        }

        [Fact]
        public void ASaleComesBackAsCargoDownAndCreditsUp()
        {
            _proxy.Login(0, "trader", "secret");
            Assert.True(FramesUntil(() => TibProxy.gameState.IsLoggedIn));
            int metals = TibProxy.gameState.MyShip.Metals;
            int credits = TibProxy.gameState.Bank.Credits;
            ResourcesChangedEventArgs changed = null;
            _proxy.onResourcesChangedEvent += (sender, e) => changed = e;

            TibProxy.gameState.DoResourcesSell(0, 0, 50, 0, 0);

            Assert.True(FramesUntil(() => TibProxy.gameState.MyShip.Metals == metals - 50));
            Assert.True(TibProxy.gameState.Bank.Credits > credits);
            Assert.NotNull(changed);
        }
    }
}
