/*
 * Drives the client with scripted input commands and checks the dialogs, chat lines and game state
 * that result. Each test first reaches the login screen or the main game through TestHost. It then
 * sends command strings such as key presses, clicks and holds on scene paths, typed text and frame
 * advances, and asserts on the text the "screen" command returns or on dialog and game-state
 * objects. Where the result arrives later, TestHost.Until polls a condition. Tests that depend on
 * the server wrap its log callback, so they can wait for one exact log line.
 */
using System;
using System.Collections.Generic;
using MisaTix.Example;
using MisaTix.Library;
using MisaTix.Library.Network;
using MisaTix.Unity;
using MisaTix.Unity.Login;
using MisaTix.Unity.UI;
using UnityEngine;
using Xunit;

namespace MisaTix.Tests
{
    /// <summary>Popups and prompts, web pages, Escape/Home, chat, the chat echo list, the player directory, waypoints.</summary>
    public class ChatAndPopupJobTests
    {
        /// <summary>
        /// Scene paths that the click, type and hold commands take and that head lines in the
        /// screen text; Directory is the view inside the chat dialog's side menu.
        /// </summary>
        private const string Chat = "DialogManager/ChatDialog";
        private const string Directory = Chat + "/sideMenuRoot/playerDirectory/view";

        /// <summary>Lines the server stand-in logs while the action runs.</summary>
        private static List<string> ServerLog()
        {
            List<string> lines = new List<string>();
            // Chains onto the current callback instead of replacing it, so hooks set earlier still
            // see every line; nothing removes this hook, so lines keep arriving for the rest of
            // the run.
            Action<string> log = Host.server.log;
            Host.server.log = line =>
            {
                // Locked because this callback adds while the test reads the same list through
                // Logged, and the two can run on different threads.
                lock (lines)
                    lines.Add(line);
                log(line);
            };
            return lines;
        }

        private static bool Logged(List<string> lines, string text)
        {
            // Only an exact, whole-line match counts, not a substring.
            lock (lines)
                return lines.Contains(text);
        }

        /// <summary>Opens chat with Enter and picks a channel.</summary>
        private static void OpenChat(string channel)
        {
            // Frames are advanced after Enter and again after the click, so the next command sees
            // the dialog in its updated state.
            TestHost.Run("key Return", "frames 2", "click " + Chat + "/channels/" + channel, "frames 2");
        }

        private static void UntilScreen(string text)
        {
            // A substring test over the full screen text, read again on each poll, so a pattern
            // can stop partway through a line.
            TestHost.Until(() => TestHost.Run("screen").Contains(text));
        }

        [Fact]
        public void AServerPromptIsAnsweredFromTheYesNoDialog()
        {
            TestHost.LoginToMain();
            List<string> log = ServerLog();
            // The number 7 given here comes back in the server's log line for the answer, and the
            // wait below matches that line.
            Host.server.Prompt("pilot", 7, "Join the Free Traders?");
            UntilScreen("DialogManager/AcceptDeclineDialog/messageText  [text=\"Join the Free Traders?\"]");

            TestHost.Run("click DialogManager/AcceptDeclineDialog/acceptButton");
            TestHost.Until(() => Logged(log, "pilot answered prompt 7: accept"));
            // Checked only once the server has logged the answer, so the dialog must already be
            // hidden by the time the reply goes out.
            Assert.False(DialogManager.GetDialog<AcceptDeclineDialog>().isVisible);
        }

        [Fact]
        public void LocalPopupsAppendAndClearAndPromptsRunOnlyTheirOwnCallback()
        {
            TestHost.StartToLogin();
            DialogManager.ShowDialog<PopupMessageDialog>("Saving...", false);
            DialogManager.ShowDialog<PopupMessageDialog>("Done.", true);
            // Both messages end up in one list joined by " | "; closing the dialog empties it, so
            // the next message shows alone.
            Assert.Contains("PopupMessageDialog/textList  [text=\"Saving... | Done.\"]", TestHost.Run("frames 1", "screen"));
            TestHost.Run("click DialogManager/PopupMessageDialog/closeButton");
            DialogManager.ShowDialog<PopupMessageDialog>("Next", true);
            Assert.Contains("PopupMessageDialog/textList  [text=\"Next\"]", TestHost.Run("frames 1", "screen"));

            List<string> calls = new List<string>();
            // Declining the first prompt must run only its decline callback, and accepting the
            // second only the second's accept; a stray "accept 1" or a repeated call would break
            // the exact list checked below.
            DialogManager.ShowDialog<AcceptDeclineDialog>("First?", (EventDelegate.Callback)(() => calls.Add("accept 1")),
                (EventDelegate.Callback)(() => calls.Add("decline 1")));
            TestHost.Run("click DialogManager/AcceptDeclineDialog/declineButton");
            DialogManager.ShowDialog<AcceptDeclineDialog>("Second?", (EventDelegate.Callback)(() => calls.Add("accept 2")));
            TestHost.Run("click DialogManager/AcceptDeclineDialog/acceptButton");
            Assert.Equal(new[] { "decline 1", "accept 2" }, calls);
        }

