/*
 * Builds the game's UI components in a bare scene through the Prefab helper and drives them with
 * TestHost's text commands and engine frames. The tests cover pooled and bound lists, switches and
 * buttons, colour, depth and size groups, tooltips, small animation behaviours, camera helpers,
 * and the debug testers. Each Prefab call takes a setup callback where the test wires the
 * component's fields. The tests that use the proxy, event-log and entity-list testers log in
 * first, because those testers act on the logged-in game state. Results are read from component
 * fields, the screen dump or captured log lines.
 */
using System.Collections.Generic;
using System.Linq;
using MisaTix.Example;
using MisaTix.Library.Client;
using MisaTix.Library.Client.Settings;
using MisaTix.Library.Entities;
using MisaTix.Unity;
using MisaTix.Unity.Map;
using MisaTix.Unity.UI;
using PathologicalGames;
using UnityEngine;
using Xunit;

namespace MisaTix.Tests
{
    /// <summary>The widget toolkit, built from the game's components in a test scene, and the debug tools.</summary>
    public class ToolkitJobTests
    {
        /// <summary>
        /// Makes a cell template 200 wide and 30 high. The 30 units set the row pitch that the
        /// pooled list test's positions depend on.
        /// </summary>
        private static Transform DirectoryCell(string name)
        {
            return Prefab.Asset<PlayerDirectoryEntryCell>(name, c =>
            {
                UIWidget widget = c.GetComponent<UIWidget>();
                widget.width = 200;
                widget.height = 30;
            }).transform;
        }

        [Fact]
        public void APooledListBindsCellsOnlyForRowsInTheClipRegion()
        {
            TestHost.Start();
            Transform entry = DirectoryCell("Entry");
            Transform heading = DirectoryCell("Heading");
            PlayerDirectoryScrollView view = Prefab.Live<PlayerDirectoryScrollView>("Directory", null, v =>
            {
                // The view takes its cells from a spawn pool on its own object and lays them out
                // vertically from the top.
                v.cellPool = v.gameObject.AddComponent<SpawnPool>();
                v.movement = UIScrollView.Movement.Vertical;
                v.contentPivot = UIWidget.Pivot.Top;
            });
            view.panel.clipping = UIDrawCall.Clipping.SoftClip;
            // NGUI's clip region is given as centre then size, so this window spans y 0 to -300
            // under the panel origin, which is room for ten 30-unit rows.
            view.panel.baseClipRegion = new Vector4(0, -150, 200, 300);

            // The same heading template serves both heading kinds.
            OnlinePlayersDirectoryIndex index = new OnlinePlayersDirectoryIndex(heading, heading);
            index.Clear();
            for (int i = 0; i < 40; i++)
            {
                // Ids from 500 upward become forty players named P00 to P39, whose names all start
                // with the same letter.
                ClientPlayer player = TibProxy.gameState.Players.Get(500 + i);
                player.SetName("P" + i.ToString("00"));
                index.Add(new PlayerDirectoryCellInfo(entry, player));
            }
            view.data = index;
            EngineHost.Frames(2);

            // Two list headings, one letter heading, forty players: 30 high each, stacked from the top.
            List<PlayerDirectoryCellInfo> rows = index.values.ToList();
            Assert.Equal(43, rows.Count);
            // Each row's y is its centre: the first row sits at -15 and each next one 30 lower, so
            // the last row, index 42, is at -15 - 1260 = -1275.
            Assert.Equal(-15f - 30f * 42, rows[42].localPosition.y);
            int bound = rows.Count(r => r.isBound);
            // Ten rows fill the 300-unit window, and rows cut off at the edges can add one or two
            // more. Each bound row must have exactly one live cell.
            Assert.InRange(bound, 10, 12);
            Assert.Equal(bound, view.GetComponentsInChildren<PlayerDirectoryEntryCell>().Length);
            Assert.True(rows[0].isBound && !rows[42].isBound);

            // A vertical drag amount of 1 scrolls to the bottom, so binding moves from the first
            // rows to the last, where P39 is shown.
            view.SetDragAmount(0f, 1f, false);
            EngineHost.Frames(2);
            Assert.True(!rows[0].isBound && rows[42].isBound);
            Assert.Contains(view.GetComponentsInChildren<PlayerDirectoryEntryCell>(), c => c.label.text.Contains("P39"));
            index.Dispose();
        }

