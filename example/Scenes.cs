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
        /// <summary>
        /// Build indices: SceneInfo below stores Login and Main under the aliases "login" and
        /// "main", so these numbers must stay equal to the ones passed to RegisterScene in
        /// Register.
        /// </summary>
        public const int Boot = 0;
        public const int Login = 1;
        public const int Main = 2;

        /// <summary>
        /// Pairs each index with a name and a builder; of the three builders, only BuildBoot is
        /// defined in this class.
        /// </summary>
        public static void Register()
        {
            EngineHost.RegisterScene(Boot, "Boot", BuildBoot);
            EngineHost.RegisterScene(Login, "Login", LoginScene.Build);
            EngineHost.RegisterScene(Main, "Main", MainScene.Build);
        }

        /// <summary>The persistent singletons, TibProxy first: the others reach it as they wake.</summary>
        private static void BuildBoot()
        {
            Prefab.Live<TibProxy>("TibProxy").distribution = MisaTix.Library.DistributionType.GooglePlay;

            WebFileManager web = Prefab.Live<WebFileManager>("WebFileManager");
            web.fileDefinitions = new List<WebFileDefinition>
            {
                WebFile("motd", "motd.txt"),
                WebFile("chatCommands", "chat_commands.txt"),
                WebFile("serverinfo", "server_info.txt"),
                WebFile("serverip", Host.serverAddressFile),
            };
            web.definedUriLocations = new UriLocationDictionary
            {
                { "portraitResources", Url("portraits") + "/{0}/{1}.png" },
                { "playerLeaderboard", "https://game.example/leaderboard.html?name={0}&server={1}" },
                { "playerReport", "https://game.example/report.html?name={0}&text={1}" },
            };

            Prefab.Live<PortraitManager>("PortraitManager");
            Prefab.Live<UIScaleManager>("UIScaleManager", null, m => Dialogs.UserInterfaceScaler(m.gameObject));
            Prefab.Live<KeyboardMapController>("KeyboardMapController", null, k => k.mapZoomDelta = 1f);
            Prefab.Live<KeyBindingManager>("KeyBindingManager");
            Prefab.Live<AdManager>("AdManager");
            Prefab.Live<GameAudio>("GameAudio");

            // Fully qualified so that it is not mistaken for a SceneManager of the same name in
            // another namespace.
            MisaTix.Unity.SceneManager scenes = Prefab.Live<MisaTix.Unity.SceneManager>("SceneManager");
            scenes.loginSceneAlias = "login";
            scenes.mainSceneAlias = "main";
            // The aliases must match loginSceneAlias and mainSceneAlias just above, and each build
            // index must be one registered in Register.
            scenes.sceneInfos = new List<SceneInfo> { SceneInfo("login", Login), SceneInfo("main", Main) };

            DialogManager dialogs = Prefab.Live<DialogManager>("DialogManager");
            dialogs.dialogPrefabs = Dialogs.Prefabs();
            dialogs.gameObject.AddComponent<SBUIRoot>().managedScale = true;

            SectorMap map = Prefab.Live<SectorMap>("SectorMap", null, m =>
            {
                // The controller is taken from the map's own object and linked back to it, so each
                // side holds the other. GetComponent gives null when the object has no
                // SectorMapController, and the next line would then throw.
                m.controller = m.GetComponent<SectorMapController>();
                m.controller.map = m;
                GameObject cam = new GameObject("MapCamera");
                cam.transform.parent = m.transform;
                // The position is set in world space after parenting, so the camera sits at z -10
                // wherever the map itself is.
                cam.transform.position = new Vector3(0, 0, -10);
                m.controller.mapCamera = cam.AddComponent<Camera>();
                m.controller.mapCamera.orthographic = true;
                // The spring moves the camera to the map's depth (z 0): a near plane behind it keeps the map in view.
                m.controller.mapCamera.nearClipPlane = -10f;
                // The atlas's 64 px cells match spriteSize; tileSize is the size of one tile in
                // world units.
                m.tileAtlas = MapAtlas();
                m.tileSize = 0.5f;
                m.spriteSize = 64;
                // The same array MapAtlas used, so layer index i names the sprite in atlas cell i.
                m.mapLayers = MapLayers;
                // Both prefabs are handed over as the transforms of the assets that Prefab.Asset
                // returns.
                m.playerListPrefab = Prefab.Asset<SectorPlayerList>("SectorPlayerList").transform;
                m.countdownTimerPrefab = Prefab.Asset<SectorCountdownTimer>("SectorCountdownTimer").transform;
            });

            // Purchases (this build's distribution is Google Play, whose receipts the billing stand-in makes): orders
            // are posted to a payment service file the host serves.
            Prefab.Live<InAppPurchaseManager>("InAppPurchaseManager", null, m =>
            {
                m.paymentService = Url("payment_service.txt");
                m.purchasePostInterval = 5f;
                m.purchaseHistoryFileName = "purchase_history.xml";
                // Product puts the same id in both billerProductId and googlePlayId, so each store
                // id equals the biller's id.
                m.products = new List<ProductInfo> { Product("tibunity.bd10", "10 BlackDollars"),
                    Product("tibunity.bd100", "100 BlackDollars"), Product("tibunity.bd500", "500 BlackDollars") };
            });

            // Music: MasterAudio (kept across scene loads; ui and sfx buses, passive and aggressive playlists) with the
            // AudioManager driving it.
            GameObject audio = new GameObject("MasterAudio");
            DarkTonic.MasterAudio.MasterAudio master = audio.AddComponent<DarkTonic.MasterAudio.MasterAudio>();
            // The bus and playlist names added here are the ones that PlaylistController and
            // AudioManager refer to by name below.
            master.persistBetweenScenes = true;
            master.groupBuses.Add(new DarkTonic.MasterAudio.GroupBus { busName = "ui" });
            master.groupBuses.Add(new DarkTonic.MasterAudio.GroupBus { busName = "sfx" });
            master.musicPlaylists.Add(new DarkTonic.MasterAudio.MasterAudio.Playlist { playlistName = "passive" });
            master.musicPlaylists.Add(new DarkTonic.MasterAudio.MasterAudio.Playlist { playlistName = "aggressive" });
            // Starts with the passive playlist, the same name AudioManager is given as
            // passivePlaylistName.
            audio.AddComponent<DarkTonic.MasterAudio.PlaylistController>().startPlaylistName = "passive";
            Prefab.Live<AudioManager>("AudioManager", audio.transform, a =>
            {
                // Must match the playlistName values added to MasterAudio above; these are plain
                // string lookups, and a typo gives no compile-time error.
                a.passivePlaylistName = "passive";
                a.agressivePlaylistName = "aggressive";
                a.hostileTerritoryDelay = 30f;
            });

            // The space background behind the map (kept across scene loads with it): a camera with a rotating skybox,
            // or a solid colour; rift variants.
            Prefab.Live<SkyboxManager>("SkyboxManager", map.transform, s =>
            {
                GameObject cam = new GameObject("SkyboxCamera");
                cam.transform.parent = s.transform;
                s.skyboxCamera = cam.AddComponent<Camera>();
                s.skybox = cam.AddComponent<Skybox>();
                s.skyboxTweener = cam.AddComponent<TweenRotation>();
                // The tween turns the skybox camera toward 360 degrees about Y over a duration of
                // 600 and loops, giving the background its slow turn.
                s.skyboxTweener.to = new Vector3(0, 360, 0);
                s.skyboxTweener.duration = 600f;
                s.skyboxTweener.style = UITweener.Style.Loop;
                // Shader.Find gives null for a shader that is not in the build, and a Material
                // cannot be made from null.
                s.normalSkyboxMaterial = new Material(Shader.Find("Skybox/Space"));
                s.riftSkyboxMaterial = new Material(Shader.Find("Skybox/Rift"));
                // The skybox starts on the normal material; the rift material and texture are only
                // held for SkyboxManager.
                s.skybox.material = s.normalSkyboxMaterial;
                s.normalTexture = new Texture2D(1024, 1024);
                s.riftTexture = new Texture2D(1024, 1024);
                s.backgroundColor = new Color(0.02f, 0.02f, 0.08f, 1f);
            });
        }

        private static ProductInfo Product(string id, string name)
        {
            // One id serves as both the biller id and the Google Play id.
            return new ProductInfo { billerProductId = id, productName = name, googlePlayId = id };
        }

        /// <summary>The map tiles' sprite names, as MapSector pushes them.</summary>
        private static readonly string[] MapLayers =
        {
            "map_sector_red", "map_sector_orange", "map_sector_blue", "map_sector_grey", "map_sector_black",
            "map_line_n", "map_line_ne", "map_line_e", "map_line_se", "map_line_s", "map_line_sw", "map_line_w", "map_line_nw",
            "map_line_n_on", "map_line_ne_on", "map_line_e_on", "map_line_se_on", "map_line_s_on", "map_line_sw_on",
            "map_line_w_on", "map_line_nw_on", "map_planet", "map_border_blue", "map_border_red", "map_border_grey",
            "map_my_sector_a", "map_in_course_a", "map_garrison", "map_starport", "map_invasion_pirate", "map_invasion_wyrd",
            "map_invasion_heteroclite", "map_asteroid_rock", "map_asteroid_metal", "map_asteroid_ice",
            "map_asteroid_radioactive", "map_asteroid_darkmatter", "map_engagement",
        };

        /// <summary>The map atlas: a blank texture with a 64 px cell per layer sprite.</summary>
        private static UIAtlas MapAtlas()
        {
            // The atlas is built on a fresh prefab object rather than an asset, and its texture is
            // left blank.
            UIAtlas atlas = EngineHost.CreatePrefab("MapAtlas").AddComponent<UIAtlas>();
            atlas.spriteMaterial = new Material(Shader.Find("Unlit"));
            atlas.spriteMaterial.mainTexture = new Texture2D(1024, 1024);
            // Cells run 16 to a row across the 1024 px texture: x = i % 16 * 64 and y = i / 16 *
            // 64. For example, map_engagement at index 37 gets x 320 and y 128. At most 256 layers
            // fit in the texture.
            for (int i = 0; i < MapLayers.Length; i++)
                atlas.spriteList.Add(new UISpriteData { name = MapLayers[i], x = i % 16 * 64, y = i / 16 * 64, width = 64, height = 64 });
            return atlas;
        }

        private static WebFileDefinition WebFile(string alias, string file)
        {
            // Every web file is cached, with a refresh interval of 600.
            return new WebFileDefinition { fileAlias = alias, fileUrl = Url(file), isCached = true, refreshInterval = 600 };
        }

        /// <summary>A file:// URL of a file the host serves from its web folder (or an absolute path).</summary>
        public static string Url(string file)
        {
            return new Uri(Path.Combine(Host.webFolder, file)).AbsoluteUri;
        }

        private static SceneInfo SceneInfo(string alias, int buildIndex)
        {
            // The path follows the alias, for example Assets/Scenes/login.unity for "login".
            SceneInfo info = new SceneInfo { sceneAlias = alias, scenePath = "Assets/Scenes/" + alias + ".unity" };
            // The build index is set through Prefab.SetField by the field name _sceneBuildIndex,
            // not in the initializer. The name must match SceneInfo's field exactly.
            Prefab.SetField(info, "_sceneBuildIndex", buildIndex);
            return info;
        }
    }
}
