/*
 * Encodes and decodes big-endian binary messages. A buffer built empty grows as each Write appends
 * at the end. A buffer built over received bytes is read front to back by the Get calls, each of
 * which advances a shared read position. Reads and writes use separate cursors (_position and
 * _length), so a buffer is normally used in one direction only.
 */
using System;
using System.Buffers.Binary;
using System.Text;

namespace MisaTix.Library
{
    /// <summary>
    /// Big-endian buffer: empty to write, or over received bytes to read. A string is a short
    /// byte count then its UTF-8 bytes.
    /// </summary>
    public class ByteBuffer : IByteBuffer
    {
        /// <summary>
        /// Backing array. For a read buffer this is the caller's array itself, and it is longer
        /// than _length while writing.
        /// </summary>
        private byte[] _data;
        /// <summary>
        /// Count of valid bytes. It marks where the next Write lands and where reading must stop.
        /// </summary>
        private int _length;
        /// <summary>
        /// Read cursor, moved only by Take. It stays 0 on a write buffer, so there Remaining equals
        /// the written length.
        /// </summary>
        private int _position;

        public ByteBuffer()
        {
            _data = new byte[64];
        }

        public ByteBuffer(byte[] data)
        {
            _data = data;
            _length = data.Length;
        }

        public int Remaining
        {
            get { return _length - _position; }
        }

        /// <summary>
        /// Copies every valid byte, however far reading has got.
        /// </summary>
        public byte[] ToArray()
        {
            byte[] result = new byte[_length];
            Array.Copy(_data, result, _length);
            return result;
        }

        private Span<byte> Take(int count)
        {
            Span<byte> span = new Span<byte>(_data, _position, count);
            _position += count;
            return span;
        }

        private Span<byte> Append(int count)
        {
            if (_length + count > _data.Length)
            {
                // Grows to double the capacity or to the exact fit, whichever is larger: with 64
                // bytes and 62 used, appending 4 resizes to 128.
                Array.Resize(ref _data, Math.Max(_data.Length * 2, _length + count));
            }
            Span<byte> span = new Span<byte>(_data, _length, count);
            _length += count;
            return span;
        }

        public sbyte Get()
        {
            return (sbyte)Take(1)[0];
        }

        public bool GetBool()
        {
            return Get() != 0;
        }

        public short GetShort()
        {
            return BinaryPrimitives.ReadInt16BigEndian(Take(2));
        }

        public int GetInt()
        {
            return BinaryPrimitives.ReadInt32BigEndian(Take(4));
        }

        public long GetLong()
        {
            return BinaryPrimitives.ReadInt64BigEndian(Take(8));
        }

        public float GetFloat()
        {
            return BinaryPrimitives.ReadSingleBigEndian(Take(4));
        }

        public string GetString()
        {
            // The prefix is read as unsigned, so lengths up to 65535 come back right even though
            // Write stores them as a signed short.
            int count = (ushort)GetShort();
            return Encoding.UTF8.GetString(Take(count));
        }

        public void Write(sbyte value)
        {
            Append(1)[0] = (byte)value;
        }

        public void Write(bool value)
        {
            Write((sbyte)(value ? 1 : 0));
        }

        public void Write(short value)
        {
            BinaryPrimitives.WriteInt16BigEndian(Append(2), value);
        }

        public void Write(int value)
        {
            BinaryPrimitives.WriteInt32BigEndian(Append(4), value);
        }

        public void Write(long value)
        {
            BinaryPrimitives.WriteInt64BigEndian(Append(8), value);
        }

        public void Write(float value)
        {
            BinaryPrimitives.WriteSingleBigEndian(Append(4), value);
        }

        public void Write(string value)
        {
            // Null is written as an empty string: a zero count and no bytes.
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            Write((short)bytes.Length);
            bytes.CopyTo(Append(bytes.Length));
        }
    }
}
