/*
 * The base for server messages. Create maps a frame's opcode to a concrete command whose
 * constructor decodes the payload, and Execute later applies the decoded values to a GameState.
 * Because decoding and applying are separate steps, a command carries its parsed fields between
 * the two calls; EntityArrive also carries the buffer itself.
 */
using MisaTix.Library.Client;
using MisaTix.Library.Network.Commands;

namespace MisaTix.Library.Network
{
    /// <summary>
    /// A decoded server message that changes the game state when executed.
    /// </summary>
    public abstract class Command
    {
        /// <summary>
        /// Being protected, this constructor only lets subclasses create commands.
        /// </summary>
        protected Command()
        {
        }

        /// <summary>
        /// This runs after construction. EntityArrive still reads the payload at this point,
        /// through the buffer it handed on to the entity's Set.
        /// </summary>
        public abstract void Execute(GameState state);

        /// <summary>
        /// Decodes the payload of one frame. Returns null for an opcode the client does not handle.
        /// </summary>
        public static Command Create(Opcode opcode, IByteBuffer payload)
        {
            // The chosen constructor does the decoding, so a malformed payload fails here rather
            // than in Execute.
            switch (opcode)
            {
                case Opcode.UpdatePlayer: return new UpdatePlayer(payload);
                case Opcode.UpdatePlayerStats: return new UpdatePlayerStats(payload);
                case Opcode.UpdatePlayerStatus: return new UpdatePlayerStatus(payload);
                case Opcode.UpdatePlayerLocation: return new UpdatePlayerLocation(payload);
                case Opcode.UpdatePlayerLoad: return new UpdatePlayerLoad(payload);
                case Opcode.UpdatePlayerCredits: return new UpdatePlayerCredits(payload);
                case Opcode.UpdatePlayerBank: return new UpdatePlayerBank(payload);
                case Opcode.UpdateEntityInventory: return new UpdateEntityInventory(payload);
                case Opcode.UpdatePlayerBuyables: return new UpdatePlayerBuyables(payload);
                case Opcode.UpdatePlayerCooldowns: return new UpdatePlayerCooldowns(payload);
                case Opcode.UpdatePlayerShips: return new UpdatePlayerShips(payload);
                case Opcode.UpdateSector: return new UpdateSector(payload);
                case Opcode.UpdateSectorDetails: return new UpdateSectorDetails(payload);
                case Opcode.UpdateCorporation: return new UpdateCorporation(payload);
                case Opcode.UpdateAlliance: return new UpdateAlliance(payload);
                case Opcode.UpdateAuction: return new UpdateAuction(payload);
                case Opcode.RemoveAuction: return new RemoveAuction(payload);
                case Opcode.UpdateModerators: return new UpdateModerators(payload);
                case Opcode.EntityArrive: return new EntityArrive(payload);
                case Opcode.EntityExit: return new EntityExit(payload);
                case Opcode.ChatMessage: return new ChatMessage(payload);
                case Opcode.PopupMessage: return new PopupMessage(payload);
                case Opcode.AcceptDeclinePrompt: return new AcceptDeclinePrompt(payload);
                // Callers must check for null before calling Execute; for an unknown opcode the
                // payload is left unread.
                default: return null;
            }
        }
    }
}
