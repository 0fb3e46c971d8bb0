/*
 * Tests that log in to the main scene and drive its HUD, event log, buy buttons, entity columns,
 * grid lines and sector map, then read the results from the screen dump or from
 * TibProxy.gameState. Each line of the dump is a path, two spaces, then bracketed attributes, and
 * the Line and Card helpers depend on that layout. Input goes in through EngineHost axes and
 * touches, UICamera presses and notifications, or TestHost commands. Frames are run between steps
 * so that per-frame code sees each change. The asserted numbers follow from the starting state of
 * the test login: 50,000 credits, 500 black dollars, 100 metals, hull 1,500 of 2,000 and the home
 * sector at (10,10).
 */
using System;
using System.Linq;
using MisaTix.Example;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;
using MisaTix.Library.Entities;
using MisaTix.Unity;
using MisaTix.Unity.Map;
using MisaTix.Unity.UI;
using UnityEngine;
using Xunit;

namespace MisaTix.Tests
{
    /// <summary>The main scene's HUD, entity list and map, from login on.</summary>
    public class MainSceneJobTests
    {
        /// <summary>
        /// Path prefix of entity column A. Column B uses listB instead.
        /// </summary>
        private const string List = "UIRoot/EntityList/listA/";

        private static string Screen()
        {
            return TestHost.Run("screen");
        }

        /// <summary>The screen line of a path (exact), or null.</summary>
        private static string Line(string screen, string path)
        {
            // Adding the two spaces makes the match exact, so "listB" does not match
            // "listB/ShipCard001  [...]". The result is null when no line has that path.
            return screen.Split('\n').FirstOrDefault(l => l.StartsWith(path + "  "));
        }

        /// <summary>The path of the card in column A whose title is that text.</summary>
        private static string Card(string title)
        {
            // First throws if no card in column A has that title, so the test fails at that point.
            string line = Screen().Split('\n').First(l => l.StartsWith(List) && l.Contains("/titleLabel  [text=\"" + title + "\"]"));
            // For example, "UIRoot/EntityList/listA/ShipCard001/titleLabel  [text=\"pilot\"]"
            // gives "UIRoot/EntityList/listA/ShipCard001".
            return line.Substring(0, line.IndexOf("/titleLabel"));
        }

        private static Sector MyLoc
        {
            get { return TibProxy.gameState.MyLoc; }
        }

        private static Camera MapCamera
        {
            get { return SectorMap.Instance.controller.mapCamera; }
        }

        /// <summary>
        /// The axis is held for two frames and then zeroed for two more, so the game sees one press
        /// followed by a release.
        /// </summary>
        private static void Axis(string axis, float value)
        {
            EngineHost.SetAxis(axis, value);
            EngineHost.Frames(2);
            EngineHost.SetAxis(axis, 0f);
            EngineHost.Frames(2);
        }

        private static Touch Finger(int id, Vector2 position, TouchPhase phase)
        {
            // Only the finger id, the position and the phase are set, and the rest of the Touch
            // keeps its default values.
            return new Touch { fingerId = id, position = position, phase = phase };
        }

        /// <summary>The screen point of a sector's centre through the map camera.</summary>
        private static Vector2 ScreenPoint(int x, int y)
        {
            // Sector coordinates go to world space and then to screen pixels through the map
            // camera. The z part is dropped to make a touch position.
            Vector3 p = MapCamera.WorldToScreenPoint(SectorMap.Instance.SectorCoordsToWorldCoords(x, y));
            return new Vector2(p.x, p.y);
        }

        [Fact]
        public void InfoBarShowsCreditsCargoAndHullInItsBand()
        {
            TestHost.LoginToMain();
            string screen = Screen();
            // These values come from the starting state of the test login, and the labels show
            // them with thousands separators.
            Assert.Contains("UIRoot/InfoBar/creditsLabel  [text=\"50,000\"]", screen);
            Assert.Contains("UIRoot/InfoBar/blackDollarsLabel  [text=\"500\"]", screen);
            Assert.Contains("UIRoot/InfoBar/metalsLabel  [text=\"100\"]", screen);
            Assert.Contains("UIRoot/InfoBar/hullLabel  [text=\"1,500\"]", screen);
            // 1,500 of 2,000 is 75%: yellow.
            Assert.Equal(new Color(1f, 1f, 0f), Host.Find("UIRoot/InfoBar/hullLabel").GetComponent<UILabel>().color);
        }

