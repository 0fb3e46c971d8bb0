/*
 * End-to-end tests of the settings window, the scale dialogs, UI root scaling and the screen
 * report. Each test starts the example host through TestHost and drives it with text commands:
 * "click" and "type" take slash-joined object paths, "key" sends a key, and "frames" advances the
 * engine. Each test then checks three things: lines of the "screen" dump, the in-memory settings
 * objects reached through TibProxy, and the XML files written under
 * Application.persistentDataPath. Tests that use the settings window must log in first, so that
 * Escape opens the system menu in the main scene.
 */
using System.IO;
using System.Linq;
using MisaTix.Example;
using MisaTix.Library.Client.Settings;
using MisaTix.Unity;
using MisaTix.Unity.SettingsUI;
using MisaTix.Unity.UI;
using UnityEngine;
using Xunit;

namespace MisaTix.Tests
{
    /// <summary>The settings window and its pages, the scale dialogs, the UI roots' scaling and the screen report.</summary>
    public class SettingsJobTests
    {
        /// <summary>
        /// Object path of the settings window under DialogManager; tabs, buttons and pages are
        /// addressed below it.
        /// </summary>
        private const string Window = "DialogManager/SettingsWindow/";
        private const string Page = Window + "Pages/";

        /// <summary>Logged in, then Escape opens the system menu and its settings button the settings window.</summary>
        private static void OpenSettings()
        {
            // LoginToMain calls Start with no folder, so each test gets a new random data folder
            // and begins from default settings rather than files saved by an earlier test.
            TestHost.LoginToMain();
            // The five frames let the window build before anything is clicked or asserted.
            TestHost.Run("key Escape", "click DialogManager/SystemDialog/SettingsButton", "frames 5");
        }

        /// <summary>
        /// Reads a file the host has saved, from the data folder. File.ReadAllText throws if the
        /// save has not happened yet.
        /// </summary>
        private static string Saved(string file)
        {
            return File.ReadAllText(Path.Combine(Application.persistentDataPath, file));
        }

        [Fact]
        public void TabsSwitchPagesAndOpenTheirMenuAndClosingSaves()
        {
            OpenSettings();
            // The system page is shown on open, with combatFlash on by default.
            Assert.Contains(Page + "SystemPage/dataContext/combatFlash  [UISwitchControl]  [sprite=switch_on]", TestHost.Run("screen"));

            // Twenty frames give the tab switch time to swap pages and open the tab's section
            // menu.
            TestHost.Run("click " + Window + "Tabs/EventLogTab", "frames 20");
            string screen = TestHost.Run("screen");
            Assert.DoesNotContain(Page + "SystemPage", screen);
            Assert.Contains(Window + "Tabs/EventLogTab/Sections/Misc  [SettingsUIToggleMenuOption]  [text=\"Misc\"]", screen);
            // A local scale of one means the section menu has finished opening.
            Assert.Equal(Vector3.one, Host.Find(Window + "Tabs/EventLogTab/Sections").transform.localScale);

            // Clicking combatFlash turns it from on to off, so the save on close must record
            // false.
            TestHost.Run("click " + Window + "Tabs/SystemTab", "frames 20", "click " + Page + "SystemPage/dataContext/combatFlash",
                "click " + Window + "CloseButton");
            // Closing the window also hides the section menu of the tab opened earlier.
            Assert.False(Host.Find(Window + "Tabs/EventLogTab/Sections").activeSelf);
            Assert.DoesNotContain("SettingsWindow", TestHost.Run("screen"));
            Assert.Contains("<CombatFlash>false</CombatFlash>", Saved("system.xml"));
        }

        [Fact]
        public void ResetAllAsksFirstAndOnlyAcceptResetsTheAccountSettings()
        {
            OpenSettings();
            // rejectTrades is switched on first, so that a reset has a non-default value to
            // revert.
            TestHost.Run("click " + Page + "SystemPage/dataContext/rejectTrades", "frames 20", "click " + Window + "ResetButton");
            Assert.Contains("messageText  [text=\"Reset ALL settings back to default values?\"]", TestHost.Run("screen"));
            TestHost.Run("click DialogManager/AcceptDeclineDialog/declineButton");
            // Declining leaves the changed value in place.
            Assert.True(TibProxy.mySettings.Social.RejectTrades);

            TestHost.Run("click " + Window + "ResetButton", "click DialogManager/AcceptDeclineDialog/acceptButton");
            Assert.False(TibProxy.mySettings.Social.RejectTrades);
            // The window stays open after the reset is accepted.
            Assert.NotNull(Host.Find(Window + "CloseButton"));
        }

