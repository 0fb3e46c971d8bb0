using System;
using System.IO;
using MisaTix.Example;
using MisaTix.Unity;
using MisaTix.Unity.UI;
using UnityEngine;
using Xunit;

namespace MisaTix.Tests
{
    public class PlaceJobTests
    {
        [Fact]
        public void Scratch()
        {
            TestHost.LoginToMain();
            File.WriteAllText("/tmp/places/before.txt", TestHost.Run("screen"));
            TibProxy.gameState.Local.Planet.OnClick();
            TestHost.Run("frames 5");
            File.WriteAllText("/tmp/places/planet.txt", TestHost.Run("screen"));
        }
    }
}