        [Fact]
        public void HelpLinksOpenTheirPageInTheSystemBrowser()
        {
            TestHost.StartToLogin();
            List<string> lines = new List<string>();
            Action<string> log = EngineHost.log;
            EngineHost.log = line =>
            {
                lines.Add(line);
                // The previous logger may be null, hence the conditional call.
                log?.Invoke(line);
            };
            try
            {
                MotdWindow motd = Host.Find("UIRoot/MotdWindow").GetComponent<MotdWindow>();
                motd.OpenTutorial();
                motd.OpenWiki();
            }
            finally
            {
                // Restored in finally so that a failing call does not leave later tests logging
                // into this list.
                EngineHost.log = log;
            }
            Assert.Contains("OpenURL: https://game.example/tutorial.html", lines);
            Assert.Contains("OpenURL: https://game.example/wiki.html", lines);
        }

        [Fact]
        public void EscapeLeavesTheInputThenClosesDialogsAndHomeTogglesTheSystemMenu()
        {
            TestHost.LoginToMain();
            OpenChat("Sector");
            // Clicking the input selects it, so this first Escape only clears the selection and
            // the chat dialog stays the active one.
            TestHost.Run("click " + Chat + "/chatInput", "key Escape", "frames 1");
            Assert.Null(UIInput.selection);
            Assert.Same(DialogManager.GetDialog<ChatDialog>(), DialogManager.Instance.ad);

            // With no input selected, Escape closes the active dialog; with none open, the next
            // Escape brings up the system menu.
            TestHost.Run("key Escape", "frames 1");
            Assert.Null(DialogManager.Instance.ad);
            TestHost.Run("key Escape", "frames 1");
            Assert.Same(DialogManager.GetDialog<SystemDialog>(), DialogManager.Instance.ad);
            // Home toggles the same menu: this press closes it, and the next one shows it again.
            TestHost.Run("key Home", "frames 1");
            Assert.Null(DialogManager.Instance.ad);
            TestHost.Run("key Home", "frames 1");
            Assert.True(DialogManager.GetDialog<SystemDialog>().isVisible);
        }

        [Fact]
        public void ChatSendsToTheChannelAndPrivateLinesGetTheirOwnTab()
        {
            TestHost.LoginToMain();
            // Universe is on from the start: a line typed before any channel click goes there.
            TestHost.Run("key Return", "frames 2", "type " + Chat + "/chatInput hello universe", "key Return");
            // Every chat paragraph's text ends with this run of closing tags, so a pattern that
            // includes the closing quote must include them too.
            UntilScreen("paragraph  [text=\"pilot: hello universe[-][-][-][/b][/i][/u][/s]\"]");
            TestHost.Run("click " + Chat + "/channels/Sector", "frames 2");
            // After the channel click the input's value is empty while its text shows the channel
            // name.
            Assert.Contains(Chat + "/chatInput  [value=\"\"]  [text=\"Sector\"]", TestHost.Run("screen"));
            TestHost.Run("type " + Chat + "/chatInput hello sector", "key Return");
            UntilScreen("paragraph  [text=\"pilot: hello sector[-][-][-][/b][/i][/u][/s]\"]");

            // Another player whispers: a tab opens for them and the reply button addresses them.
            ServerConnection nova = new ServerConnection("127.0.0.1", Host.server.Port);
            // Login payload as written here: a one-byte value, then the name, then the password,
            // sent over a second connection to the same server.
            ByteBuffer login = new ByteBuffer();
            login.Write((sbyte)1);
            login.Write("nova");
            login.Write("pw");
            nova.Send(Opcode.Login, login);
            // A private line carries the text first and the recipient's name second.
            ByteBuffer whisper = new ByteBuffer();
            whisper.Write("psst");
            whisper.Write("pilot");
            nova.Send(Opcode.PrivateChat, whisper);
            // The new tab is a child of the tab grid named after the sender.
            TestHost.Until(() => Host.Find(Chat + "/privateChannels/tabGrid/nova") != null);
            TestHost.Run("click " + Chat + "/privateChannels/tabGrid/nova", "type " + Chat + "/chatInput back at you", "key Return");
            UntilScreen("paragraph  [text=\"To nova: back at you[-][-][-][/b][/i][/u][/s]\"]");
            Assert.Contains("paragraph  [text=\"From nova: psst[-][-][-][/b][/i][/u][/s]\"]", TestHost.Run("screen"));
            nova.Close();
            // The reply button fills the input with a slash, the whisperer's name and a space,
            // ready for the text.
            TestHost.Run("click " + Chat + "/ReplyButton");
            Assert.Equal("/nova ", DialogManager.GetDialog<ChatDialog>().chatInput.value);

            TestHost.Run("click " + Chat + "/HelpButton");
            // Only the start of the help text is matched, so the pattern leaves off the closing
            // quote.
            UntilScreen(Chat + "/chatHelpRoot/content  [text=\"/<name> <text>");
        }

