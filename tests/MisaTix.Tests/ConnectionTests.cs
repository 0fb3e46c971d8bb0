/*
 * Runs the client's TibProxy against an in-process GameServer over loopback. The constructor
 * starts the server on port 0, so the system picks a free port that is read back from Port, and
 * points the proxy's static private-server settings at it. It reuses a live proxy instance when
 * one exists. Dispose stops the server and turns the private-server switch off. The login test
 * polls engine frames until the proxy is logged in, then stops the server and watches the proxy
 * drop the connection.
 */
using System;
using System.Linq;
using System.Threading;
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
            // Runs at most 500 frames with a 10 ms sleep after each, so about five seconds plus
            // frame time. The condition is checked once more after the loop, so a result reached
            // on the last frame still counts.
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
            int disconnects = 0;
            _proxy.onDisconnectEvent += (sender, e) => disconnects++;

            _proxy.Login(0, "tester", "secret");

            Assert.True(FramesUntil(() => TibProxy.gameState.IsLoggedIn));
            Assert.Same(TibProxy.mySettings, TibProxy.gameState.MySettings);
            Assert.Equal("secret", TibProxy.accountManager.KnownServerCharacters(0).Single().accountPassword);

            // Stopping the server must raise exactly one disconnect event and leave the state
            // logged out.
            _server.Stop();
            Assert.True(FramesUntil(() => disconnects == 1));
            Assert.False(TibProxy.gameState.IsLoggedIn);
        }
    }
}
