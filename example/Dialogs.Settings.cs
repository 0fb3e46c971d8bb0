/*
 * Builds the runtime wiring of the system menu, the settings window, the two scale dialogs and the
 * screen report by adding child objects, NGUI toggles, colliders and event delegates.
 * SetupSettingsWindow creates six pages under a "Pages" object and one tab per page under "Tabs";
 * selecting a tab's menu group calls that page's Show, deselecting it calls Hide, and two tabs
 * also get a tweened menu that shows one filter section at a time. The small helpers below build
 * the pieces: tabs, page strips, the sort list, the name lists, relationship switches and switch
 * parts. Order matters at the end: RelationSwitches creates bare switches that SwitchParts then
 * completes, and only after that are the filter sections and every page deactivated.
 */
using System;
using System.Collections.Generic;
using MisaTix.Unity;
using MisaTix.Unity.SettingsUI;
using MisaTix.Unity.UI;
using UnityEngine;

namespace MisaTix.Example
{
    /// <summary>
    /// The system menu, the settings window with its pages, the scale dialogs and the screen report: what their
    /// prefabs hold beyond the prefab helper's children.
    /// </summary>
    public static partial class Dialogs
    {
        /// <summary>Toggle groups: the settings tabs, the social page's chat windows, the entity-list pages, the sort cells.</summary>
        private const int SettingsTabs = 40;
        /// <summary>
        /// Each strip gets its own toggle group number, so that choosing a chat window or a column
        /// never deselects a settings tab or a sort cell; the waypoints keypad uses group 21, apart
        /// from all four.
        /// </summary>
        private const int ChatWindows = 41;
        private const int EntityListPages = 42;
        private const int SortCells = 43;

        /// <summary>
        /// Exactly 22 names, one per sort cell. Each name is used as the cell object's name, as the
        /// field name passed to Prefab.SetField, and, with its first letter raised, as the cell's
        /// filter name, so "capturePoint" becomes "CapturePoint". Every entry must be non-empty
        /// because SortCell reads its first character.
        /// </summary>
        private static readonly string[] SortCellFields =
        {
            "shipSelf", "shipFriend", "shipEnemy", "shipNeutral", "fighterSelf", "fighterFriend", "fighterEnemy", "fighterNeutral",
            "repairDroneSelf", "repairDroneFriend", "repairDroneEnemy", "repairDroneNeutral", "asteroid", "capturePoint", "cargo",
            "defensePlatform", "garrison", "intradictor", "mines", "npc", "planet", "starPort",
        };

        /// <summary>
        /// The UI scale the scale dialogs edit, beside the persistent UIScaleManager (call while its object is
        /// inactive, so the alias is set when it registers).
        /// </summary>
        public static void UserInterfaceScaler(GameObject go)
        {
            // The alias "UserInterface" is the same string SetupUnifiedScaleDialog assigns to
            // uiScalerAlias, which is how that dialog finds this scaler; the two must stay equal.
            UserInterfaceScaler scaler = go.AddComponent<UserInterfaceScaler>();
            scaler.alias = "UserInterface";
            scaler.dialogTitle = "UI Scale";
            scaler.min = 0.5f;
            scaler.max = 1.5f;
        }

        private static void SetupSystemDialog(SystemDialog dialog)
        {
            // The system menu's only control here is the button that opens the settings window.
            LoginScene.Button(dialog.transform, "SettingsButton", dialog.ShowSettingsWindow);
        }

