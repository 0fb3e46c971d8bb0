/*
 * Unit tests for the client library's game state, driven through TestGame, which feeds server
 * packets by opcode and records what the client sends. They cover course plotting over described
 * and undescribed sectors, countdown display and sector visibility. They also cover chat filters,
 * request encoding, and a settings save and load through a file manager backed by a fresh temp
 * directory.
 */
using System.IO;
using System.Linq;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;
using MisaTix.Library.Client.Settings;
using MisaTix.Library.Network;
using Xunit;

namespace MisaTix.Tests
{
    public class ClientStateTests
    {
        /// <summary>
        /// Each instance works in its own new temp directory. Get returns null for a missing file
        /// opened with FileMode.Open, so loading a file that was never saved yields null rather
        /// than an exception.
        /// </summary>
        private sealed class TempFiles : IFileManager
        {
            public string dataPath { get; } = Directory.CreateTempSubdirectory().FullName;

            public FileStream Get(string fileName, FileMode mode)
            {
                string path = Path.Combine(dataPath, fileName);
                return mode == FileMode.Open && !File.Exists(path) ? null : new FileStream(path, mode);
            }
        }

        /// <summary>
        /// Describes sector (x, 5) of normal space with only the east and west links.
        /// </summary>
        private static void Corridor(TestGame g, int x)
        {
            // The bytes are x, y, link mask, status, asteroid byte and capture byte. Mask 0x88 is
            // the east and west links, and sbyte.MinValue in the asteroid byte gives no asteroid
            // and no starport, as the plain sector in CommandTests shows.
            g.Run(Opcode.UpdateSector, b => { b.Write((sbyte)x); b.Write((sbyte)5); b.Write(unchecked((sbyte)0x88)); b.Write((sbyte)0); b.Write(sbyte.MinValue); b.Write((sbyte)0); });
        }

        [Fact]
        public void CourseFollowsKnownLinksAndShrinksAsTheShipMoves()
        {
            TestGame g = new TestGame();
            // Describes sectors (1,5) through (4,5) as one east-west corridor.
            for (int x = 1; x <= 4; x++)
            {
                Corridor(g, x);
            }
            g.LogIn(1, 5);
            Sector target = g.State.Map.Get(false, 3, 5);
            // The target (4,6) lies off the corridor; the plotted course holds two steps and
            // passes (3,5).
            g.State.Course.Set(4, 6);
            Assert.Equal(2, g.State.Course.Count);
            Assert.True(g.State.Course.IsInCourse(target));
            IByteBuffer sent = g.LastSent(Opcode.Course);
            // The Course packet is a short step count followed by an x byte and a y byte per step:
            // 2 steps, (2,5) then (3,5).
            Assert.Equal(new int[] { 2, 2, 5, 3, 5 }, new int[] { sent.GetShort(), sent.Get(), sent.Get(), sent.Get(), sent.Get() });

            // Pausing sends an empty course (count 0), and resuming sends the stored steps again.
            g.State.Course.Pause();
            Assert.True(g.State.Course.Paused);
            Assert.Equal(0, g.LastSent(Opcode.Course).GetShort());
            g.State.Course.Resume();
            Assert.Equal(2, g.LastSent(Opcode.Course).GetShort());

            // Arriving at (2,5) drops the first step, leaving 1.
            g.MoveTo(2, 5);
            Assert.Equal(1, g.State.Course.Count);
            g.State.Course.Set(null);
            g.State.Course.Set(0, 0);
            Assert.Equal(1, g.State.Course.Count);
        }

        [Fact]
        public void CourseCrossesUndescribedSpaceDiagonally()
        {
            TestGame g = new TestGame();
            g.LogIn(10, 10);
            // Without described links the course runs diagonally: three steps from (10,10) toward
            // (14,14), passing (13,13).
            g.State.Course.Set(14, 14);
            Assert.Equal(3, g.State.Course.Count);
            Assert.True(g.State.Course.IsInCourse(g.State.Map.Get(false, 13, 13)));
        }

