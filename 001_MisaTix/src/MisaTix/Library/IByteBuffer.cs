namespace MisaTix.Library
{
    /// <summary>
    /// Reads and writes the big-endian values of a server message.
    /// </summary>
    public interface IByteBuffer
    {
        sbyte Get();
        bool GetBool();
        short GetShort();
        int GetInt();
        long GetLong();
        float GetFloat();
        string GetString();
        void Write(sbyte value);
        void Write(bool value);
        void Write(short value);
        void Write(int value);
        void Write(long value);
        void Write(float value);
        void Write(string value);
    }
}
