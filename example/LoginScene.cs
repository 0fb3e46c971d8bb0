using System;
using MisaTix.Unity;
using MisaTix.Unity.Login;
using PathologicalGames;
using Spellbook.Unity.SBUI;
using UnityEngine;

namespace MisaTix.Example
{
    /// <summary>
    /// The login scene: the message of the day, then the login or the account creation window. The buttons that
    /// switch windows and the windows' own buttons are wired here, as the scene would have them.
    /// </summary>
    public static class LoginScene
    {
        /// <summary>
        /// The login and account creation windows are built hidden, so only the message of the day
        /// shows at first. Buttons are wired only after all three windows exist, because each
        /// Switch call needs both of its windows.
        /// </summary>
        public static void Build()
        {
            Transform root = UiRoot("UIRoot");
            MotdWindow motd = Prefab.Live<MotdWindow>("MotdWindow", root);
            LoginWindow login = Prefab.Live<LoginWindow>("LoginWindow", root, w =>
            {
                w.knownCharacters = KnownCharacters(w.transform);
                ServerSelectButton[] servers = ServerButtons(w.transform);
                // ServerButtons always returns exactly five buttons, so indexes 0 to 4 are in
                // range; a sixth field would need a longer array there.
                w.server0 = servers[0];
                w.server1 = servers[1];
                w.server2 = servers[2];
                w.server3 = servers[3];
                w.server4 = servers[4];
            });
            CreateAccountWindow create = Prefab.Live<CreateAccountWindow>("CreateAccountWindow", root, w =>
            {
                ServerSelectButton[] servers = ServerButtons(w.transform);
                w.server0 = servers[0];
                w.server1 = servers[1];
                w.server2 = servers[2];
                w.server3 = servers[3];
                w.server4 = servers[4];
            });
            // At most one window is active at a time: Switch hides one window and shows another,
            // and it starts from these two being hidden.
            login.gameObject.SetActive(false);
            create.gameObject.SetActive(false);

            // The login button is a field the message window already has, so its existing onClick
            // is used instead of a new button made by Button.
            EventDelegate.Add(motd.loginButton.onClick, () => Switch(motd, login));
            Button(motd.transform, "CreateAccountButton", () => Switch(motd, create));
            // Exit belongs to an ExitApplication component added to the message window's object,
            // so it exists only as long as that window does.
            Button(motd.transform, "ExitButton", motd.gameObject.AddComponent<ExitApplication>().Exit);
            Button(motd.transform, "TutorialButton", motd.OpenTutorial);
            Button(motd.transform, "ForumsButton", motd.OpenForums);
            Button(motd.transform, "WikiButton", motd.OpenWiki);
            Button(login.transform, "LoginButton", login.OnLoginButtonClicked);
            Button(login.transform, "BackButton", () => Switch(login, motd));
            Button(create.transform, "CreateButton", create.OnCreateNewAccount);
            Button(create.transform, "BackButton", () => Switch(create, motd));
        }

        /// <summary>A UI root with its camera, as each scene has one.</summary>
        public static Transform UiRoot(string name)
        {
            GameObject root = new GameObject(name);
            root.AddComponent<SBUIRoot>().managedScale = true;
            root.AddComponent<UIPanel>();
            GameObject cam = new GameObject("Camera");
            cam.transform.parent = root.transform;
            cam.AddComponent<Camera>();
            cam.AddComponent<UICamera>();
            return root.transform;
        }

        /// <summary>
        /// The BoxCollider is what NGUI's UICamera raycast hits. Without it the UIButton never
        /// receives a click.
        /// </summary>
        public static GameObject Button(Transform parent, string name, EventDelegate.Callback onClick)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            go.AddComponent<BoxCollider>();
            EventDelegate.Add(go.AddComponent<UIButton>().onClick, onClick);
            return go;
        }

        /// <summary>
        /// If from and to are the same component, the window ends up active, because the hide runs
        /// first and the show second.
        /// </summary>
        private static void Switch(Component from, Component to)
        {
            from.gameObject.SetActive(false);
            to.gameObject.SetActive(true);
        }

        private static ServerSelectButton[] ServerButtons(Transform window)
        {
            ServerSelectButton[] buttons = new ServerSelectButton[5];
            for (int i = 0; i < buttons.Length; i++)
            {
                // The objects are named server0 to server4, the same order as the windows' server0
                // to server4 fields.
                buttons[i] = Prefab.Live<ServerSelectButton>("server" + i, window);
                // Toggles that share a nonzero NGUI group are exclusive: turning one server on
                // turns the others in group 1 off.
                buttons[i].GetComponent<UIToggle>().group = 1;
                buttons[i].gameObject.AddComponent<BoxCollider>();
            }
            return buttons;
        }

        /// <summary>The saved-character cards: a grid with its pool, inside a scroll view.</summary>
        private static KnownServerCharacters KnownCharacters(Transform window)
        {
            UIScrollView view = Prefab.Live<UIScrollView>("Characters", window);
            return Prefab.Live<KnownServerCharacters>("knownCharacters", view.transform, k =>
            {
                k.gameObject.AddComponent<UIGrid>();
                k.gameObject.AddComponent<SpawnPool>();
                // Group 2 keeps the character cards separate from the server buttons' group 1, so
                // picking a card never turns a server off.
                k.characterCardToggleGroup = 2;
                k.prefCharacterCard = Prefab.Asset<CharacterCell>("CharacterCard", c => c.gameObject.AddComponent<BoxCollider>());
            });
        }
    }
}