        [Fact]
        public void CountdownsAndVisibility()
        {
            Countdown c = new Countdown();
            Assert.True(c.IsFinished);
            c.Set(1500);
            Assert.False(c.IsFinished);
            // 1500 ms, that is 1.5 s, shows as "2".
            Assert.Equal("2", c.RemainingSecondsString);

            TestGame g = new TestGame();
            Corridor(g, 1);
            Corridor(g, 2);
            Corridor(g, 9);
            g.LogIn(1, 5);
            // From (1,5), the own sector and its linked neighbour (2,5) are Present, the described
            // but distant (9,5) is Past, and the never described (30,30) is Unknown.
            Assert.Equal(SectorVisibility.Present, g.State.MyLoc.Visibility);
            Assert.Equal(SectorVisibility.Present, g.State.Map.Get(false, 2, 5).Visibility);
            Assert.Equal(SectorVisibility.Past, g.State.Map.Get(false, 9, 5).Visibility);
            Assert.Equal(SectorVisibility.Unknown, g.State.Map.Get(false, 30, 30).Visibility);
        }

        [Fact]
        public void ChatFiltersPickTheirChannelAndResetInPlace()
        {
            TestGame g = new TestGame();
            AccountSettings settings = new AccountSettings();
            g.State.MySettings = settings;
            ChatEventArgs sector = new ChatEventArgs(g.State, "hi", "", "Bob", ChatType.Sector);
            ChatEventArgs events = new ChatEventArgs(g.State, "won", "", "", ChatType.Win);
            Assert.True(sector.IsVisible(settings.Social.SectorChat));
            Assert.False(sector.IsVisible(settings.Social.CorpChat));
            Assert.False(sector.IsVisible(settings.Social.EventsChat));
            Assert.True(events.IsVisible(settings.Social.EventsChat));
            // The event log shows both the chat and the win event, but not a login success.
            Assert.True(sector.IsVisible(settings.EventLog) && events.IsVisible(settings.EventLog));
            Assert.False(new LoginSuccessEventArgs(g.State).IsVisible(settings.EventLog));

            // The ignore entry "bob" hides Bob's message, so the match ignores case.
            settings.Social.IgnoreList.Add(new StringFilter { Value = "bob" });
            Assert.False(sector.IsVisible(settings.EventLog));
            GameEventsFilter sectorChat = settings.Social.SectorChat;
            sectorChat.Chat.Sector = false;
            // Default() resets in place: the same filter object stays referenced and its Sector
            // flag is back on.
            settings.Default();
            Assert.Same(sectorChat, settings.Social.SectorChat);
            Assert.True(sector.IsVisible(sectorChat));
        }

        [Fact]
        public void RequestsAreEncodedForTheConnection()
        {
            TestGame g = new TestGame();
            g.State.DoResourcesSell(1, 2, 3, 4, 5);
            IByteBuffer sell = g.LastSent(Opcode.ResourcesSell);
            // DoResourcesSell writes its five arguments as ints in call order.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Enumerable.Range(0, 5).Select(i => sell.GetInt()));
            g.State.DoChat("yo", ChatType.Corp);
            IByteBuffer chat = g.LastSent(Opcode.Chat);
            // A chat request is the text followed by the chat type as one byte.
            Assert.Equal("yo", chat.GetString());
            Assert.Equal((sbyte)ChatType.Corp, chat.Get());
            // Attacking null clears the target and sends -1 as the target ID.
            g.State.DoAttack(null);
            Assert.Null(g.State.MyAttackTarget);
            Assert.Equal(-1, g.LastSent(Opcode.Attack).GetInt());
        }

        [Fact]
        public void SettingsSurviveASaveAndLoad()
        {
            TempFiles files = new TempFiles();
            // No system.xml exists yet, so Load returns default settings, in which
            // RememberPassword is on.
            Assert.True(SettingsFile.Load<SystemSettings>(files, "system.xml").RememberPassword);
            AccountSettings saved = new AccountSettings();
            saved.Social.FriendList.Add(new StringFilter { Value = "Ann" });
            saved.EntityList.ColumnB.Enabled = true;
            SettingsFile.Save(files, "me.xml", saved);
            AccountSettings loaded = SettingsFile.Load<AccountSettings>(files, "me.xml");
            // IsFriend matches "ann" against the saved "Ann" regardless of case.
            Assert.True(loaded.Social.IsFriend("ann"));
            Assert.Single(loaded.Social.FriendList);
            Assert.True(loaded.EntityList.ColumnB.Enabled);
            // Fields left unchanged before saving load with their defaults: corp chat stays off in
            // the sector chat filter.
            Assert.False(loaded.Social.SectorChat.Chat.Corp);
        }
    }
}
