using System;
using MisaTix.Unity;
using MisaTix.Unity.Map;
using MisaTix.Unity.SettingsUI;
using MisaTix.Unity.UI;
using Spellbook.Unity.SBUI;
using UnityEngine;

namespace MisaTix.Example
{
    /// <summary>
    /// The main game scene: the HUD over the boot scene's sector map. Under "UIRoot": the entity list (four card
    /// columns), the event log, the chat echo list, the info bar, the repair/jump/cancel buttons, the waypoints button
    /// and the log-off button. Beside it: the main camera, EasyTouch (map gestures), the NGUI fall-through object (map
    /// scroll wheel) and the map's grid lines.
    /// </summary>
    public static class MainScene
    {
        /// <summary>Card size in the entity list columns, as the card prefabs would have it.</summary>
        private const int CardWidth = 240;
        private const int CardHeight = 64;

        public static void Build()
        {
            Transform root = LoginScene.UiRoot("UIRoot");

            GameObject main = new GameObject("MainCamera");
            main.tag = "MainCamera";
            Camera camera = main.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 1f;

            Prefab.Live<FallthroughNGUIEventHandler>("MapInput");
            Prefab.Live<AddEasyTouchNGUICameras>("EasyTouch", null, e => e.forLayers = new LayerMask[] { 1 << 5 });

            EntityList(root);
            EventLog(root);
            Prefab.Live<ChatEventListener>("ChatEventListener", root);
            Prefab.Live<InfoBar>("InfoBar", root);
            Buttons(root);
            // The HUD's parts take the UI scale, but for the entity list, which has its own scaler.
            foreach (Transform part in root)
                if (part.GetComponent<Camera>() == null && part.GetComponent<AdjustableScale>() == null)
                    part.gameObject.AddComponent<ScalableUserInterfaceTransform>();
            GridLines();
        }

        /// <summary>The four card columns, each a clipped pooled scroll view, and one card prefab per entity kind.</summary>
        private static void EntityList(Transform root)
        {
            Prefab.Live<PooledEntityListManager>("EntityList", root, m =>
            {
                m.listA = Column(m, "listA", 0);
                m.listB = Column(m, "listB", 1);
                m.listC = Column(m, "listC", 2);
                m.listD = Column(m, "listD", 3);
                m.entityListScaler = m.gameObject.AddComponent<EntityListScaler>();
                m.entityListScaler.alias = "EntityList";
                m.entityListScaler.dialogTitle = "Entity List Scale";
                m.entityListScaler.min = 0.5f;
                m.entityListScaler.max = 2f;
                m.prefAsteroidCard = Card<AsteroidUnitCardCell>("AsteroidCard");
                m.prefCargoCard = Card<CargoUnitCardCell>("CargoCard");
                m.prefDefensePlatformCard = Card<DefensePlatformUnitCardCell>("DefensePlatformCard");
                m.prefFighterCard = Card<FighterUnitCardCell>("FighterCard");
                m.prefGarrisonCard = Card<GarrisonUnitCardCell>("GarrisonCard");
                m.prefIntradictorCard = Card<IntradictorUnitCardCell>("IntradictorCard");
                m.prefMinesCard = Card<MinesUnitCardCell>("MinesCard");
                m.prefNpcCard = Card<NpcUnitCardCell>("NpcCard");
                m.prefPlanetCard = Card<PlanetUnitCardCell>("PlanetCard");
                m.prefRepairDroneCard = Card<RepairDroneUnitCardCell>("RepairDroneCard");
                m.prefShipCard = Card<PlayerShipUnitCardCell>("ShipCard");
                m.prefStarPortCard = Card<StarPortUnitCardCell>("StarPortCard");
            });
        }

        private static UnitCardCellPooledScrollView Column(Component manager, string name, int index)
        {
            UnitCardCellPooledScrollView view = Prefab.Child<UnitCardCellPooledScrollView>(manager, name);
            view.transform.localPosition = new Vector3(index * (CardWidth + 10), 0, 0);
            view.movement = UIScrollView.Movement.Vertical;
            view.contentPivot = UIWidget.Pivot.Top;
            view.cellPadding = new Vector2(0, 4);
            Prefab.Clip(view.panel, CardWidth, 600);
            return view;
        }

        /// <summary>A unit card prefab: its own widget sized as a card, clickable.</summary>
        private static Transform Card<T>(string name) where T : UnitCardCellBase
        {
            return Prefab.Asset<T>(name, c =>
            {
                c.widget = c.GetComponent<UIWidget>();
                c.widget.width = CardWidth;
                c.widget.height = CardHeight;
                c.gameObject.AddComponent<BoxCollider>();
            }).transform;
        }

