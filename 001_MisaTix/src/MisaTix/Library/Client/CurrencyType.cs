/*
 * Currency kinds; auction buyouts handle only the first two.
 */
namespace MisaTix.Library.Client
{
    public enum CurrencyType
    {
        NormalCredits,
        BlackDollar,
        RewardPoints,
        CombatPoints
    }
}
