/*
 * Names what a player can buy: a full repair or one of three jumps.
 */
namespace MisaTix.Library
{
    public enum PurchaseItem
    {
        FullRepair,
        EarthJump,
        CorpJump,
        RiftJump
    }
}