        /// <summary>
        /// The event log: its scroll view (clipped panel, entry pool) also takes the presses that bring the log to
        /// the front (EventLogTouchHandler).
        /// </summary>
        private static void EventLog(Transform root)
        {
            Prefab.Live<EventLog>("EventLog", root, log =>
            {
                log.prefEventLogEntry = Prefab.Asset<EventLogEntryCell>("EventLogEntry").transform;
                log.eventLogView = Prefab.Child<EventLogScrollView>(log, "eventLogView");
                log.eventLogView.movement = UIScrollView.Movement.Vertical;
                log.eventLogView.contentPivot = UIWidget.Pivot.Top;
                Prefab.Clip(log.eventLogView.panel, 600, 200);
                log.eventLogView.gameObject.AddComponent<BoxCollider>();
                EventLogTouchHandler touch = log.eventLogView.gameObject.AddComponent<EventLogTouchHandler>();
                touch.frontDepth = 100;
                touch.pressedAnchorDef = Anchor(1f, 0);
                touch.normalAnchorDef = Anchor(0.3f, 0);
                touch.minimizedAnchorDef = Anchor(0.1f, 0);
            });
        }

        private static EventLogTouchHandler.AnchorDefinition Anchor(float relative, int absolute)
        {
            EventLogTouchHandler.AnchorDefinition def = new EventLogTouchHandler.AnchorDefinition();
            def.anchor = new UIRect.AnchorPoint(relative);
            def.anchor.absolute = absolute;
            return def;
        }

        /// <summary>
        /// The Tib* buttons: each press-driven button has a sprite in a colour group, so its pressed look shows while
        /// its cooldown runs.
        /// </summary>
        private static void Buttons(Transform root)
        {
            Button<TibButtonBlackDollarRepair>(root, "BlackDollarRepairButton", null);
            Button<TibButtonBuyJump>(root, "EarthJumpButton", b => b.jumpType = TibButtonBuyJump.JumpType.Earth);
            Button<TibButtonBuyJump>(root, "RiftJumpButton", b => b.jumpType = TibButtonBuyJump.JumpType.Rift);
            Button<TibButtonBuyJump>(root, "CorpJumpButton", b => b.jumpType = TibButtonBuyJump.JumpType.Corp);
            Prefab.Live<TibJumpTimer>("JumpTimer", root);
            Button<TibButtonMetalRepair>(root, "MetalRepairButton", null);
            Button<TibButtonStarportRepair>(root, "StarportRepairButton", null);

            TibButtonCancelActiveAction cancel = Prefab.Live<TibButtonCancelActiveAction>("CancelActiveAction", root, c =>
            {
                c.gameObject.AddComponent<UITable>();
                c.cancelAttackButton = CancelButton(c, "cancelAttackButton");
                c.cancelFollowButton = CancelButton(c, "cancelFollowButton");
            });
            LoginScene.Button(root, "RecenterButton", cancel.OnRecenterMap);
            LoginScene.Button(root, "WaypointsButton", () => DialogManager.ShowDialog<WaypointsDialog>(false));

            Prefab.Live<TibProxyDisconnect>("LogoffButton", root, d => d.gameObject.AddComponent<BoxCollider>());
        }

        private static T Button<T>(Transform root, string name, Action<T> setup) where T : Component
        {
            return Prefab.Live<T>(name, root, b =>
            {
                setup?.Invoke(b);
                b.gameObject.AddComponent<BoxCollider>();
                b.gameObject.AddComponent<UISpriteColorGroupController>();
                UISpriteColorGroupControllerEventListener look = b.gameObject.AddComponent<UISpriteColorGroupControllerEventListener>();
                look.pressed = new Color(0.5f, 0.5f, 0.5f, 1f);
                GameObject icon = new GameObject("icon");
                icon.transform.parent = b.transform;
                icon.AddComponent<UISprite>().spriteName = name;
                icon.AddComponent<UISpriteColorGroup>();
            });
        }

        private static SBUIButton CancelButton(Component owner, string name)
        {
            SBUIButton button = Prefab.Child<SBUIButton>(owner, name);
            button.gameObject.AddComponent<UISprite>().spriteName = name;
            button.gameObject.AddComponent<BoxCollider>();
            return button;
        }

        /// <summary>
        /// The map's grid: a line every five sectors across and down, labelled with its sector number, laid over the
        /// boot scene's map as the scene's editor-built lines would be.
        /// </summary>
        private static void GridLines()
        {
            SectorMap map = SectorMap.Instance;
            GameObject grid = new GameObject("GridLines");
            grid.transform.position = map.transform.position;
            GameObject label = EngineHost.CreatePrefab("GridLabel");
            label.AddComponent<TextMesh>();
            label.AddComponent<MeshRenderer>();
            for (int n = 1; n < 16; n++)
            {
                float offset = (n * 5 - 0.5f) * map.tileSize;
                Line(grid.transform, "Row" + n * 5, GridLine.LineAxis.X, new Vector3(0, -offset, 0), label, map.tileSize).BuildLine(n, (n * 5).ToString());
                Line(grid.transform, "Column" + n * 5, GridLine.LineAxis.Y, new Vector3(offset, 0, 0), label, map.tileSize).BuildLine(n, (n * 5).ToString());
            }
        }

        private static GridLine Line(Transform parent, string name, GridLine.LineAxis axis, Vector3 position, GameObject label, float cellSize)
        {
            GridLine line = Prefab.Live<GridLine>(name, parent, g =>
            {
                g.axis = axis;
                g.cellSizeFactor = cellSize;
                g.prefText = label;
            });
            line.transform.localPosition = position;
            return line;
        }
    }
}
