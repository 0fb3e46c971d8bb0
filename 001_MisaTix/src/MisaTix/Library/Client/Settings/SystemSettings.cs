/*
 * Holds installation-wide options: the last server chosen, login and display switches, a UI scale
 * and three sound levels. Every switch except AllowPortraitScreenMode starts on, the scale and
 * levels start at 1, and LastServerID starts at 0.
 */
namespace MisaTix.Library.Client.Settings
{
    /// <summary>
    /// Settings of this installation, shared by all accounts.
    /// </summary>
    public class SystemSettings
    {
        public int LastServerID { get; set; }
        public bool RememberPassword { get; set; } = true;
        public bool ShowPortraits { get; set; } = true;
        public bool Background { get; set; } = true;
        public bool AllowPortraitScreenMode { get; set; }
        public bool CombatFlash { get; set; } = true;
        public bool Gridlines { get; set; } = true;
        public bool Visuals { get; set; } = true;
        public float UiScale { get; set; } = 1f;
        public float Music { get; set; } = 1f;
        public float UiSound { get; set; } = 1f;
        public float CombatSound { get; set; } = 1f;
    }
}