        [Fact]
        public void ABoundListKeepsOneCellPerItemAndWritesEditsBack()
        {
            TestHost.Start();
            StringFilterListController list = Prefab.Live<StringFilterListController>("Friends", null, c =>
                c.itemPrefab = Prefab.Asset<StringFilterListCellView>("Friend", v => v.gameObject.AddComponent<BoxCollider>()).gameObject);
            List<StringFilter> friends = new List<StringFilter> { new StringFilter { Value = "alice" }, new StringFilter { Value = "bob" } };
            list.Show(friends);
            // Show makes one cell per list item.
            Assert.Equal(2, list.itemsRoot.transform.childCount);

            // Typing into bob's input writes straight back to the StringFilter object in the
            // caller's list.
            TestHost.Run("type Friends/itemsRoot/bob/stringInput bobby");
            Assert.Equal("bobby", friends[1].Value);

            // Adding a cell also adds an item to the bound list and gives the new cell focus.
            // Clicking another cell then takes that focus away.
            list.CreateNewCell();
            StringFilterListCellView added = list.itemsRoot.GetComponentsInChildren<StringFilterListCellView>().Last();
            Assert.Equal(3, friends.Count);
            Assert.True(added.hasFocus);
            TestHost.Run("click Friends/itemsRoot/alice");
            Assert.False(added.hasFocus);

            // The delete takes effect after a frame: alice leaves the list, and the cell count
            // drops to match.
            Host.Find("Friends/itemsRoot/alice").GetComponent<StringFilterListCellView>().Delete();
            EngineHost.Frames(1);
            Assert.Equal(new[] { "bobby", "" }, friends.Select(f => f.Value));
            Assert.Equal(2, list.itemsRoot.GetComponentsInChildren<StringFilterListCellView>().Length);
        }

        [Fact]
        public void SwitchesSlideButtonsSelectAndHoldsBecomeLongPresses()
        {
            TestHost.Start();
            int changes = 0, clicks = 0, longPresses = 0, selects = 0;
            // The switch is wired to a background, a knob and two labels. Once it is on, the test
            // expects the knob at x 20, the on sprite, and only the on label enabled.
            UISwitchControl toggle = Prefab.Live<UISwitchControl>("Switch", null, w =>
            {
                w.GetComponent<UIWidget>().height = 40;
                w.switchBackgroundTarget = Prefab.Child<UISprite>(w, "background");
                w.switchBackgroundTarget.width = 100;
                w.switchTarget = Prefab.Child<UISprite>(w, "knob");
                w.onLabel = Prefab.Child<UILabel>(w, "on");
                w.offLabel = Prefab.Child<UILabel>(w, "off");
                w.switchPadding = 4;
                w.onBackgroundSprite = "switch_on";
                w.offBackgroundSprite = "switch_off";
                w.transitionTime = 0.5f;
            });
            EventDelegate.Add(toggle.onChange, () => changes++);
            UILongPressEventTrigger press = Prefab.Live<UILongPressEventTrigger>("Press");
            EventDelegate.Add(press.onClick, () => clicks++);
            EventDelegate.Add(press.onLongPress, () => longPresses++);
            UISelectableButton sort = Prefab.Live<UISelectableButton>("Sort", null, b =>
            {
                b.target = Prefab.Child<UISprite>(b, "background");
                b.normalSprite = "sort";
                b.hoverSprite = "sort_hover";
                b.selectedSprite = "sort_selected";
                b.fontColorSelected = Color.green;
            });
            EventDelegate.Add(sort.onSelected, () => selects++);

            // The 20 frames let the switch finish its transition. The 1.5-second hold must raise
            // only a long press and the plain click only a click, so each counter ends at exactly
            // one.
            TestHost.Run("click Switch", "frames 20", "click Press", "hold Press 1.5", "click Sort");
            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { changes, clicks, longPresses, selects });
            Assert.True(toggle.value);
            Assert.Equal(new Vector3(20, 0, 0), toggle.switchTarget.transform.localPosition);
            Assert.Equal("switch_on", toggle.switchBackgroundTarget.spriteName);
            Assert.True(toggle.onLabel.enabled && !toggle.offLabel.enabled);
            // Selecting the button switches both its sprite and its label colour to the selected
            // values.
            Assert.Equal("sort_selected", sort.target.spriteName);
            Assert.Equal(Color.green, sort.buttonLabel.color);
        }

