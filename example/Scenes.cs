using UnityEngine;

namespace MisaTix.Example
{
    /// <summary>The scenes Unity would load from the build settings, built in code from the game's classes.</summary>
    public static class Scenes
    {
        public const int Boot = 0;
        public const int Login = 1;
        public const int Main = 2;

        public static void Register()
        {
            EngineHost.RegisterScene(Boot, "Boot", BuildBoot);
            EngineHost.RegisterScene(Login, "Login", BuildLogin);
            EngineHost.RegisterScene(Main, "Main", BuildMain);
        }

        /// <summary>The persistent singletons.</summary>
        private static void BuildBoot()
        {
            new GameObject("GameAudio").AddComponent<GameAudio>();
        }

        private static void BuildLogin()
        {
        }

        private static void BuildMain()
        {
        }
    }
}
