/*
 * Plain record of boost counts and storage caps that only the library can write, plus four
 * suspension flags that anyone can set through the Set methods.
 */
namespace MisaTix.Library.Client
{
    /// <summary>
    /// The player's purchased boosts, storage caps and which boosts are suspended.
    /// </summary>
    public class ClientBuyables
    {
        public short HyperDrive { get; internal set; }
        public short SuperCharge { get; internal set; }
        public short Tactics { get; internal set; }
        public short MindSurge { get; internal set; }
        public short Accelerate { get; internal set; }
        public sbyte BankCap { get; internal set; }
        public sbyte InventoryCap { get; internal set; }

        /// <summary>
        /// Accelerate has no flag; only these four boosts can be marked suspended.
        /// </summary>
        public bool HyperDriveSuspended { get; private set; }
        public bool SuperChargeSuspended { get; private set; }
        public bool TacticsSuspended { get; private set; }
        public bool MindSurgeSuspended { get; private set; }

        /// <summary>
        /// Each setter stores the value as given, so passing false clears the flag.
        /// </summary>
        public void SetHyperDrive(bool suspended)
        {
            HyperDriveSuspended = suspended;
        }

        public void SetSuperCharge(bool suspended)
        {
            SuperChargeSuspended = suspended;
        }

        public void SetTactics(bool suspended)
        {
            TacticsSuspended = suspended;
        }

        public void SetMindSurge(bool suspended)
        {
            MindSurgeSuspended = suspended;
        }
    }
}