        [Fact]
        public void GroupsShareColourDepthAndSize()
        {
            TestHost.Start();
            UISpriteColorGroup[] members = new UISpriteColorGroup[3];
            UISpriteColorGroupController colors = Prefab.Live<UISpriteColorGroupController>("RepairButton", null, c =>
            {
                for (int i = 0; i < 3; i++)
                {
                    members[i] = Prefab.Child<UISpriteColorGroup>(c, "sprite" + i);
                    // Sprites 0 and 1 form group 1, and sprite 2 forms group 2.
                    members[i].groupId = i < 2 ? 1 : 2;
                }
            });
            UISpriteColorGroupControllerEventListener listener = colors.gameObject.AddComponent<UISpriteColorGroupControllerEventListener>();
            // The listener tints only group 1, so the third sprite stays white after the press.
            listener.groupId = 1;
            listener.pressed = Color.red;
            listener.SetPressed(true, true);
            TestHost.Run("click RepairButton", "frames 10");
            Assert.Equal(new[] { Color.red, Color.red, Color.white }, members.Select(m => m.color));

            UIWidgetDepthGroup depth = null;
            UIWidgetSizeGroup size = null;
            Prefab.Live<UIWidgetDepthGroupController>("Card", null, c =>
            {
                c.baseDepth = 20;
                depth = Prefab.Child<UIWidgetDepthGroup>(c, "border");
                depth.offsetFromBase = 2;
            });
            UIWidgetSizeGroupController sizes = Prefab.Live<UIWidgetSizeGroupController>("Bar", null, c =>
            {
                UIWidget bar = c.gameObject.AddComponent<UIWidget>();
                bar.width = 200;
                bar.height = 50;
                size = Prefab.Child<UIWidgetSizeGroup>(c, "fill");
                size.match = UIWidgetSizeGroup.SizeMatchOptions.WidthAndHeight;
                size.widthOffset = -10;
                size.heightOffset = 4;
            });
            sizes.UpdateGroupNow();
            // Depth is the base plus the offset: 20 + 2 = 22.
            Assert.Equal(22, depth.GetComponent<UIWidget>().depth);
            // Size is the controller widget's size plus the offsets: 200 - 10 = 190 wide and 50 +
            // 4 = 54 high.
            Assert.Equal(new[] { 190, 54 }, new[] { size.width, size.height });
        }