        [Fact]
        public void DevServerLoginLogsOutAndFlagsTheTestServer()
        {
            OpenSettings();
            TestHost.Run("click " + Window + "DevServerButton");
            // The dev server button asks for confirmation before doing anything.
            Assert.Contains("Your next login will join the test server.", TestHost.Run("screen"));
            TestHost.Run("click DialogManager/AcceptDeclineDialog/acceptButton", "frames 5");
            Assert.False(TibProxy.gameState.IsLoggedIn);
            // The flag is a private instance field, so it is read by reflection on
            // TibProxy.Instance. The cast assumes the field is a bool.
            Assert.True((bool)typeof(TibProxy).GetField("_useDevServer", System.Reflection.BindingFlags.Instance
                | System.Reflection.BindingFlags.NonPublic).GetValue(TibProxy.Instance));
        }

        [Fact]
        public void SystemSwitchesAndVolumeSlidersWriteTheSettings()
        {
            OpenSettings();
            string dc = Page + "SystemPage/dataContext/";
            // gridLines goes from on to off and rejectInvites from off to on. Clicking music
            // selects the slider, so the two LeftArrow presses move it, and they bring it to 0.75.
            TestHost.Run("click " + dc + "gridLines", "click " + dc + "rejectInvites", "click " + dc + "music", "key LeftArrow",
                "key LeftArrow", "frames 20");
            Assert.False(TibProxy.accountManager.systemSettings.Gridlines);
            Assert.True(TibProxy.mySettings.Social.RejectInvites);
            Assert.Equal(0.75f, TibProxy.accountManager.systemSettings.Music);
            string screen = TestHost.Run("screen");
            Assert.Contains(dc + "gridLines  [UISwitchControl]  [sprite=switch_off]", screen);
            Assert.Contains(dc + "music  [value=0.75]", screen);
        }

        [Fact]
        public void EventLogAndChatWindowFiltersEditTheirOwnFilterSets()
        {
            OpenSettings();
            // The Misc section button brings the misc filters into view. The debug switch is then
            // turned on and the enemy option of the arrivals filter turned off.
            TestHost.Run("click " + Window + "Tabs/EventLogTab", "frames 20", "click " + Window + "Tabs/EventLogTab/Sections/Misc",
                "click " + Page + "EventLogPage/filters/miscFilters/debugSwitch",
                "click " + Page + "EventLogPage/filters/miscFilters/arrivalsFilter/optionsRoot/enemy");
            Assert.True(TibProxy.mySettings.EventLog.Misc.Debug);
            Assert.False(TibProxy.mySettings.EventLog.Misc.Arrivals.Enemy);

            // Choosing the Corp chat window makes the chat filter switches show and edit the corp
            // window's own filter set.
            TestHost.Run("click " + Window + "Tabs/SocialTab", "frames 20", "click " + Page + "SocialPage/ChatWindows/Corp",
                "click " + Window + "Tabs/SocialTab/Sections/Chat");
            string chat = Page + "SocialPage/filters/chatFilters/";
            string screen = TestHost.Run("screen");
            Assert.Contains(chat + "corpSwitch  [UISwitchControl]  [sprite=switch_on]", screen);
            Assert.Contains(chat + "universeSwitch  [UISwitchControl]  [sprite=switch_off]", screen);
            TestHost.Run("click " + chat + "universeSwitch");
            // Only the corp window's set changes: the universe window's corp flag stays false.
            Assert.True(TibProxy.mySettings.Social.CorpChat.Chat.Universe);
            Assert.False(TibProxy.mySettings.Social.UniverseChat.Chat.Corp);
        }

