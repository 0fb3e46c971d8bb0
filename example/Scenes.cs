using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using MisaTix.Unity;
using MisaTix.Unity.Map;
using MisaTix.Unity.UI;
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
            EngineHost.RegisterScene(Login, "Login", LoginScene.Build);
            EngineHost.RegisterScene(Main, "Main", MainScene.Build);
        }

        /// <summary>The persistent singletons, TibProxy first: the others reach it as they wake.</summary>
        private static void BuildBoot()
        {
            new GameObject("TibProxy").AddComponent<TibProxy>().distribution = MisaTix.Library.DistributionType.Unity;

            WebFileManager web = new GameObject("WebFileManager").AddComponent<WebFileManager>();
            web.fileDefinitions = new List<WebFileDefinition>
            {
                WebFile("motd", "motd.txt"),
                WebFile("chatCommands", "chat_commands.txt"),
                WebFile("serverinfo", "server_info.txt"),
                WebFile("serverip", Host.serverAddressFile),
            };
            web.definedUriLocations = new UriLocationDictionary { { "portraitResources", Url("portraits") + "/{0}/{1}.png" } };

            new GameObject("PortraitManager").AddComponent<PortraitManager>();
            new GameObject("UIScaleManager").AddComponent<UIScaleManager>();
            new GameObject("KeyboardMapController").AddComponent<KeyboardMapController>();
            new GameObject("KeyBindingManager").AddComponent<KeyBindingManager>();
            new GameObject("AdManager").AddComponent<AdManager>();
            new GameObject("GameAudio").AddComponent<GameAudio>();

            MisaTix.Unity.SceneManager scenes = new GameObject("SceneManager").AddComponent<MisaTix.Unity.SceneManager>();
            scenes.loginSceneAlias = "login";
            scenes.mainSceneAlias = "main";
            scenes.sceneInfos = new List<SceneInfo> { SceneInfo("login", Login), SceneInfo("main", Main) };

            DialogManager dialogs = Prefab.Live<DialogManager>("DialogManager");
            dialogs.dialogPrefabs = Dialogs.Prefabs();

            SectorMap map = Prefab.Live<SectorMap>("SectorMap", null, m =>
            {
                m.controller = m.GetComponent<SectorMapController>();
                m.tileAtlas = new UIAtlas();
                m.tileSize = 0.5f;
                m.spriteSize = 64;
                m.mapLayers = new string[0];
                m.playerListPrefab = Prefab.Asset<SectorPlayerList>("SectorPlayerList").transform;
                m.countdownTimerPrefab = Prefab.Asset<SectorCountdownTimer>("SectorCountdownTimer").transform;
            });
        }

        private static WebFileDefinition WebFile(string alias, string file)
        {
            return new WebFileDefinition { fileAlias = alias, fileUrl = Url(file), isCached = true, refreshInterval = 600 };
        }

        /// <summary>A file:// URL of a file the host serves from its web folder (or an absolute path).</summary>
        public static string Url(string file)
        {
            return new Uri(Path.Combine(Host.webFolder, file)).AbsoluteUri;
        }

        private static SceneInfo SceneInfo(string alias, int buildIndex)
        {
            SceneInfo info = new SceneInfo { sceneAlias = alias, scenePath = "Assets/Scenes/" + alias + ".unity" };
            Prefab.SetField(info, "_sceneBuildIndex", buildIndex);
            return info;
        }
    }
}