        /// <summary>
        /// Tabs (each a menu group whose toggle shows its page, two with a tweened menu of filter sections), the
        /// pages, and the window's buttons.
        /// </summary>
        private static void SetupSettingsWindow(SettingsWindow window)
        {
            window.gameObject.AddComponent<UIToggle>();
            // Every direct child of Pages is deactivated at the end of this method, so a page
            // becomes visible only when its tab's selection calls Show.
            Transform pages = Empty(window.transform, "Pages");
            Transform tabs = Empty(window.transform, "Tabs");

            ListMenuOptionSystem system = Prefab.Child<ListMenuOptionSystem>(pages, "SystemPage");
            // The page's filter view model comes from its "filters" child, and the four section
            // roots are read from that model's sub-objects. They are handed to FilterSections for
            // the tab's menu and deactivated at the end.
            ListMenuOptionEventLog eventLog = Prefab.Child<ListMenuOptionEventLog>(pages, "EventLogPage", p =>
            {
                p.dataContext = Prefab.Child<GameEventsFilterViewModel>(p.transform, "filters");
                p.unitFiltersRoot = p.dataContext.combatFilters.unitFilters.gameObject;
                p.attackFiltersRoot = p.dataContext.combatFilters.attackFilters.gameObject;
                p.chatFiltersRoot = p.dataContext.chatFilters.gameObject;
                p.miscFiltersRoot = p.dataContext.miscFilters.gameObject;
            });
            // Same filter setup as the event log page, plus a strip of seven chat-window toggles
            // in group ChatWindows. Universe is the default page, and its binding is hooked to
            // onChange, so it runs on any change of that toggle, including selection from code.
            // The other six bind only through a button click.
            ListMenuOptionSocial social = Prefab.Child<ListMenuOptionSocial>(pages, "SocialPage", p =>
            {
                p.dataContext = Prefab.Child<GameEventsFilterViewModel>(p.transform, "filters");
                p.unitFiltersRoot = p.dataContext.combatFilters.unitFilters.gameObject;
                p.attackFiltersRoot = p.dataContext.combatFilters.attackFilters.gameObject;
                p.chatFiltersRoot = p.dataContext.chatFilters.gameObject;
                p.miscFiltersRoot = p.dataContext.miscFilters.gameObject;
                Transform windows = Empty(p.transform, "ChatWindows");
                p.defaultPage = PageToggle(windows, "Universe", ChatWindows, null);
                EventDelegate.Add(p.defaultPage.onChange, p.BindUniverseChatWindowSettings);
                PageToggle(windows, "Server", ChatWindows, p.BindServerChatWindowSettings);
                PageToggle(windows, "Sector", ChatWindows, p.BindSectorChatWindowSettings);
                PageToggle(windows, "Corp", ChatWindows, p.BindCorpChatWindowSettings);
                PageToggle(windows, "Alliance", ChatWindows, p.BindAllianceChatWindowSettings);
                PageToggle(windows, "Market", ChatWindows, p.BindMarketChatWindowSettings);
                PageToggle(windows, "Events", ChatWindows, p.BindEventsChatWindowSettings);
            });
            // The Global toggle is the default page and shows the global list settings on any
            // change of its state. Columns A to D each show their column's sort list when clicked,
            // and all four use the single sort controller built here.
            ListMenuOptionEntityLists entityLists = Prefab.Child<ListMenuOptionEntityLists>(pages, "EntityListsPage", p =>
            {
                p.dataContext = Prefab.Child<EntityListSettingsViewModel>(p.transform, "globalListSettings");
                p.globalListSettingsRoot = p.dataContext.gameObject;
                p.filterSortController = SortController(p.transform);
                Transform columns = Empty(p.transform, "Columns");
                p.defaultPage = PageToggle(columns, "Global", EntityListPages, null);
                EventDelegate.Add(p.defaultPage.onChange, p.ShowGlobalEntityListSettings);
                PageToggle(columns, "ColumnA", EntityListPages, p.ShowColumnSortA);
                PageToggle(columns, "ColumnB", EntityListPages, p.ShowColumnSortB);
                PageToggle(columns, "ColumnC", EntityListPages, p.ShowColumnSortC);
                PageToggle(columns, "ColumnD", EntityListPages, p.ShowColumnSortD);
            });
            // One name cell asset is built and shared as the item prefab of both the friends list
            // and the ignore list.
            GameObject nameCell = NameCell();
            ListMenuOptionStringFilters friends = NamesPage(pages, "FriendsPage", ListMenuOptionStringFilters.StringFilterCollectionType.FriendsList, nameCell);
            ListMenuOptionStringFilters ignored = NamesPage(pages, "IgnorePage", ListMenuOptionStringFilters.StringFilterCollectionType.IgnoreList, nameCell);

            // The System tab is the only tab marked startsActive, so it is the one selected when
            // the window first opens.
            window.defaultTab = Tab(tabs, "SystemTab", system.Show, system.Hide).GetComponent<UIToggle>();
            window.defaultTab.startsActive = true;
            // Only the event log and social tabs get a filter-section menu; the other four tabs
            // only show and hide their page.
            SettingsUIToggleMenuGroup eventLogTab = Tab(tabs, "EventLogTab", eventLog.Show, eventLog.Hide);
            FilterSections(eventLogTab, eventLog.unitFiltersRoot, eventLog.attackFiltersRoot, eventLog.chatFiltersRoot, eventLog.miscFiltersRoot);
            SettingsUIToggleMenuGroup socialTab = Tab(tabs, "SocialTab", social.Show, social.Hide);
            FilterSections(socialTab, social.unitFiltersRoot, social.attackFiltersRoot, social.chatFiltersRoot, social.miscFiltersRoot);
            Tab(tabs, "EntityListsTab", entityLists.Show, entityLists.Hide);
            Tab(tabs, "FriendsTab", friends.Show, friends.Hide);
            Tab(tabs, "IgnoreTab", ignored.Show, ignored.Hide);

            LoginScene.Button(window.transform, "SaveButton", window.SaveSettings);
            LoginScene.Button(window.transform, "ResetButton", window.ResetAllSettings);
            LoginScene.Button(window.transform, "DevServerButton", window.LogIntoDevServer);
            LoginScene.Button(window.transform, "ScaleButton", window.ShowUiScaleDialog);
            LoginScene.Button(window.transform, "CloseButton", window.Hide);

            // This must run before SwitchParts: the switches it creates have no onLabel yet, and
            // SwitchParts completes exactly those. Switches that already have an onLabel are
            // skipped, so a second pass changes nothing.
            RelationSwitches(window);
            SwitchParts(window);
            // All eight sections start hidden; a section becomes visible through its menu option's
            // activate list.
            foreach (GameObject section in new[] { eventLog.unitFiltersRoot, eventLog.attackFiltersRoot, eventLog.chatFiltersRoot,
                         eventLog.miscFiltersRoot, social.unitFiltersRoot, social.attackFiltersRoot, social.chatFiltersRoot, social.miscFiltersRoot })
                section.SetActive(false);
            // Iterating a Transform visits its direct children, so this covers all six pages and
            // nothing nested below them.
            foreach (Transform page in pages)
                page.gameObject.SetActive(false);
        }