        [Fact]
        public void EventLogListsGameEventsNewestFirstAndPressRaisesIt()
        {
            TestHost.LoginToMain();
            TibProxy.gameState.DoChat("first line", ChatType.Sector);
            // Each line is awaited before the next one is sent, so the two lines arrive in a known
            // order.
            TestHost.Until(() => InLog("first line"));
            TibProxy.gameState.DoChat("second line", ChatType.Sector);
            TestHost.Until(() => InLog("second line"));
            // Two more frames let the log lay out its cells before their positions are compared.
            EngineHost.Frames(2);
            // The newest line sits above the older one.
            Assert.True(LogLine("second line").localPosition.y > LogLine("first line").localPosition.y);

            // Pressing the log closes the dialogs and brings it to the front until released.
            GameObject view = Host.Find("UIRoot/EventLog/eventLogView");
            UIPanel panel = view.GetComponent<UIPanel>();
            // The starting depth is kept so the release can be checked against it.
            int start = panel.depth;
            DialogManager.ShowDialog<WaypointsDialog>(false);
            EngineHost.Frames(2);
            UICamera.SimulatePress(view, true);
            EngineHost.Frames(1);
            // While the press lasts, the log panel sits at depth 100 and the open waypoints dialog
            // has been closed.
            Assert.Equal(100, panel.depth);
            Assert.False(DialogManager.GetDialog<WaypointsDialog>().gameObject.activeSelf);
            UICamera.SimulatePress(view, false);
            EngineHost.Frames(1);
            // The release puts the panel back to the depth it had before.
            Assert.Equal(start, panel.depth);
        }

        /// <summary>Whether the event log shows that text (the chat echo list shows chat lines too).</summary>
        private static bool InLog(string text)
        {
            // Only EventLogEntryCell components under eventLogView are searched, so the chat echo
            // list does not count.
            return Host.Find("UIRoot/EventLog/eventLogView").GetComponentsInChildren<EventLogEntryCell>().Any(c => c.entry.text.Contains(text));
        }

        /// <summary>The event log cell showing that text.</summary>
        private static Transform LogLine(string text)
        {
            // First throws if no cell shows that text.
            return Host.Find("UIRoot/EventLog/eventLogView").GetComponentsInChildren<EventLogEntryCell>()
                .First(c => c.entry.text.Contains(text)).transform;
        }

        [Fact]
        public void AWinSticksOnTopForSixSecondsAndHistoryIsCapped()
        {
            TestHost.LoginToMain();
            TibProxy.gameState.DoChat("a win", ChatType.Win);
            TestHost.Until(() => InLog("a win"));
            // Twelve lines follow the win, which makes 13 events in all.
            for (int i = 0; i < 12; i++)
            {
                TibProxy.gameState.DoChat("line " + i, ChatType.Sector);
            }
            TestHost.Until(() => InLog("line 11"));
            EngineHost.Frames(2);
            EventLogScrollView view = Host.Find("UIRoot/EventLog/eventLogView").GetComponent<EventLogScrollView>();
            // The win is pinned as the first entry even though twelve newer lines came after it.
            Assert.Contains("a win", Text(view.data.first));
            // The entry right after the pinned win is the newest line.
            Assert.Contains("line 11", Text(view.data.values.ElementAt(1)));
            // Only 9 of the 13 events are kept, the pinned win included.
            Assert.Equal(9, view.data.Count);

            // Past the 6 s the win is unstuck into the history, so newer lines go above it.
            EngineHost.Frames(200);
            TibProxy.gameState.DoChat("later", ChatType.Sector);
            TestHost.Until(() => InLog("later"));
            TibProxy.gameState.DoChat("last", ChatType.Sector);
            TestHost.Until(() => InLog("last"));
            EngineHost.Frames(2);
            // The newest line is now first, so the win no longer stays at the top.
            Assert.Contains("last", Text(view.data.first));
        }

        private static string Text(EventLogCellInfo cell)
        {
            // The cell's data is cast to GameEventArgs, and the cast throws for any other type.
            // Its own AppendText gives the text.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            ((GameEventArgs)cell.cellData).AppendText(sb);
            return sb.ToString();
        }

