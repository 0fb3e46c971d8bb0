using System.Text;

namespace MisaTix.Library
{
    /// <summary>
    /// Turns the game's colour codes into NGUI colour tags; "[-]" and NGUI's own tags pass through.
    /// </summary>
    public static class Markup
    {
        internal const string Green = "[00ff00]";
        internal const string Red = "[ff4400]";

        public static void GetNGUI(this StringBuilder sb)
        {
            sb.Replace("[g]", Green);
            sb.Replace("[r]", Red);
        }
    }
}