        private static void SetupUnifiedScaleDialog(UnifiedScaleDialog dialog)
        {
            // These aliases tie the dialog to scalers registered under the same names, such as the
            // "UserInterface" scaler made by UserInterfaceScaler.
            dialog.uiScalerAlias = "UserInterface";
            dialog.entityListScalerAlias = "EntityList";
            // Chat and event-log font sizes share one range, 10 to 30, with the default 20 in the
            // middle.
            dialog.minChatFontSize = 10;
            dialog.maxChatFontSize = 30;
            dialog.defaultChatFontSize = 20;
            dialog.minEventLogFontSize = 10;
            dialog.maxEventLogFontSize = 30;
            dialog.defaultEventLogFontSize = 20;
            LoginScene.Button(dialog.transform, "UiScaleDefaultButton", dialog.OnUiScaleDefaultClicked);
            LoginScene.Button(dialog.transform, "EntityListScaleDefaultButton", dialog.OnEntityListScaleDefaultClicked);
            LoginScene.Button(dialog.transform, "ChatFontSizeDefaultButton", dialog.OnChatFontSizeDefaultClicked);
            LoginScene.Button(dialog.transform, "EventLogFontSizeDefaultButton", dialog.OnEventLogFontSizeDefaultClicked);
            LoginScene.Button(dialog.transform, "CloseButton", dialog.Hide);
        }

        private static void SetupUIScreenScaleControl(UIScreenScaleControl dialog)
        {
            // The next line dereferences uiMultiplierSlider, so the Fill call must leave that
            // field set or this setup throws.
            Prefab.Fill(dialog, 0);
            EventDelegate.Add(dialog.uiMultiplierSlider.onChange, dialog.OnSliderChange);
            LoginScene.Button(dialog.transform, "ResetButton", dialog.ResetToDefault);
            LoginScene.Button(dialog.transform, "CloseButton", dialog.Hide);
        }

