/*
 * Tests use this to push server messages into the client state and see what it shows and sends.
 * Run lets a test write a payload inline with a lambda and executes the matching command on a
 * fresh buffer built from those bytes. Outgoing payloads are stored as byte arrays, so LastSent
 * can reread any of them from the start. Last<T> returns the newest shown event of a given type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;
using MisaTix.Library.Items;
using MisaTix.Library.Network;

namespace MisaTix.Tests
{
    /// <summary>
    /// A game state with a recording UI and connection; Run feeds it one server message.
    /// </summary>
    internal sealed class TestGame : IUserInterface, IConnection
    {
        public readonly GameState State = new GameState();
        public readonly List<GameEventArgs> Events = new List<GameEventArgs>();
        public readonly List<KeyValuePair<Opcode, byte[]>> Sent = new List<KeyValuePair<Opcode, byte[]>>();

        public TestGame()
        {
            State.UI = this;
            State.Connection = this;
        }

        public void Show(GameEventArgs e)
        {
            Events.Add(e);
        }

        public void Send(Opcode opcode, ByteBuffer payload)
        {
            // The opcode and payload bytes are stored together so a test can decode what a command
            // sent.
            Sent.Add(new KeyValuePair<Opcode, byte[]>(opcode, payload.ToArray()));
        }

        public void Run(Opcode opcode, Action<ByteBuffer> write)
        {
            ByteBuffer b = new ByteBuffer();
            write(b);
            Command.Create(opcode, new ByteBuffer(b.ToArray())).Execute(State);
        }

        public IByteBuffer LastSent(Opcode opcode)
        {
            // LINQ Last without a default throws when nothing was sent with that opcode.
            return new ByteBuffer(Sent.Last(s => s.Key == opcode).Value);
        }

        public T Last<T>() where T : GameEventArgs
        {
            // Null when no event of that type has been shown.
            return Events.OfType<T>().LastOrDefault();
        }

        /// <summary>
        /// Logs in player 7 with ship 100 and places it at map cell (x, y) of normal space.
        /// </summary>
        public void LogIn(int x, int y)
        {
            // The load and location messages that follow both refer to player 7, the id written
            // here.
            Run(Opcode.UpdatePlayer, b => { b.Write("Me"); b.Write(7); b.Write(false); b.Write((sbyte)0); for (int i = 0; i < 7; i++) b.Write((sbyte)0); });
            Run(Opcode.UpdatePlayerLoad, b => { b.Write(7); b.Write(100); });
            MoveTo(x, y);
        }

        public void MoveTo(int x, int y)
        {
            // Coordinates are cast to sbyte, so only values from -128 to 127 come through
            // unchanged.
            Run(Opcode.UpdatePlayerLocation, b => { b.Write(7); b.Write((sbyte)x); b.Write((sbyte)y); b.Write((sbyte)0); });
        }

        public static EquipmentItem Item()
        {
            // A COMMON engine at 90 durability, for tests that need any item at all.
            return EngineCache.Get((EngineClass)0, ItemRarity.COMMON, 90, false, false);
        }
    }
}