        [Fact]
        public void ChatLinesAreEchoedIntoATextListWhileTheListenerIsEnabled()
        {
            TestHost.LoginToMain();
            ChatEventListener listener = Prefab.Live<ChatEventListener>("ChatEventListener");
            UILabel output = listener.chatOutput.GetComponent<UILabel>();
            // The colour code typed in the line stays in the echo, after the sender's name, and is
            // closed with [-].
            TibProxy.gameState.DoChat("[ff0000]red alert", ChatType.Sector);
            TestHost.Until(() => output.text.Contains("pilot: [ff0000]red alert[-]"));

            // Disabling the listener's object stops the echo; the 30 frames give a line time to
            // arrive before checking that it did not.
            listener.gameObject.SetActive(false);
            TibProxy.gameState.DoChat("unheard", ChatType.Sector);
            TestHost.Run("frames 30");
            Assert.DoesNotContain("unheard", output.text);
        }

        [Fact]
        public void TheDirectoryListsPlayersAndStartsAMessageOrAWhoQuery()
        {
            TestHost.LoginToMain();
            OpenChat("Sector");
            string screen = TestHost.Run("frames 2", "screen");
            // Headings and entries are named by their kind plus a three-digit index; these checks
            // pin Vega to entry 006, with the name wrapped in a colour tag and followed by the
            // closing tags.
            Assert.Contains(Directory + "/GroupHeading001/label  [text=\"- MODERATORS -\"]", screen);
            Assert.Contains(Directory + "/GroupHeading002/label  [text=\"- FRIENDS -\"]", screen);
            Assert.Contains(Directory + "/PlayerEntry006/label  [text=\"[ffff00]Vega[-][-][-][-][/b][/i][/u][/s]\"]", screen);

            // A plain click starts a private message to that player.
            TestHost.Run("click " + Directory + "/PlayerEntry006");
            Assert.Equal("/Vega ", DialogManager.GetDialog<ChatDialog>().chatInput.value);
            // Holding the entry for 1.5 seconds sends a query instead, and its answer appears on
            // the Events channel.
            TestHost.Run("hold " + Directory + "/PlayerEntry006 1.5", "click " + Chat + "/channels/Events");
            UntilScreen("paragraph  [text=\"Vega is online.[-][-][-][/b][/i][/u][/s]\"]");

            TestHost.Run("click " + Chat + "/channels/Corp", "frames 2");
            // Vega is not listed on the Corp channel, so the directory's content depends on the
            // channel chosen.
            foreach (string line in TestHost.Run("screen").Split('\n'))
                Assert.False(line.StartsWith(Directory) && line.Contains("Vega"), line);
        }

        [Fact]
        public void TypedCoordinatesSetTheCourseAndTheDialogHides()
        {
            TestHost.LoginToMain();
            DialogManager.ShowDialog<WaypointsDialog>(true);
            // Key1 then Key3 give 13 for X, Tab moves to Y, and Key1 then Key2 give 12.
            TestHost.Run("frames 1", "click DialogManager/WaypointsDialog/Key1", "click DialogManager/WaypointsDialog/Key3",
                "key Tab", "frames 1", "click DialogManager/WaypointsDialog/Key1", "click DialogManager/WaypointsDialog/Key2");
            string screen = TestHost.Run("screen");
            Assert.Contains("WaypointsDialog/inputX  [text=\"13\"]", screen);
            Assert.Contains("WaypointsDialog/inputY  [text=\"12\"]", screen);

            TestHost.Run("click DialogManager/WaypointsDialog/setCourseBtn");
            // The keypad values are one-based: 13, 12 typed in ends with MyLoc at 12, 11, one less
            // on each axis.
            TestHost.Until(() => TibProxy.gameState.MyLoc.X == 12 && TibProxy.gameState.MyLoc.Y == 11);
            Assert.False(DialogManager.GetDialog<WaypointsDialog>().isVisible);
        }

        [Fact]
        public void TheKeypadKeepsCoordinatesIn1To80AndRefusesAnIncompleteCourse()
        {
            TestHost.LoginToMain();
            DialogManager.ShowDialog<WaypointsDialog>(true);
            string w = "DialogManager/WaypointsDialog/";
            // Key9 then Key5 leave 5, not 95, which would be over 80.
            TestHost.Run("frames 1", "click " + w + "Key9", "click " + w + "Key5");
            Assert.Contains("inputX  [text=\"5\"]", TestHost.Run("screen"));
            TestHost.Run("click " + w + "Key0", "key Backspace", "frames 1");
            Assert.Contains("inputX  [text=\"5\"]", TestHost.Run("screen"));

            // With Y still empty the course is refused: the dialog stays open and no course is
            // stored.
            TestHost.Run("click " + w + "setCourseBtn");
            Assert.True(DialogManager.GetDialog<WaypointsDialog>().isVisible);
            Assert.Equal(0, TibProxy.gameState.Course.Count);
            TestHost.Run("click " + w + "CancelButton");
            Assert.False(DialogManager.GetDialog<WaypointsDialog>().isVisible);
        }
    }
}