        /// <summary>The report, with the debug window's controls that edit the scale manager beneath it.</summary>
        private static void SetupScreenInfoDialog(ScreenInfoDialog dialog)
        {
            Prefab.Fill(dialog, 0);
            // The debug window reuses the dialog's adjustByDpiToggle rather than a toggle of its
            // own. It is assigned inside the initializer, so by the time OnAdjustByDpiChange is
            // subscribed below, the dialog's toggle drives it. The scale height is limited to the
            // range 320 to 1536.
            ScreenManagerDebugWindow debug = Prefab.Child<ScreenManagerDebugWindow>(dialog.transform, "debugWindow", w =>
            {
                w.adjustByDpiToggle = dialog.adjustByDpiToggle;
                w.minScaleHeight = 320;
                w.maxScaleHeight = 1536;
            });
            EventDelegate.Add(debug.uiScaleSlider.onChange, debug.OnScaleSliderChange);
            EventDelegate.Add(debug.adjustByDpiToggle.onChange, debug.OnAdjustByDpiChange);
            LoginScene.Button(debug.transform, "ScaleStyleButton", debug.ToggleScaleStyle);
            LoginScene.Button(dialog.transform, "CloseButton", dialog.Hide);
            // This completes every switch under the report, including any switch inside the debug
            // window.
            SwitchParts(dialog);
        }

        /// <summary>A settings tab: its toggle switches the menu group, whose selection shows the page.</summary>
        private static SettingsUIToggleMenuGroup Tab(Transform parent, string name, EventDelegate.Callback show, EventDelegate.Callback hide)
        {
            SettingsUIToggleMenuGroup tab = Prefab.Child<SettingsUIToggleMenuGroup>(parent, name);
            // NGUI delivers clicks only to objects with a collider, so every clickable object
            // built in this file gets a BoxCollider.
            tab.gameObject.AddComponent<BoxCollider>();
            UIToggle toggle = tab.gameObject.AddComponent<UIToggle>();
            // All tabs share one group, so selecting one turns the others off. OnToggleChanged
            // then selects or deselects the menu group, and that fires the page's Show or Hide.
            toggle.group = SettingsTabs;
            EventDelegate.Add(toggle.onChange, tab.OnToggleChanged);
            EventDelegate.Add(tab.onSelect, show);
            EventDelegate.Add(tab.onDeSelect, hide);
            return tab;
        }

        /// <summary>The tweened menu under a tab: one option per filter section, each showing that section.</summary>
        private static void FilterSections(SettingsUIToggleMenuGroup tab, GameObject units, GameObject attacks, GameObject chat, GameObject misc)
        {
            // The tween scales from (0, 1, 0) to (1, 1, 1) over 0.25 s, so the menu grows out
            // across its width and depth from zero. It is disabled at once so it does not play by
            // itself when created.
            TweenScale tween = Empty(tab.transform, "Sections").gameObject.AddComponent<TweenScale>();
            tween.from = new Vector3(0f, 1f, 0f);
            tween.to = Vector3.one;
            tween.duration = 0.25f;
            tween.enabled = false;
            tab.optionsTween = tween;
            tab.playTween = true;
            // Section parents each option under tab.optionsTween's object, so optionsTween must be
            // assigned before these calls, and the tween then scales all four options together.
            Section(tab, "Units", units);
            Section(tab, "Attacks", attacks);
            Section(tab, "Chat", chat);
            Section(tab, "Misc", misc);
        }

        private static void Section(SettingsUIToggleMenuGroup tab, string name, GameObject shows)
        {
            // Each option belongs to its tab's group and activates exactly one section object.
            SettingsUIToggleMenuOption option = Prefab.Child<SettingsUIToggleMenuOption>(tab.optionsTween.transform, name, o =>
            {
                o.parentGroup = tab;
                o.activate = new List<GameObject> { shows };
            });
            option.gameObject.AddComponent<BoxCollider>();
            option.gameObject.AddComponent<UILabel>().text = name;
        }

