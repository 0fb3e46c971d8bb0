// Stand-in for Spellbook's Steam manager: a plain stand-in; there is no Steam client, so it never initializes.
namespace Spellbook.Unity.Steam
{
    public static class SbSteamManager
    {
        /// <summary>
        /// False: nothing here connects to Steam.
        /// </summary>
        public static bool Initialized { get; private set; }
    }
}
