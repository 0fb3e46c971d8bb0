namespace MisaTix.Library.Entities
{
    /// <summary>
    /// Corporation research; GarrisonTechView shows one card per value.
    /// </summary>
    public enum TechnologyType
    {
        AdvancedDrones
    }
}
