// Stand-in for Spellbook's Steam component base: a plain stand-in giving each Steam component one shared instance.
namespace Spellbook.Unity.Steam
{
    public abstract class SbSteamComponent<T> where T : SbSteamComponent<T>, new()
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T();
                }
                return _instance;
            }
        }
    }
}