        [Fact]
        public void ColumnsSwitchOnAndASelectedCellMovesUpAColumnsSortOrder()
        {
            OpenSettings();
            string page = Page + "EntityListsPage/";
            // Enabling column B and then clicking its header makes the sort list below show column
            // B.
            TestHost.Run("click " + Window + "Tabs/EntityListsTab", "frames 20", "click " + page + "globalListSettings/enableColumnB",
                "click " + page + "Columns/ColumnB", "frames 2");
            Assert.True(TibProxy.mySettings.EntityList.ColumnB.Enabled);

            string list = page + "filterSortController/listRoot/";
            // List items are named "[index] name", with the index being the sort order. Selecting
            // ShipEnemy at [02] and moving it up swaps it with ShipFriend at [01].
            UICamera.SimulateClick(Host.Find(list + "[02] ShipEnemy"));
            TestHost.Run("click " + page + "filterSortController/MoveUpButton", "frames 2");
            string screen = TestHost.Run("screen");
            Assert.Contains(list + "[01] ShipEnemy/label  [text=\"ShipEnemy\"]", screen);
            Assert.Contains(list + "[02] ShipFriend/label  [text=\"ShipFriend\"]", screen);
            SortedUnitFilter column = TibProxy.mySettings.EntityList.ColumnB;
            Assert.Equal(1, column.ShipEnemy.SortOrder);
            Assert.Equal(2, column.ShipFriend.SortOrder);
            // Column A keeps its own order, so its ShipFriend is still at 1.
            Assert.Equal(1, TibProxy.mySettings.EntityList.ColumnA.ShipFriend.SortOrder);

            // Moving the top item up leaves its sort order at 0.
            UICamera.SimulateClick(Host.Find(list + "[00] ShipSelf"));
            TestHost.Run("click " + page + "filterSortController/MoveUpButton");
            Assert.Equal(0, column.ShipSelf.SortOrder);
        }

        [Fact]
        public void FriendsAreTypedInKeptAcrossPagesAndDeletedFromTheirFocusedCell()
        {
            OpenSettings();
            string list = Page + "FriendsPage/list/itemsRoot/";
            // AddButton creates an empty friend cell, and typing into its input stores the name.
            // The cell is then named after it, as the later "Vega" paths show.
            TestHost.Run("click " + Window + "Tabs/FriendsTab", "frames 20", "click " + Page + "FriendsPage/AddButton",
                "type " + list + "/contentView/stringInput Vega");
            Assert.Equal("Vega", TibProxy.mySettings.Social.FriendList.Single().Value);
            // The name goes to the friend list only, never the ignore list.
            Assert.Empty(TibProxy.mySettings.Social.IgnoreList);

            // Switching to the ignore tab and back rebuilds the friends page from the settings, so
            // the friend must survive the round trip.
            TestHost.Run("click " + Window + "Tabs/IgnoreTab", "frames 20", "click " + Window + "Tabs/FriendsTab", "frames 20");
            Assert.Contains(list + "Vega/contentView/stringInput  [value=\"Vega\"]", TestHost.Run("screen"));
            // The delete button exists only on the focused cell, so none is shown until Vega is
            // clicked.
            Assert.DoesNotContain("DeleteButton", TestHost.Run("screen"));
            TestHost.Run("click " + list + "Vega");
            Assert.Contains(list + "Vega/contentView/DeleteButton  [button]", TestHost.Run("screen"));
            TestHost.Run("click " + list + "Vega/contentView/DeleteButton", "frames 2");
            Assert.Empty(TibProxy.mySettings.Social.FriendList);
            Assert.DoesNotContain(list + "Vega", TestHost.Run("screen"));
        }

        [Fact]
        public void ScaleDialogAppliesScaleAndFontSizesLiveAndSavesOnClose()
        {
            OpenSettings();
            string dialog = "DialogManager/UnifiedScaleDialog/";
            // Two RightArrow steps take the UI scale to 1.25x, and one LeftArrow step takes the
            // chat font size to 17.
            TestHost.Run("click " + Window + "ScaleButton", "click " + dialog + "uiScaleSlider", "key RightArrow", "key RightArrow",
                "click " + dialog + "chatFontSizeSlider", "key LeftArrow", "frames 2");
            string screen = TestHost.Run("screen");
            Assert.Contains(dialog + "uiScaleThumbLabel  [text=\"1.25x\"]", screen);
            Assert.Contains(dialog + "chatFontSizeThumbLabel  [text=\"17\"]", screen);
            // The scale reaches the HUD and the dialogs.
            Assert.Equal(new Vector3(1.25f, 1.25f, 1.25f), Host.Find("UIRoot/InfoBar").transform.localScale);
            // Dialogs under DialogManager are scaled as well as the HUD under UIRoot.
            Assert.Equal(new Vector3(1.25f, 1.25f, 1.25f), Host.Find("DialogManager/ChatDialog").transform.localScale);
            Assert.Equal(17, DialogManager.GetDialog<ChatDialog>().view.paragraphFontSize);

            TestHost.Run("click " + dialog + "CloseButton");
            // The UI scale goes to system.xml. The chat font size goes to account_pilot.xml, which
            // matches the default login name.
            Assert.Contains("<UiScale>1.25</UiScale>", Saved("system.xml"));
            Assert.Contains("<chatFontSize>17</chatFontSize>", Saved("account_pilot.xml"));
        }

