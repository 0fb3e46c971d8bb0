/*
 * Boots the program and checks the background services one test at a time: web files and their
 * cache, portraits, music, the skybox, in-app purchases, the banner ad, distribution filtering,
 * library logging, and settings and XML files. Each test starts a fresh host and then pumps engine
 * frames, so the asserts see state only after the coroutines and update loops have run. Several
 * tests change a shared static, such as EngineHost.log or the purchase switch, and restore it in a
 * finally block, because later tests use the same statics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;
using MisaTix.Example;
using MisaTix.Library;
using MisaTix.Unity;
using MisaTix.Unity.Map;
using MisaTix.Unity.UI;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace MisaTix.Tests
{
    /// <summary>The boot scene's services: web files, portraits, music, background, purchases, ads, logs, files.</summary>
    public class ServiceJobTests
    {
        /// <summary>
        /// Starts the load and pumps frames until MoveNext reports that the operation has finished,
        /// so the returned success flag and text are final. TestHost.Until fails the test if that
        /// takes more than its default 600 frames.
        /// </summary>
        private static IWebFileLoadOperation Loaded(string alias)
        {
            IWebFileLoadOperation op = WebFileManager.Instance.LoadFile(alias);
            TestHost.Until(() => !op.MoveNext());
            return op;
        }

        [Fact]
        public void WebFilesAreCachedAndTheCacheStandsInWhenTheFetchFails()
        {
            string dir = TestHost.Start();
            IWebFileLoadOperation motd = Loaded("motd");
            Assert.True(motd.wwwLoadSuccess);
            // The fetched text must equal the motd.txt in the data folder that Start returned.
            Assert.Equal(motd.fileText, File.ReadAllText(Path.Combine(dir, "motd.txt")));

            // Same file name at an address that fails: the cached copy is used.
            List<WebFileDefinition> files = WebFileManager.Instance.fileDefinitions;
            // The definition is appended to the live list that the manager reads, so LoadFile
            // finds the new alias without a restart.
            files.Add(new WebFileDefinition { fileAlias = "offline", fileUrl = Scenes.Url("gone/motd.txt"), isCached = true });
            IWebFileLoadOperation offline = Loaded("offline");
            Assert.False(offline.wwwLoadSuccess);
            // The fetch failed, yet the text equals the first load's, which shows that the copy
            // cached by that load was returned.
            Assert.Equal(motd.fileText, offline.fileText);

            // Nothing cached either: the player is told.
            files.Add(new WebFileDefinition { fileAlias = "lost", fileUrl = Scenes.Url("gone/lost.txt"), isCached = true });
            Assert.Null(Loaded("lost").fileText);
            // Two frames let the error message reach the screen before the screen dump is read.
            EngineHost.Frames(2);
            Assert.Contains("Unable to load server IP file", TestHost.Run("screen"));
        }

        [Fact]
        public void PortraitsAreDownloadedOrFallBackToTheDefault()
        {
            TestHost.Start();
            UITexture portrait = new GameObject("portrait").AddComponent<UITexture>();
            // LoadPortrait is a coroutine, so it must be started on a MonoBehaviour. The wait
            // below pumps frames until the texture is set and the object is active.
            PortraitManager.Instance.StartCoroutine(PortraitManager.Instance.LoadPortrait("Vega", 128, portrait));
            TestHost.Until(() => portrait.gameObject.activeSelf && portrait.mainTexture != null);
            // The requested size of 128 comes back as the texture width.
            Assert.Equal(128, portrait.mainTexture.width);

            // Portraits switched off: the size's default texture, nothing fetched.
            TibProxy.accountManager.systemSettings.ShowPortraits = false;
            PortraitManager.Instance.StartCoroutine(PortraitManager.Instance.LoadPortrait("Vega", 128, portrait));
            // No frame runs before this check, so the texture is already cleared when
            // StartCoroutine returns, since Unity runs a coroutine up to its first yield at once.
            Assert.Null(portrait.mainTexture);
        }

        [Fact]
        public void MusicPlaysAndFollowsTheVolumeSettings()
        {
            TestHost.Start();
            // Two frames let the playlist controller start the passive playlist before its state
            // is read.
            EngineHost.Frames(2);
            PlaylistController playlists = UnityEngine.Object.FindObjectOfType<PlaylistController>();
            Assert.Equal(PlaylistController.PlaylistStates.Playing, playlists.PlaylistState);
            Assert.Equal("passive", playlists.CurrentPlaylist.playlistName);

            TibProxy.accountManager.systemSettings.UiSound = 0.25f;
            TibProxy.accountManager.systemSettings.Music = 0f;
            EngineHost.Frames(1);
            // A music level of zero is expected to mute the playlists rather than just lower them,
            // while the UI sound level goes to the ui bus.
            Assert.Equal(0.25f, MasterAudio.GrabBusByName("ui").volume);
            Assert.True(MasterAudio.PlaylistsMuted);

            TibProxy.accountManager.systemSettings.Music = 0.5f;
            EngineHost.Frames(1);
            // Raising music above zero unmutes the playlists and copies the level to the playlist
            // master volume.
            Assert.False(MasterAudio.PlaylistsMuted);
            Assert.Equal(0.5f, MasterAudio.PlaylistMasterVolume);
        }

        [Fact]
        public void TheBackgroundIsASkyboxWithARiftVariantOrASolidColour()
        {
            TestHost.Start();
            EngineHost.Frames(2);
            SkyboxManager sky = SkyboxManager.Instance;
            // Under the default settings both the skybox renderer and its tweener are on, and the
            // normal material is in use.
            Assert.True(sky.skybox.enabled && sky.skyboxTweener.enabled);
            Assert.Same(sky.normalSkyboxMaterial, sky.skybox.material);

            // Switching to the universe view swaps in the rift material at once, with no frame
            // run.
            PreInstantiatedSingleton<SectorMap>.Instance.ToggleUniverseView();
            Assert.Same(sky.riftSkyboxMaterial, sky.skybox.material);

            TibProxy.accountManager.systemSettings.Background = false;
            // The asserts follow SaveAll with no frame in between, so turning the background off
            // takes effect within that call, and the camera then clears to the manager's solid
            // colour.
            TibProxy.accountManager.SaveAll();
            Assert.False(sky.skybox.enabled);
            Assert.Equal(sky.backgroundColor, sky.skyboxCamera.backgroundColor);
        }

        [Fact]
        public void APaidPackIsAnnouncedKeptAndPostedAnUnpaidOneFails()
        {
            TestHost.LoginToMain();
            // Purchase history is kept as XML under the persistent data path, in the file the
            // manager names.
            string history = Path.Combine(Application.persistentDataPath, InAppPurchaseManager.Instance.purchaseHistoryFileName);
            InAppPurchaseManager.Instance.PurchaseTenBlackDollars();
            EngineHost.Frames(2);
            // With the test switch off, the store reports that purchasing is unavailable, and that
            // reason is shown on screen.
            Assert.Contains("PurchasingUnavailable", TestHost.Run("screen"));

            // The switch is static, so it is cleared in finally even if the purchase throws, which
            // keeps later tests on the failing path.
            StandardPurchasingModule.TestPurchaseSucceeds = true;
            try
            {
                InAppPurchaseManager.Instance.PurchaseTenBlackDollars();
            }
            finally
            {
                StandardPurchasingModule.TestPurchaseSucceeds = false;
            }
            EngineHost.Frames(2);
            Assert.Contains("Your order of 10 BlackDollars has been successful.", TestHost.Run("screen"));
            // The successful order is written to the history file under the logged-in character's
            // name.
            Assert.Contains("<characterName>pilot</characterName>", File.ReadAllText(history));

            // The posting loop hands the order to the payment service and drops it.
            TestHost.Until(() => !File.ReadAllText(history).Contains("pilot"), 800);
        }

        [Fact]
        public void TheBannerAdOnlyLogs()
        {
            TestHost.Start();
            List<string> lines = new List<string>();
            // DEBUG level is needed because the ad manager writes its lines at D-- level, which
            // would otherwise be dropped.
            ClientLog.Instance.clientLogLevel = ClientLogLevel.DEBUG;
            Action<string> log = EngineHost.log;
            // Console output is captured by swapping the static log sink. The old sink is restored
            // in finally so that other tests keep their output.
            EngineHost.log = lines.Add;
            try
            {
                AdManager.Instance.ShowBanner();
                AdManager.Instance.HideBanner();
            }
            finally
            {
                EngineHost.log = log;
            }
            // The show line must end with the object name in parentheses. For the hide line,
            // appearing anywhere is enough.
            Assert.Contains(lines, l => l.EndsWith(" D-- AdManager.AdManager: Showing Banner Ad View (AdManager)"));
            Assert.Contains(lines, l => l.Contains("D-- AdManager.AdManager: Hiding Banner Ad View"));
            // Hiding the banner clears the showing flag.
            Assert.False(AdManager.Instance.isBannerShowing);
        }

        [Fact]
        public void ObjectsOfOtherDistributionsAreHidden()
        {
            TestHost.Start();
            GameObject steamOnly = new GameObject("steamOnly");
            // The object is created inactive so that the distribution list is set before
            // activation runs the component's enable-time check.
            steamOnly.SetActive(false);
            steamOnly.AddComponent<ActiveDistributions>().activeDistributions = new List<DistributionType> { DistributionType.DesktopSteamIntegrated };
            steamOnly.SetActive(true);
            GameObject mobile = new GameObject("mobile");
            mobile.SetActive(false);
            mobile.AddComponent<ActiveDistributions>().activeDistributions = new List<DistributionType> { DistributionType.AppleAppStore, DistributionType.GooglePlay };
            mobile.SetActive(true);
            // Under the host's distribution, the Steam-only object switches itself off, while the
            // one listing both mobile stores stays on.
            Assert.False(steamOnly.activeSelf);
            Assert.True(mobile.activeSelf);
        }

        [Fact]
        public void LibraryLogLinesReachTheConsoleByLevel()
        {
            TestHost.Start();
            List<string> lines = new List<string>();
            Action<string> log = EngineHost.log;
            EngineHost.log = lines.Add;
            try
            {
                Log.I(this, "Check", "shown at INFO");
                Log.D(this, "Check", "hidden at INFO");
                Log.E(this, "Check", new InvalidOperationException("boom"));
            }
            finally
            {
                EngineHost.log = log;
            }
            // The expected format is a time stamp with milliseconds, the level letter and two
            // dashes, then the caller's type name and the given method name.
            Assert.Contains(lines, l => System.Text.RegularExpressions.Regex.IsMatch(l, @"^\d\d:\d\d:\d\d\.\d{3} I-- ServiceJobTests\.Check: shown at INFO$"));
            Assert.DoesNotContain(lines, l => l.Contains("hidden at INFO"));
            // An exception yields two lines: one starting with the exception's type and message,
            // and a level-E line that carries the same text.
            Assert.Contains(lines, l => l.StartsWith("Exception: System.InvalidOperationException: boom"));
            Assert.Contains(lines, l => l.Contains(" E-- ServiceJobTests.Check: System.InvalidOperationException: boom"));
        }

        [Fact]
        public void SettingsFilesOutliveARestart()
        {
            TestHost.LoginToMain();
            string dir = Application.persistentDataPath;
            Assert.True(File.Exists(Path.Combine(dir, "accounts.xml")));
            // Restarting on the same folder must read back the accounts.xml written at login, so
            // the account is known again for server 1.
            Host.Start(dir);
            Assert.Contains(TibProxy.accountManager.KnownServerCharacters(1), c => c.accountName == "pilot");
            // Opening a missing file in FileMode.Open yields null rather than an exception.
            Assert.Null(new SettingsFileManager().Get("missing.xml", FileMode.Open));
        }

        [Fact]
        public void XmlDataIsSavedAndLoadedInTheDataFolder()
        {
            TestHost.Start();
            PendingOrders orders = new PendingOrders();
            orders.orders.Add(new PendingOrderDetail { orderId = "GPA.1", characterName = "pilot" });
            // Save and load use the same folder and file name, so the orders round-trip through
            // XML.
            XMLMan.SaveFile("", "orders.xml", typeof(PendingOrders), orders);
            PendingOrders loaded = (PendingOrders)XMLMan.LoadFileIfExists("", "orders.xml", typeof(PendingOrders));
            Assert.Equal("pilot", loaded.orders.Single().characterName);
            // Serialize writes each field as an element named after that field.
            Assert.Contains("<orderId>GPA.1</orderId>", XMLMan.Serialize(orders));
            // A missing file, or a resource name with no match, gives null rather than an
            // exception.
            Assert.Null(XMLMan.LoadFileIfExists("", "none.xml", typeof(PendingOrders)));
            Assert.Null(XMLMan.LoadDataFromResourcesIfExists("orders", typeof(PendingOrders)));
        }
    }
}
