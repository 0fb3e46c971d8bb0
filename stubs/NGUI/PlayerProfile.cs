// Stand-in for NGUI's example kit: PlayerProfile, the player's saved choice to let the game use the internet.
using UnityEngine;

public static class PlayerProfile
{
    /// <summary>Kept in PlayerPrefs under "Internet"; allowed until the player says otherwise.</summary>
    public static bool allowedToAccessInternet
    {
        get { return PlayerPrefs.GetInt("Internet", 1) != 0; }
        set { PlayerPrefs.SetInt("Internet", value ? 1 : 0); }
    }
}
