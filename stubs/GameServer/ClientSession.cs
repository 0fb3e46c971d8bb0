// Stand-in for the MisaTix game server: one client connection, framed as the client frames it.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using MisaTix.Library;
using MisaTix.Library.Network;

namespace MisaTix.Server
{
    /// <summary>
    /// One client's socket. Frames are [int length][byte opcode][payload], big-endian, length =
    /// 1 + payload length; each request is handed to the server on this session's thread.
    /// </summary>
    public class ClientSession
    {
        private readonly GameServer _server;
        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private readonly object _sendLock = new object();

        public ClientSession(GameServer server, TcpClient client)
        {
            _server = server;
            _client = client;
            _stream = client.GetStream();
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Name = "GameServer session";
            thread.Start();
        }

        /// <summary>
        /// The logged-in account, null before login.
        /// </summary>
        public PlayerAccount Account { get; set; }

        public void Send(Opcode opcode, ByteBuffer payload)
        {
            byte[] body = payload.ToArray();
            byte[] frame = new byte[5 + body.Length];
            BinaryPrimitives.WriteInt32BigEndian(frame, 1 + body.Length);
            frame[4] = (byte)opcode;
            body.CopyTo(frame, 5);
            lock (_sendLock)
            {
                try
                {
                    _stream.Write(frame, 0, frame.Length);
                }
                catch (Exception)
                {
                    Close();
                }
            }
        }

        public void Close()
        {
            _client.Close();
        }

        private void Run()
        {
            try
            {
                byte[] header = new byte[4];
                while (ReadFully(header))
                {
                    byte[] body = new byte[BinaryPrimitives.ReadInt32BigEndian(header)];
                    if (!ReadFully(body))
                    {
                        break;
                    }
                    byte[] payload = new byte[body.Length - 1];
                    Array.Copy(body, 1, payload, 0, payload.Length);
                    _server.Handle(this, (Opcode)body[0], new ByteBuffer(payload));
                }
            }
            catch (Exception e)
            {
                if (!(e is IOException || e is ObjectDisposedException))
                {
                    _server.Log("Session error: " + e);
                }
            }
            Close();
            _server.Closed(this);
        }

        private bool ReadFully(byte[] buffer)
        {
            int offset = 0;
            while (offset < buffer.Length)
            {
                int read = _stream.Read(buffer, offset, buffer.Length - offset);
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