        [Fact]
        public void TooltipsShowOnARestingPointerAndCalloutsGrowThenHide()
        {
            TestHost.StartToLogin();
            // A UI camera is added so that pointer events and tooltip requests reach the widgets.
            GameObject camera = new GameObject("UICamera");
            camera.AddComponent<Camera>();
            camera.AddComponent<UICamera>();
            SBUIToolTip tip = null;
            Prefab.Live<SBUITooltipListener>("Help", null, l =>
            {
                l.showOn = SBUITooltipListener.ShowEvent.OnTooltip;
                l.toolTip = tip = Prefab.Child<SBUIToolTip>(l, "tip");
                tip.text = "Repairs cost metal";
            });
            // A second object gives the later click somewhere else to land, and that click hides
            // the tooltip.
            new GameObject("Elsewhere");
            EngineHost.Frames(120);
            // With no pointer event, 120 frames leave the tooltip fully transparent.
            Assert.Equal(0f, tip.GetComponent<UIWidget>().alpha);

            // Clicking Help rests the pointer on it. After 50 frames the tooltip is fully shown at
            // full scale, with its text copied to the label.
            TestHost.Run("click Help", "frames 50");
            Assert.Equal(1f, tip.GetComponent<UIWidget>().alpha);
            Assert.Equal(Vector3.one, tip.transform.localScale);
            Assert.Equal("Repairs cost metal", tip.label.text);
            TestHost.Run("click Elsewhere", "frames 30");
            Assert.Equal(0f, tip.GetComponent<UIWidget>().alpha);

            SBUICalloutTooltip callout = Prefab.Live<SBUICalloutTooltip>("Callout", null, c =>
            {
                c.pointer = Prefab.Child<UIWidget>(c, "pointer");
                c.pointer.width = 80;
                c.tooltipEndScale = Vector3.one;
                c.pointerTransitionDuration = 0.25f;
                c.tooltipTransitionDuration = 0.25f;
                c.showDuration = 2f;
            });
            // Show runs in stages: the pointer first grows to its width of 80, then the tooltip
            // root scales up, and after the show duration the object turns itself off. The frame
            // counts below are spaced to catch each stage.
            callout.Show(0f, true);
            EngineHost.Frames(8);
            Assert.Equal(80, callout.pointer.width);
            Assert.NotEqual(Vector3.one, callout.tooltipRoot.transform.localScale);
            EngineHost.Frames(10);
            Assert.Equal(Vector3.one, callout.tooltipRoot.transform.localScale);
            EngineHost.Frames(60);
            Assert.False(callout.gameObject.activeSelf);
        }

        [Fact]
        public void SmallBehavioursAnimateTickAndShowAfterADelay()
        {
            TestHost.Start();
            UILabel clock = Prefab.Live<SBUIClock>("Clock").GetComponent<UILabel>();
            Rotate spin = Prefab.Live<Rotate>("Spin");
            SBUISimpleSpriteAnimation flash = Prefab.Live<SBUISimpleSpriteAnimation>("Flash", null, a =>
            {
                a.spriteFrames = new[] { "hit0", "hit1", "hit2" };
                a.framesPerSecond = 10;
                a.playOnStart = true;
            });
            // The note gets a child icon that stays hidden while the label is empty and appears
            // once text is set.
            UILabel note = Prefab.Live<UILabelDisableChildrenWhenEmpty>("Note", null, n => new GameObject("icon").transform.parent = n.transform).GetComponent<UILabel>();
            GameObject target = new GameObject("Target");
            ActivateAfterDelay delay = Prefab.Live<ActivateAfterDelay>("Delay", null, d =>
            {
                d.targets = new[] { target };
                // The target is still off after 5 frames and on after 30, and the delay component
                // then disables itself.
                d.delayFrames = 10;
            });
            EngineHost.Frames(5);
            // The clock label holds a time with two digits each for hours, minutes and seconds.
            Assert.Matches(@"^\d\d:\d\d:\d\d$", clock.text);
            // After 5 frames the flash shows its second sprite. After 30 it rests on the last
            // sprite and has stopped, so it plays only once.
            Assert.Equal("hit1", flash.GetComponent<UISprite>().spriteName);
            Assert.False(note.transform.GetChild(0).gameObject.activeSelf);
            Assert.False(target.activeSelf);
            note.text = "2 new";
            EngineHost.Frames(25);
            Assert.Equal(100f, spin.transform.eulerAngles.y, 0);
            Assert.Equal("hit2", flash.GetComponent<UISprite>().spriteName);
            Assert.False(flash.isPlaying);
            Assert.True(note.transform.GetChild(0).gameObject.activeSelf);
            Assert.True(target.activeSelf);
            Assert.False(delay.enabled);

            // Disconnecting turns the delayed target off again.
            TibProxy.Instance.Disconnect("test", true);
            Assert.False(target.activeSelf);
        }