        [Fact]
        public void BuyingARepairOrEarthJumpPaysAndShowsTheCooldown()
        {
            TestHost.LoginToMain();
            TestHost.Run("click UIRoot/BlackDollarRepairButton");
            // The repair fills the hull from 1,500 to 2,000 and takes 10 black dollars (500 to
            // 490).
            TestHost.Until(() => Screen().Contains("UIRoot/InfoBar/hullLabel  [text=\"2,000\"]"));
            TestHost.Run("frames 10");
            string screen = Screen();
            Assert.Contains("UIRoot/InfoBar/blackDollarsLabel  [text=\"490\"]", screen);
            // Whole seconds left of the 10 s cooldown, two digits.
            Assert.Matches("UIRoot/BlackDollarRepairButton/repairTimer  \\[text=\"0[0-9]\"\\]", screen);
            // While the cooldown runs, the icon's red channel is 0.5, checked to two decimal
            // places.
            Assert.Equal(0.5f, Host.Find("UIRoot/BlackDollarRepairButton/icon").GetComponent<UISprite>().color.r, 2);

            TestHost.Run("click UIRoot/EarthJumpButton");
            // The Earth jump takes another 20 black dollars (490 to 470).
            TestHost.Until(() => Screen().Contains("UIRoot/InfoBar/blackDollarsLabel  [text=\"470\"]"));
            TestHost.Run("frames 10");
            screen = Screen();
            // After ten frames the jump timer shows a value from 20 to 29.
            Assert.Matches("UIRoot/JumpTimer  \\[text=\"2[0-9]\"\\]", screen);
            Assert.Equal(0.5f, Host.Find("UIRoot/EarthJumpButton/icon").GetComponent<UISprite>().color.r, 2);
        }

        [Fact]
        public void MetalRepairMendsTheHullForMetals()
        {
            TestHost.LoginToMain();
            TestHost.Run("click UIRoot/MetalRepairButton");
            // The metal repair also fills the hull to 2,000, here for 50 of the 100 metals.
            TestHost.Until(() => Screen().Contains("UIRoot/InfoBar/hullLabel  [text=\"2,000\"]"));
            Assert.Contains("UIRoot/InfoBar/metalsLabel  [text=\"50\"]", Screen());
        }

        [Fact]
        public void CancelButtonsShowWhileATargetExistsAndRecenterSpringsBack()
        {
            TestHost.LoginToMain();
            // "(off)" in the dump marks the button as off while there is no attack target.
            Assert.Contains("UIRoot/CancelActiveAction/cancelAttackButton  [button (off)]", Screen());
            // A long press on the NPC card sets both an attack target and a follow target, so both
            // cancel buttons turn on.
            TestHost.Run("hold " + Card("Stronghold") + " 1");
            TestHost.Until(() => Screen().Contains("UIRoot/CancelActiveAction/cancelAttackButton  [button]"));
            Assert.Contains("UIRoot/CancelActiveAction/cancelFollowButton  [button]", Screen());
            // Once the attack runs, its cooldown label shows 1 or 2.
            TestHost.Until(() => System.Text.RegularExpressions.Regex.IsMatch(Screen(), "attackCooldownLabel  \\[text=\"[12]\"\\]"));

            // Each cancel clears only its own target and turns only its own button off.
            TestHost.Run("click UIRoot/CancelActiveAction/cancelAttackButton", "frames 2");
            Assert.Null(TibProxy.gameState.MyAttackTarget);
            Assert.Contains("UIRoot/CancelActiveAction/cancelAttackButton  [button (off)]", Screen());
            TestHost.Run("click UIRoot/CancelActiveAction/cancelFollowButton", "frames 2");
            Assert.Null(TibProxy.gameState.MyFollowTarget);
            Assert.Contains("UIRoot/CancelActiveAction/cancelFollowButton  [button (off)]", Screen());

            // Recentre: the map springs back to the ship's sector.
            Vector3 home = SectorMap.Instance.SectorCoordsToWorldCoords(MyLoc.X, MyLoc.Y);
            // The camera is moved 8 units right and 8 units down from the home sector, with its z
            // kept.
            MapCamera.transform.position = new Vector3(home.x + 8, home.y - 8, MapCamera.transform.position.z);
            // Sixty frames give the spring time to return the camera to the home sector, checked
            // to two decimal places.
            TestHost.Run("click UIRoot/RecenterButton", "frames 60");
            Assert.Equal(home.x, MapCamera.transform.position.x, 2);
            Assert.Equal(home.y, MapCamera.transform.position.y, 2);
        }