        /// <summary>A toggle of a page's own tab strip; a click on it also runs show, when given.</summary>
        private static UIToggle PageToggle(Transform parent, string name, int group, EventDelegate.Callback show)
        {
            // If show is null, the toggle gets no button, so a click only changes toggle state.
            // The callers then hook their default page to onChange instead.
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            go.AddComponent<BoxCollider>();
            UIToggle toggle = go.AddComponent<UIToggle>();
            toggle.group = group;
            if (show != null)
                EventDelegate.Add(go.AddComponent<UIButton>().onClick, show);
            return toggle;
        }

        /// <summary>The sort list of one column: 22 selectable cells in an alphabetically sorted grid, and the move buttons.</summary>
        private static EntityListSortController SortController(Transform parent)
        {
            // The grid sorts its cells by object name and stacks them vertically 40 units apart.
            // With the names in SortCellFields, "asteroid" lands first and "starPort" last.
            EntityListSortController controller = Prefab.Child<EntityListSortController>(parent, "filterSortController", c =>
            {
                c.cellPrefab = Prefab.Asset<EntityListSortCell>("EntityListSortCell");
                c.listRoot = Empty(c.transform, "listRoot").gameObject.AddComponent<UIGrid>();
                c.listRoot.sorting = UIGrid.Sorting.Alphabetic;
                c.listRoot.arrangement = UIGrid.Arrangement.Vertical;
                c.listRoot.cellHeight = 40f;
                // Every cell is stored in the controller field of the same name.
                foreach (string field in SortCellFields)
                    Prefab.SetField(c, field, SortCell(c.listRoot.transform, field));
            });
            LoginScene.Button(controller.transform, "MoveUpButton", controller.OnMoveUpClicked);
            LoginScene.Button(controller.transform, "MoveDownButton", controller.OnMoveDownClicked);
            return controller;
        }

        /// <summary>A sort cell: its sprite and label show the button state; its toggle keeps one cell of the list selected.</summary>
        private static EntityListSortCell SortCell(Transform parent, string field)
        {
            GameObject go = new GameObject(field);
            go.transform.parent = parent;
            go.AddComponent<BoxCollider>();
            UISprite sprite = go.AddComponent<UISprite>();
            EntityListSortCell cell = go.AddComponent<EntityListSortCell>();
            // The filter name is the field name with its first character upper-cased, so
            // "repairDroneSelf" becomes "RepairDroneSelf". The label shows that text.
            cell.filterName = char.ToUpperInvariant(field[0]) + field.Substring(1);
            cell.label = Empty(go.transform, "label").gameObject.AddComponent<UILabel>();
            cell.label.text = cell.filterName;
            // Nothing in this method adds UISelectableButton, so it has to arrive on the object
            // when EntityListSortCell is added; the fields below are set on it without a null
            // check.
            UISelectableButton button = cell.GetComponent<UISelectableButton>();
            button.target = sprite;
            button.buttonLabel = cell.label;
            // Only one sort controller is built, so group SortCells holds just its 22 cells, and
            // selecting one deselects the rest.
            button.toggle = go.AddComponent<UIToggle>();
            button.toggle.group = SortCells;
            button.normalSprite = "cell_normal";
            button.selectedSprite = "cell_selected";
            // onSelected gets a fresh list before the callback is added, so this cell's only
            // selection handler is OnCellSelected.
            button.onSelected = new List<EventDelegate>();
            EventDelegate.Add(button.onSelected, cell.OnCellSelected);
            Prefab.Fill(cell, 2);
            Prefab.Fill(button, 2);
            // The view model is also fetched, not added, so it has to come with EntityListSortCell
            // as well.
            Prefab.Fill(cell.GetComponent<SortedToggleFilterViewModel>(), 2);
            return cell;
        }

        /// <summary>The friends or ignore page: the list of names and its add button.</summary>
        private static ListMenuOptionStringFilters NamesPage(Transform parent, string name, ListMenuOptionStringFilters.StringFilterCollectionType collection, GameObject cell)
        {
            ListMenuOptionStringFilters page = Prefab.Child<ListMenuOptionStringFilters>(parent, name, p =>
            {
                p.collection = collection;
                // Both name pages receive the same cell object as their item prefab.
                p.listController = Prefab.Child<StringFilterListController>(p.transform, "list", c => c.itemPrefab = cell);
            });
            LoginScene.Button(page.transform, "AddButton", page.OnAddClicked);
            return page;
        }