        [Fact]
        public void CamerasAndTouchesFindTheirUiCameras()
        {
            TestHost.Start();
            GameObject first = new GameObject("UICamera");
            first.AddComponent<Camera>();
            // Both cameras carry the check. The first survives and the second is destroyed, which
            // Unity's == null then reports.
            first.AddComponent<DisableIfUICameraExists>();
            GameObject second = new GameObject("UICamera2");
            second.AddComponent<Camera>();
            second.AddComponent<DisableIfUICameraExists>();
            // ClearEventMask leaves the map camera with an empty event mask.
            Camera map = Prefab.Live<ClearEventMask>("MapCamera").GetComponent<Camera>();
            // Layer 5 is given as the NGUI layer, and the touch component must take both that
            // layer and the surviving UI camera.
            EasyTouch touch = Prefab.Live<AddEasyTouchNGUICameras>("EasyTouch", null, e => e.forLayers = new LayerMask[] { 1 << 5 }).GetComponent<EasyTouch>();
            EngineHost.Frames(1);
            Assert.True(first != null);
            Assert.True(second == null);
            Assert.Equal(0, map.eventMask);
            Assert.Equal(first.GetComponent<Camera>(), touch.nGUICameras.Single());
            Assert.Equal(1 << 5, touch.nGUILayers.value);

            // A widget of 200 x 100 at the centre of a 1280 x 720 screen drawn one unit to the pixel.
            Camera source = new GameObject("Source").AddComponent<Camera>();
            source.orthographic = true;
            // An orthographic size of 360 makes the 720-pixel screen 720 units tall, one unit to
            // the pixel.
            source.orthographicSize = 360;
            source.transform.position = new Vector3(0, 0, -10);
            UIWidget frame = new GameObject("Frame").AddComponent<UIWidget>();
            frame.width = 200;
            frame.height = 100;
            WidgetConstrainedViewport viewport = new GameObject("Viewport").AddComponent<WidgetConstrainedViewport>();
            viewport.sourceCamera = source;
            viewport.container = frame;
            viewport.fullSize = 2f;
            EngineHost.Frames(1);
            Camera constrained = viewport.GetComponent<Camera>();
            Rect r = constrained.rect;
            // A 200 by 100 widget at the centre starts at x (1280 - 200) / 2 = 540 and y (720 -
            // 100) / 2 = 310. The camera rect is those figures divided by the screen size.
            Assert.Equal(new[] { 540 / 1280f, 310 / 720f, 200 / 1280f, 100 / 720f }, new[] { r.x, r.y, r.width, r.height },
                (a, b) => Mathf.Abs(a - b) < 1e-4f);
            // The constrained camera's size is expected to equal fullSize times the height of the
            // viewport's rect.
            Assert.Equal(2f * viewport.rect.height, constrained.orthographicSize, 4);
        }