        [Fact]
        public void MapDrawsTheKnownSectorsAndWhoIsThere()
        {
            TestHost.LoginToMain();
            TestHost.Run("frames 5");
            string screen = Screen();
            Assert.Contains("SectorMap/playerListPool/SectorPlayerList001  [text=\"[000000]Vega | \"]", screen);
            // The pirate engagement north-east of home counts down its seconds: flown into a second later, it shows fewer.
            UILabel timer = Host.Find("SectorMap/countdownTimerPool/SectorCountdownTimer001").GetComponent<UILabel>();
            // The first reading must lie between 290 and 300.
            int first = int.Parse(timer.text);
            Assert.InRange(first, 290, 300);
            // A real second passes before the course is set toward (12,10). The countdown there
            // must then show a smaller number.
            System.Threading.Thread.Sleep(1000);
            TibProxy.gameState.Course.Set(12, 10);
            TestHost.Until(() => int.Parse(timer.text) < first);
            // The home sector (10,10) lies in section [1,1]; its mesh holds the sectors' layer quads, not just the placeholder.
            GameObject section = SectorMap.Instance.mapRoot.transform.Cast<Transform>().First(t => t.name.EndsWith("[1,1]")).gameObject;
            // A quad has 4 vertices, so more than 4 means the mesh holds more than one quad.
            Assert.True(section.GetComponent<MeshFilter>().sharedMesh.vertexCount > 4);
            Assert.True(MapCamera.enabled);
        }

        [Fact]
        public void TapOnASectorSetsTheCourseThere()
        {
            TestHost.LoginToMain();
            TestHost.Run("frames 30");
            // The tap is aimed at the screen point of (12,10), two sectors east of home.
            Vector2 target = ScreenPoint(12, 10);
            EngineHost.SetTouches(Finger(0, target, TouchPhase.Began));
            EngineHost.Frames(1);
            // Began and Ended at the same point, one frame apart, make a tap and not a drag.
            // Clearing the touches afterwards leaves no finger down.
            EngineHost.SetTouches(Finger(0, target, TouchPhase.Ended));
            EngineHost.Frames(1);
            EngineHost.SetTouches();
            // The course is set by the tap, and the test waits until the ship arrives there.
            TestHost.Until(() => MyLoc.X == 12 && MyLoc.Y == 10);
        }

        [Fact]
        public void DragPansAndSpringsBackPinchAndWheelZoomWithinLimits()
        {
            TestHost.LoginToMain();
            TestHost.Run("frames 30");
            Vector3 home = MapCamera.transform.position;
            Vector2 from = new Vector2(640, 360);
            EngineHost.SetTouches(Finger(0, from, TouchPhase.Began));
            EngineHost.Frames(1);
            // Ten moves of 20 px each take the finger 200 px to the left of where it started.
            for (int i = 1; i <= 10; i++)
            {
                EngineHost.SetTouches(Finger(0, from + new Vector2(-20 * i, 0), TouchPhase.Moved));
                EngineHost.Frames(1);
            }
            EngineHost.SetTouches(Finger(0, from + new Vector2(-200, 0), TouchPhase.Ended));
            EngineHost.Frames(1);
            EngineHost.SetTouches();
            EngineHost.Frames(10);
            // A drag to the left moves the view right.
            Assert.True(MapCamera.transform.position.x > home.x + 1, "camera panned");
            // With no finger down, 150 frames let the camera spring back to where it began,
            // checked to two decimal places.
            EngineHost.Frames(150);
            Assert.Equal(home.x, MapCamera.transform.position.x, 2);

            float start = MapCamera.orthographicSize;
            Vector2 c = from;
            // The two fingers start 100 px on each side of the centre.
            EngineHost.SetTouches(Finger(0, c - new Vector2(100, 0), TouchPhase.Began), Finger(1, c + new Vector2(100, 0), TouchPhase.Began));
            EngineHost.Frames(1);
            for (int i = 1; i <= 5; i++)
            {
                // Each step brings each finger 15 px closer. After five steps each is 25 px from
                // the centre, matching the Ended positions.
                EngineHost.SetTouches(Finger(0, c - new Vector2(100 - 15 * i, 0), TouchPhase.Moved), Finger(1, c + new Vector2(100 - 15 * i, 0), TouchPhase.Moved));
                EngineHost.Frames(1);
            }
            EngineHost.SetTouches(Finger(0, c - new Vector2(25, 0), TouchPhase.Ended), Finger(1, c + new Vector2(25, 0), TouchPhase.Ended));
            EngineHost.Frames(1);
            EngineHost.SetTouches();
            EngineHost.Frames(30);
            // Pinching in zooms out.
            Assert.True(MapCamera.orthographicSize > start, "pinch zoomed out");

            // One hundred positive scroll events go to UICamera.fallThrough, which zooms the map
            // in.
            for (int i = 0; i < 100; i++)
            {
                UICamera.Notify(UICamera.fallThrough, "OnScroll", 1f);
            }
            // However far it is scrolled, the size stops at 0.5, checked to three decimal places.
            Assert.Equal(0.5f, MapCamera.orthographicSize, 3);
        }

