namespace MisaTix.Library.Network
{
    /// <summary>
    /// Carries the game state's requests to the server; the implementer frames and sends them.
    /// </summary>
    public interface IConnection
    {
        void Send(Opcode opcode, ByteBuffer payload);
    }
}