        [Fact]
        public void ScreenScaleControlRescalesOnlyTheScalerItWasOpenedForAndSavesOnClose()
        {
            TestHost.LoginToMain();
            // Opens the screen scale control for the scaler with alias EntityList; one RightArrow
            // step gives 1.1875.
            AdjustableScale.OpenScaler("EntityList");
            string dialog = "DialogManager/UIScreenScaleControl/";
            TestHost.Run("click " + dialog + "uiMultiplierSlider", "key RightArrow", "click " + dialog + "CloseButton");
            Assert.Equal(1.1875f, TibProxy.mySettings.EntityList.Scale);
            Assert.Contains("<Scale>1.1875</Scale>", Saved("account_pilot.xml"));

            // A scaler with an empty alias is not listed, but still takes its initial scale.
            EntityListScaler unlisted = new GameObject("unlisted").AddComponent<EntityListScaler>();
            // The empty alias is set on the component added above. After two frames it must have
            // taken the EntityList scale.
            unlisted.alias = "";
            TestHost.Run("frames 2");
            Assert.Equal(Vector3.one * 1.1875f, unlisted.transform.localScale);

            // Reopening the control for UserInterface retargets the same dialog. One step there
            // gives 1.125, shown with two decimals as "1.12x", while the EntityList scale stays
            // 1.1875.
            AdjustableScale.OpenScaler("UserInterface");
            TestHost.Run("click " + dialog + "uiMultiplierSlider", "key RightArrow", "frames 2");
            string screen = TestHost.Run("screen");
            Assert.Contains(dialog + "uiMultiplierSliderThumbLabel  [text=\"1.12x\"]", screen);
            Assert.Equal(1.125f, TibProxy.accountManager.systemSettings.UiScale);
            Assert.Equal(1.1875f, TibProxy.mySettings.EntityList.Scale);

            // The slider's ends are the scaler's own min and max.
            UISlider slider = Host.Find(dialog + "uiMultiplierSlider").GetComponent<UISlider>();
            AdjustableScale scaler = AdjustableScale.GetScaler("UserInterface");
            // Setting the slider value directly maps 0 to the scaler's min and 1 to its max.
            slider.value = 0;
            Assert.Equal(scaler.min, TibProxy.accountManager.systemSettings.UiScale);
            slider.value = 1;
            Assert.Equal(scaler.max, TibProxy.accountManager.systemSettings.UiScale);
        }

        [Fact]
        public void EachLoadedScenesManagedRootTakesTheManagersScaling()
        {
            TestHost.Start();
            // The manager is set before the login scene loads, so the scene's UIRoot must pick up
            // these values rather than its own.
            UIScaleManager.Instance.scalingStyle = UIRoot.Scaling.Constrained;
            UIScaleManager.Instance.manualHeight = 900;
            // The message-of-the-day window appears once the login scene's UIRoot is up.
            TestHost.Until(() => Host.Find("UIRoot/MotdWindow") != null);
            EngineHost.Frames(5);
            UIRoot root = Host.Find("UIRoot").GetComponent<UIRoot>();
            Assert.Equal(UIRoot.Scaling.Constrained, root.scalingStyle);
            Assert.Equal(900, root.activeHeight);
        }

        [Fact]
        public void ScreenReportShowsTheRootsScalingAndTheDebugButtonRescalesIt()
        {
            TestHost.StartToLogin();
            DialogManager.ShowDialog<ScreenInfoDialog>(false);
            TestHost.Run("frames 2");
            string screen = TestHost.Run("screen");
            Assert.Contains("DialogManager/ScreenInfoDialog/label  [text=\"Camera Aspect Ratio:", screen);
            // The report uses the engine's own Screen.height.
            Assert.Contains("Reported Height: " + Screen.height + " |", screen);
            // By default the root is Flexible with a manual height of 720.
            Assert.Contains("UIRoot Scaling Style: Flexible | UIRoot Manual Height: 720 |", screen);

            // The debug button switches the real root to Constrained. The report then lists the
            // maximum and minimum heights in place of the manual height.
            TestHost.Run("click DialogManager/ScreenInfoDialog/debugWindow/ScaleStyleButton", "frames 2");
            Assert.Contains("UIRoot Scaling Style: Constrained | UIRoot Maximum Height: 1536 | UIRoot Minimum Height: 320 |",
                TestHost.Run("screen"));
            Assert.Equal(UIRoot.Scaling.Constrained, Host.Find("UIRoot").GetComponent<UIRoot>().scalingStyle);
        }
    }
}