        [Fact]
        public void TheProxyTesterLogsInClosingDialogsThenLogsOff()
        {
            TestHost.StartToLogin();
            // A dialog is opened so the test can check that logging in through the tester closes
            // it.
            DialogManager.ShowDialog<PopupMessageDialog>("Welcome back", false);
            EngineHost.Frames(2);
            Assert.Contains("Welcome back", TestHost.Run("screen"));
            TibProxyTester tester = Prefab.Live<TibProxyTester>("Tester", null, t =>
            {
                t.server = TibProxyTester.Server.Blue;
                t.userPassword = "secret";
            });
            // Setting execute runs the tester's command. With the command left unset, it logs in
            // to the Blue server as test_user.
            tester.execute = true;
            TestHost.Until(() => TibProxy.gameState.IsLoggedIn);
            EngineHost.Frames(2);
            Assert.Equal("test_user", TibProxy.gameState.MyPlayer.Name);
            Assert.DoesNotContain("Welcome back", TestHost.Run("screen"));

            // The Disconnect command logs off within one frame.
            tester.command = TibProxyTester.TestCommand.Disconnect;
            tester.execute = true;
            EngineHost.Frames(1);
            Assert.False(TibProxy.gameState.IsLoggedIn);

            // Logged off, the login window's login reaches the main scene with chat working.
            TestHost.Run("click UIRoot/MotdWindow/loginButton", "click UIRoot/LoginWindow/server1",
                "type UIRoot/LoginWindow/accountNameInput test_user", "type UIRoot/LoginWindow/accountPasswordInput secret",
                "click UIRoot/LoginWindow/LoginButton");
            TestHost.Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == Scenes.Main);
            // Return opens chat, the Sector channel is picked, and the typed line is sent with a
            // second Return.
            TestHost.Run("frames 5", "key Return", "frames 2", "click DialogManager/ChatDialog/channels/Sector", "frames 2",
                "type DialogManager/ChatDialog/chatInput hello again", "key Return");
            // The test waits until the sent line appears on screen, prefixed with the player's
            // name.
            TestHost.Until(() => TestHost.Run("screen").Contains("paragraph  [text=\"test_user: hello again"));
        }

        [Fact]
        public void TheEventLogTesterAddsItsLineToTheEventLog()
        {
            TestHost.LoginToMain();
            EventLogScrollViewTester tester = new GameObject("EventLogTester").AddComponent<EventLogScrollViewTester>();
            // The tester writes into the main scene's event log view.
            tester.scrollView = Host.Find("UIRoot/EventLog/eventLogView").GetComponent<EventLogScrollView>();
            tester.sender = "Vega";
            tester.chatLine1 = "tester line";
            tester.OnAddChatEvent();
            // The expected entry puts the sender first, then 0:, then the chat line.
            TestHost.Until(() => TestHost.Run("screen").Contains("/entry  [text=\"Vega: 0: tester line"));
        }

        [Fact]
        public void TheEntityListTesterFillsTheColumnsWithMockEntities()
        {
            TestHost.LoginToMain();
            PooledEntityListManager list = Host.Find("UIRoot/EntityList").GetComponent<PooledEntityListManager>();
            int before = TibProxy.gameState.Local.ColumnA.Count();
            GameObject debug = new GameObject("Debug");
            // A mock proxy is added on the same object as the tester.
            debug.AddComponent<MockTibProxy>();
            PooledEntityListTester tester = debug.AddComponent<PooledEntityListTester>();
            tester.listManager = list;
            tester.AddLocalAsteroid();
            tester.AddLocalPlayerShip();
            // An asteroid, a player ship and fifty NPCs add at least 52 entries across the four
            // columns.
            tester.AddLocalNpc50();
            EngineHost.Frames(5);
            // The tester's count for column A must match the game state's.
            Assert.Equal(TibProxy.gameState.Local.ColumnA.Count(), tester.countA);
            Assert.True(tester.countA + tester.countB + tester.countC + tester.countD >= before + 52);
            LocalEntities local = TibProxy.gameState.Local;
            // Exactly one mock ship is expected. It must be at the local player's location, and
            // its title must be shown on screen.
            Ship ship = local.ColumnA.Concat(local.ColumnB).Concat(local.ColumnC).Concat(local.ColumnD).OfType<MockShip>().Distinct().Single();
            Assert.Same(TibProxy.gameState.MyLoc, ship.Player.Location);
            Assert.Contains("text=\"" + ship.Title, TestHost.Run("screen"));
        }

        [Fact]
        public void TheWebFileTesterLogsAFetchedFile()
        {
            TestHost.Start();
            List<string> lines = new List<string>();
            System.Action<string> log = EngineHost.log;
            EngineHost.log = lines.Add;
            try
            {
                GameObject tester = new GameObject("WebFileTester");
                tester.AddComponent<WebFileTester>().fileAlias = "serverinfo";
                tester.SendMessage("LoadFile");
                // The test waits for the tester's load line. The next captured line holds the
                // fetched text.
                TestHost.Until(() => lines.Any(l => l.StartsWith("File Loaded at frame")));
            }
            finally
            {
                EngineHost.log = log;
            }
            // After the tester has run, the client log level is expected to be DEBUG.
            Assert.Equal(ClientLogLevel.DEBUG, ClientLog.Instance.clientLogLevel);
            string text = WebFileManager.Instance.LoadFile("serverinfo").fileText;
            Assert.Equal(text, lines[lines.FindIndex(l => l.StartsWith("File Loaded at frame")) + 1]);
        }

        [Fact]
        public void ProbesMirrorTheSwitchAddTextAndEchoTheLifecycle()
        {
            TestHost.Start();
            UISwitchControl control = Prefab.Live<UISwitchControl>("Switch");
            // The probe mirrors the switch both ways: turning the switch on sets the probe, and
            // clearing the probe clears the switch after a frame.
            UISwitchControlTest probe = Prefab.Live<UISwitchControlTest>("SwitchProbe", null, p => p.testObject = control);
            UITextListTest textProbe = Prefab.Live<UITextListTest>("TextProbe", null, p => p.text = "hello");
            TestScriptExecutionOrder order = Prefab.Live<TestScriptExecutionOrder>("Order");
            EngineHost.Frames(1);
            List<string> lines = new List<string>();
            System.Action<string> log = EngineHost.log;
            EngineHost.log = lines.Add;
            try
            {
                control.SetOn();
                textProbe.execute = true;
                // The echo component logs each lifecycle call. Its Start runs only on the next
                // frame, so one frame is run before the object is disabled.
                order.AddEchoComponent();
                EngineHost.Frames(1);
                order.DisableGameObject();
            }
            finally
            {
                EngineHost.log = log;
            }
            Assert.True(probe.value);
            probe.value = false;
            EngineHost.Frames(1);
            Assert.False(control.value);
            Assert.Equal("hello", textProbe.list.GetComponent<UILabel>().text);
            // Splitting each line on '.' and '(' leaves the method name as the second part.
            Assert.Equal(new[] { "Awake", "OnEnable", "Start", "OnDisable" },
                lines.Where(l => l.StartsWith("empty child: TestComponentEvents.")).Select(l => l.Split('.', '(')[1]));
        }

        [Fact]
        public void EditorHelpersMeasureAPanelAndBreakThePrefabLink()
        {
            TestHost.Start();
            AdjustPanelSize adjust = Prefab.Live<AdjustPanelSize>("Panel");
            adjust.container.width = 300;
            adjust.container.height = 200;
            adjust.topPadding = 10;
            adjust.grid.arrangement = UIGrid.Arrangement.Vertical;
            adjust.grid.cellHeight = 40;
            for (int i = 0; i < 3; i++)
            {
                Prefab.Child<UIWidget>(adjust.grid, "cell" + i).height = 40;
            }
            adjust.gameObject.AddComponent<BreakPreafabConnection>();
            adjust.execute = true;
            EngineHost.Frames(1);
            // Three cells 40 high stack to 120, and calch adds the top padding: 120 + 10 = 130.
            // The encapsulated bounds span the 200-high container.
            Assert.Equal(120f, adjust.gridBounds.size.y);
            Assert.Equal(130f, adjust.calch);
            Assert.Equal(200f, adjust.encapsulatedBounds.size.y);
            // After the executed frame the break-prefab component is gone from the object.
            Assert.Null(adjust.GetComponent<BreakPreafabConnection>());
        }
    }
}