        /// <summary>A name cell: the name input, and a delete button shown while the cell has focus.</summary>
        private static GameObject NameCell()
        {
            // The name input and the delete button both sit under contentView. The input is bound
            // as the data binding's string value, and the delete button is in activateOnGotFocus,
            // so it appears while the cell has focus.
            return Prefab.Asset<StringFilterListCellView>("StringFilterCell", cell =>
            {
                cell.gameObject.AddComponent<BoxCollider>();
                cell.dataBinding = cell.GetComponent<StringFilterDataBinding>();
                cell.contentView = Empty(cell.transform, "contentView").gameObject;
                cell.stringInput = Empty(cell.contentView.transform, "stringInput").gameObject.AddComponent<UIInput>();
                cell.dataBinding.stringValue = cell.stringInput;
                cell.activateOnGotFocus = new List<GameObject> { LoginScene.Button(cell.contentView.transform, "DeleteButton", cell.Delete) };
            }).gameObject;
        }

        /// <summary>Each relationship filter's four switches (self, friend, enemy, neutral) in its table, its name in its label.</summary>
        private static void RelationSwitches(Component root)
        {
            // Passing true also finds filters under inactive objects, which matters for parts of
            // the window that start hidden.
            foreach (RelationshipFilterViewModel filter in root.GetComponentsInChildren<RelationshipFilterViewModel>(true))
            {
                // The label shows the filter object's own name, and the switch prefab is hidden so
                // that only the four switches built here appear.
                filter.filterName.text = filter.name;
                filter.mSwitchPrefab.gameObject.SetActive(false);
                Transform table = filter.optionsRoot.transform;
                filter.selfSwitch = Switch(table, "self");
                filter.friendSwitch = Switch(table, "friend");
                filter.enemySwitch = Switch(table, "enemy");
                filter.neutralSwitch = Switch(table, "neutral");
            }
        }

        private static UISwitchControl Switch(Transform parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            go.AddComponent<UISprite>();
            // The switch is returned straight after Fill and still lacks its knob and labels;
            // SwitchParts supplies them later.
            return Prefab.Fill(go.AddComponent<UISwitchControl>(), 1);
        }

        /// <summary>Each switch's parts: the background sprite on it, the knob, and the ON and OFF labels.</summary>
        private static void SwitchParts(Component root)
        {
            foreach (UISwitchControl s in root.GetComponentsInChildren<UISwitchControl>(true))
            {
                // A set onLabel marks a switch that is already complete, such as one done by an
                // earlier SwitchParts pass.
                if (s.onLabel != null)
                    continue;
                // Switches made by Switch already carry a sprite, which is reused here; other
                // switches get one added.
                UISprite background = s.GetComponent<UISprite>();
                if (background == null)
                    background = s.gameObject.AddComponent<UISprite>();
                background.height = 30;
                background.width = 80;
                // This sets the widget height again, so the widget this lookup returns is also 30
                // high.
                s.GetComponent<UIWidget>().height = 30;
                s.switchBackgroundTarget = background;
                s.switchTarget = Empty(s.transform, "knob").gameObject.AddComponent<UISprite>();
                s.switchTarget.spriteName = "switch_knob";
                s.onLabel = Empty(s.transform, "on").gameObject.AddComponent<UILabel>();
                s.onLabel.text = "ON";
                s.offLabel = Empty(s.transform, "off").gameObject.AddComponent<UILabel>();
                s.offLabel.text = "OFF";
                s.switchSprite = "switch_knob";
                s.onBackgroundSprite = "switch_on";
                s.offBackgroundSprite = "switch_off";
                s.switchPadding = 2;
                s.transitionTime = 0.2f;
                // The background starts on the off sprite, matching a switch that starts in its
                // off state.
                background.spriteName = s.offBackgroundSprite;
            }
        }

        /// <summary>
        /// Builds a bare object under parent, used as a container or as a host for a single
        /// component added right after.
        /// </summary>
        private static Transform Empty(Transform parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            return go.transform;
        }
    }
}
