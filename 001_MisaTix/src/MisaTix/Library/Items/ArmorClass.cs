namespace MisaTix.Library.Items
{
    /// <summary>
    /// ArmorItem tests ranges in this order: hulls, shields, armors, then gambits.
    /// </summary>
    public enum ArmorClass
    {
        TITANIUM_HULL,
        COMPOSITE_HULL,
        CARBIDE_HULL,
        EXOPRENE_SHIELD,
        CYTOPLAST_SHIELD,
        HOLOCRINE_SHIELD,
        DIAMOND_ARMOR,
        THORIUM_ARMOR,
        OSMIUM_ARMOR,
        CITADEL_GAMBIT,
        AJAX_GAMBIT,
        AEGIS_GAMBIT,
        KISMET_GAMBIT
    }
}