        [Fact]
        public void KeysZoomRepairStepTheShipAndOpenMenuAndChat()
        {
            TestHost.LoginToMain();
            TestHost.Run("frames 30");
            float size = MapCamera.orthographicSize;
            // A positive MapZoom axis makes the orthographic size smaller, which zooms in.
            EngineHost.SetAxis("MapZoom", 1f);
            EngineHost.Frames(5);
            EngineHost.SetAxis("MapZoom", 0f);
            EngineHost.Frames(30);
            Assert.True(MapCamera.orthographicSize < size, "zoomed in");

            // At the starport: a credit per hull point.
            Axis("Starport Repair", 1f);
            TestHost.Until(() => Screen().Contains("UIRoot/InfoBar/hullLabel  [text=\"2,000\"]"));
            Assert.Contains("UIRoot/InfoBar/creditsLabel  [text=\"49,500\"]", Screen());

            // One press of East moves the ship one sector, from (10,10) to (11,10).
            Axis("East", 1f);
            TestHost.Until(() => MyLoc.X == 11 && MyLoc.Y == 10);

            Axis("BlackDollar Menu", 1f);
            Assert.True(DialogManager.GetDialog<BlackDollarPurchasesDialog>().gameObject.activeSelf);
            // The dialogs are closed before the chat key is tested.
            DialogManager.CloseAllDialogs();

            // The Return key opens the chat dialog.
            TestHost.Run("key Return", "frames 3");
            Assert.True(DialogManager.GetDialog<ChatDialog>().gameObject.activeSelf);
        }

        [Fact]
        public void StarportRepairKeyAwayFromAStarportRepairsNothingOnArrivalAtOne()
        {
            TestHost.LoginToMain();
            TestHost.Run("frames 30");
            Axis("East", 1f);
            // The test waits until the ship is at (11,10), where there is no starport, before
            // pressing the key.
            TestHost.Until(() => MyLoc.X == 11 && TibProxy.gameState.Local.StarPort == null);
            TestHost.Run("key P", "frames 2");

            // Back home at the starport with no key pressed: no starport repair. The metal repair after it mends the hull for metals.
            Axis("West", 1f);
            // Back at (10,10) the starport is present again, and no key is pressed there.
            TestHost.Until(() => MyLoc.X == 10 && TibProxy.gameState.Local.StarPort != null);
            TestHost.Run("frames 5", "click UIRoot/MetalRepairButton");
            TestHost.Until(() => Screen().Contains("UIRoot/InfoBar/hullLabel  [text=\"2,000\"]"));
            // The credits are still 50,000, so the key pressed away from the starport did not lead
            // to a repair here.
            Assert.Contains("UIRoot/InfoBar/creditsLabel  [text=\"50,000\"]", Screen());
            // The hull was mended by the metal repair, which took 50 metals.
            Assert.Contains("UIRoot/InfoBar/metalsLabel  [text=\"50\"]", Screen());
        }

        [Fact]
        public void JumpKeyPausesAndResumesTheCourse()
        {
            TestHost.LoginToMain();
            TestHost.Run("frames 30");
            CourseController course = TibProxy.gameState.Course;
            Axis("Jump", 1f);
            // With no course set, Jump does not pause anything.
            Assert.False(course.Paused, "an empty course is not paused");
            course.Pause();
            course.Set(15, 11);
            // A course set while paused holds 4 steps toward (15,11).
            Assert.Equal(4, course.Count);
            Axis("Jump", 1f);
            Assert.False(course.Paused);
            // Jump resumes the paused course, and the ship moves on toward x = 15.
            TestHost.Until(() => MyLoc.X == 14);
        }

