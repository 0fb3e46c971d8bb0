/*
 * The constructor starts a background thread that runs Run: it connects, writes the frames that
 * Send queued before the stream existed, then reads frames into Commands that the main thread
 * drains with TryReceive. Send builds frames on the caller's thread under _sendLock, which also
 * guards the hand-off of _stream, so queued frames go out ahead of later ones. Close keeps only
 * the first reason it is given.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using MisaTix.Library;
using MisaTix.Library.Network;

namespace MisaTix.Unity
{
    /// <summary>
    /// One TCP connection to a game server. A background thread connects, then decodes each frame
    /// ([int length][byte opcode][payload], big-endian, length = 1 + payload length) into a Command
    /// and queues it for the main thread. Requests sent before the connection is up wait for it.
    /// </summary>
    public class ServerConnection
    {
        private readonly string _host;
        private readonly int _port;
        /// <summary>
        /// Closing this client from the main thread makes a blocked Connect, Read or Write on the
        /// socket throw, which ends Run through its catch.
        /// </summary>
        private readonly TcpClient _client = new TcpClient();
        private readonly ConcurrentQueue<Command> _received = new ConcurrentQueue<Command>();
        private readonly List<byte[]> _unsent = new List<byte[]>();
        private readonly object _sendLock = new object();
        private NetworkStream _stream;
        /// <summary>
        /// Written by the background thread and read by the main thread, hence volatile.
        /// </summary>
        private volatile bool _isClosed;
        private volatile bool _wasConnected;

        public ServerConnection(string host, int port)
        {
            _host = host;
            _port = port;
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Name = "ServerConnection " + host + ":" + port;
            thread.Start();
        }

        /// <summary>
        /// Set once the socket has failed or closed, after every command read before that is queued.
        /// </summary>
        public bool isClosed
        {
            get { return _isClosed; }
        }

        public bool wasConnected
        {
            get { return _wasConnected; }
        }

        public string closeReason { get; private set; }

        public bool TryReceive(out Command command)
        {
            return _received.TryDequeue(out command);
        }

        public void Send(Opcode opcode, ByteBuffer payload)
        {
            byte[] body = payload.ToArray();
            // A 3-byte payload gives an 8-byte frame whose length field holds 4, counting the
            // opcode byte.
            byte[] frame = new byte[5 + body.Length];
            BinaryPrimitives.WriteInt32BigEndian(frame, 1 + body.Length);
            frame[4] = (byte)opcode;
            body.CopyTo(frame, 5);
            lock (_sendLock)
            {
                // A null stream means Run has not connected yet. The frame waits in _unsent, and
                // Run writes it under the same lock before publishing the stream.
                if (_stream == null)
                {
                    _unsent.Add(frame);
                    return;
                }
                try
                {
                    _stream.Write(frame, 0, frame.Length);
                }
                catch (Exception e)
                {
                    // Closing the client also makes Run's pending read fail, which then sets
                    // isClosed.
                    Close(e.Message);
                }
            }
        }

        public void Close()
        {
            Close("Closed by the client");
        }

        private void Close(string reason)
        {
            // The first reason wins, so the error that a closed socket then raises in Run does not
            // replace it.
            if (closeReason == null)
            {
                closeReason = reason;
            }
            _client.Close();
        }

        private void Run()
        {
            try
            {
                _client.Connect(_host, _port);
                NetworkStream stream = _client.GetStream();
                lock (_sendLock)
                {
                    foreach (byte[] frame in _unsent)
                    {
                        stream.Write(frame, 0, frame.Length);
                    }
                    _unsent.Clear();
                    // Published only after the backlog is flushed, while the lock is still held,
                    // so no Send can overtake a queued frame.
                    _stream = stream;
                }
                // Lets the caller tell a failed connect apart from a drop after connecting.
                _wasConnected = true;
                byte[] header = new byte[4];
                while (ReadFully(stream, header))
                {
                    // The length counts the opcode byte, so body[0] is the opcode and the rest is
                    // the payload.
                    byte[] body = new byte[BinaryPrimitives.ReadInt32BigEndian(header)];
                    if (!ReadFully(stream, body))
                    {
                        break;
                    }
                    byte[] payload = new byte[body.Length - 1];
                    Array.Copy(body, 1, payload, 0, payload.Length);
                    Command command = Command.Create((Opcode)body[0], new ByteBuffer(payload));
                    if (command == null)
                    {
                        // The whole frame has already been read, so skipping it keeps the stream
                        // aligned on the next header.
                        Log.D(this, "Run", "No command for opcode " + body[0]);
                        continue;
                    }
                    _received.Enqueue(command);
                }
                // Reached when the stream ends, either between frames or in the middle of one.
                Close("Connection closed by the server");
            }
            catch (Exception e)
            {
                Close(e.Message);
            }
            // Set only after every Enqueue, so a reader that sees isClosed and then drains the
            // queue gets every command.
            _isClosed = true;
        }

        /// <summary>
        /// False when the stream ends first.
        /// </summary>
        private static bool ReadFully(Stream stream, byte[] buffer)
        {
            int offset = 0;
            while (offset < buffer.Length)
            {
                // Read may return fewer bytes than asked for, so the loop repeats until the buffer
                // is full. A result of 0 means the stream has ended.
                int read = stream.Read(buffer, offset, buffer.Length - offset);
                if (read <= 0)
                {
                    return false;
                }
                offset += read;
            }
            return true;
        }
    }
}