        [Fact]
        public void GridLinesAreLabelledAndHalfDetailHidesOddOnes()
        {
            TestHost.LoginToMain();
            GridLine row10 = Host.Find("GridLines/Row10").GetComponent<GridLine>();
            GridLine row5 = Host.Find("GridLines/Row5").GetComponent<GridLine>();
            // Row 10 has 15 labels, each reading "10".
            Assert.Equal(15, row10.text.Count);
            Assert.All(row10.text, t => Assert.Equal("10", t.text));

            // Half detail hides row 5 as a whole. On row 10 it keeps label 0 visible and hides
            // label 1.
            row5.SetViewDetailLevel(GridLine.ViewDetail.Half);
            row10.SetViewDetailLevel(GridLine.ViewDetail.Half);
            Assert.False(row5.gameObject.activeSelf);
            Assert.True(row10.text[0].GetComponent<Renderer>().enabled);
            Assert.False(row10.text[1].GetComponent<Renderer>().enabled);
            // Full detail shows the hidden row and the hidden labels again.
            row5.SetViewDetailLevel(GridLine.ViewDetail.Full);
            row10.SetViewDetailLevel(GridLine.ViewDetail.Full);
            Assert.True(row5.gameObject.activeSelf);
            Assert.True(row10.text[1].GetComponent<Renderer>().enabled);
        }

        [Fact]
        public void ColumnsShowTheSectorsCardsAndTapsAct()
        {
            TestHost.LoginToMain();
            string screen = Screen();
            // The first card in column A is the player's own ship, with the title "pilot".
            Assert.Contains(List + "ShipCard001/titleLabel  [text=\"pilot\"]", screen);
            Assert.Contains(List + "ShipCard002/levelLabel  [text=\"Lv 32.13\"]", screen);
            Assert.Contains("/planetSprite  [sprite=entity_planet_2]", screen);
            Assert.Contains("/titleLabel  [text=\"StarPort\"]", screen);
            // Column B shows nothing while it is turned off in the settings.
            Assert.Null(Line(screen, "UIRoot/EntityList/listB"));

            // A tap on the NPC attacks it: its hull drops.
            string npc = Card("Stronghold");
            // A tap on the NPC card starts an attack, and the test waits until the card's hull
            // label shows 28,750.
            TestHost.Run("click " + npc);
            TestHost.Until(() => Screen().Contains(npc + "/hullLabel  [text=\"28,750\"]"));
            Assert.Contains(npc + "/attackTargetIcon  [sprite=]", Screen());

            // Column B, once enabled in the settings, lists the same sector: a card has its title from the frame it is bound.
            TibProxy.mySettings.EntityList.ColumnB.Enabled = true;
            TestHost.Until(() => Line(Screen(), "UIRoot/EntityList/listB/ShipCard001/titleLabel") != null);
            Assert.Contains("UIRoot/EntityList/listB/ShipCard001/titleLabel  [text=\"pilot\"]", Screen());
        }

        [Fact]
        public void TapsAndLongPressesRunTheEntitiesActions()
        {
            TestHost.LoginToMain();
            int details = 0;
            Entity shown = null;
            // The handler counts each details event and keeps the entity it was for.
            TibProxy.Instance.onShowEntityDetailEvent += (s, e) => { details++; shown = e.Source; };

            // Npc: a tap toggles the attack; a long press attacks and follows; a tap after it is a tap again.
            string npc = Card("Stronghold");
            // The first tap on the NPC sets it as the attack target, and a second tap clears the
            // target again.
            TestHost.Run("click " + npc, "frames 2");
            Assert.Equal(EntityType.Npc, TibProxy.gameState.MyAttackTarget.Type);
            TestHost.Run("click " + npc, "frames 2");
            Assert.Null(TibProxy.gameState.MyAttackTarget);
            TestHost.Run("hold " + npc + " 1", "frames 2");
            Assert.Equal(EntityType.Npc, TibProxy.gameState.MyAttackTarget.Type);
            Assert.Equal(EntityType.Npc, TibProxy.gameState.MyFollowTarget.Type);
            // After a long press, a single tap is a tap again and clears the attack.
            TestHost.Run("click " + npc, "frames 2");
            Assert.Null(TibProxy.gameState.MyAttackTarget);

            // Planet: a tap shows its details; a long press on a neutral one attacks it.
            string planet = Card("Class III Planet");
            // A tap on the planet raises one details event and does not attack it.
            TestHost.Run("click " + planet, "frames 2");
            Assert.Equal(1, details);
            Assert.Equal(EntityType.Planet, shown.Type);
            // A long press on this planet makes it the attack target.
            TestHost.Run("hold " + planet + " 1", "frames 2");
            Assert.Equal(EntityType.Planet, TibProxy.gameState.MyAttackTarget.Type);

            // Ship: a tap shows the details, also of a neutral one.
            TestHost.Run("click " + Card("Vega"), "frames 2");
            Assert.Equal(2, details);
            Assert.Equal("Vega", shown.Title);
        }

    }
}
