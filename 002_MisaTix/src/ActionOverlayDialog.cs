/*
 * Shows a detail panel for a ship whenever the proxy raises its show-entity-detail event. The
 * handler opens the dialog, fills the labels from the ship, builds up to six action buttons
 * according to the ship's relation to the player, and starts a portrait load. The subscription is
 * made in OnAwake and removed in OnUnRegisterEventHandlers, not in the register hook. Button
 * callbacks capture the ship being shown, so HideButtons runs both before each rebuild and on hide
 * to drop the previous ship's delegates. Toggle buttons poll game state every frame through their
 * change handler to stay in step with it.
 */
using System;
using System.Collections;
using Spellbook.Unity.SBUI;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;
using MisaTix.Library.Entities;
using MisaTix.Unity;
using MisaTix.Unity.UI;
using UnityEngine;

[RequireComponent(typeof (UIWidgetDepthGroupController))]
public class ActionOverlayDialog : DialogBase
{
    /// <summary>
    /// Pixel size passed to the portrait manager when the owner's portrait is loaded.
    /// </summary>
    public int portraitSize = 128;

    /// <summary>
    /// Joined with the numeric ship class in SetContext to form the icon sprite name.
    /// </summary>
    public string shipSpritePrefix = "entity_ship_";

    public UITexture portrait;

    public UILabel title;
    public UILabel subtitle;

    public UILabel shipClass;
    public UILabel level;
    public UILabel levelProgress;
    public UILabel totalXp;

    public UISprite shipIcon;

    public GameObject resourcesRoot;
    public UILabel metals;
    public UILabel organics;
    public UILabel gas;
    public UILabel radioactives;
    public UILabel darkmatter;

    public ActionOverlayDialogButton button_1_1, button_1_2, button_1_3;
    public ActionOverlayDialogButton button_2_1, button_2_2, button_2_3;

    public UIGrid buttonGrid1, buttonGrid2;

    public int baseToggleGroup = 100;

    /// <summary>
    /// Fetched in OnAwake and first used in Start, which Unity runs after Awake, so it is set
    /// before use.
    /// </summary>
    UIWidgetDepthGroupController _depthController;

    /// <summary>
    /// Builds the leaderboard address from the title label's text and the proxy's server id. It
    /// relies on SetContext having put the ship title there; after OnHide the title is empty.
    /// </summary>
    public void ShowLeaderboardPage()
    {
        sbyte serverId = TibProxy.Instance.serverId;
        InlineWebBrowser.Show(WebFiles.GetPlayerLeaderboardUrl(title.text, serverId));
    }

    protected override void OnRegisterEventHandlers()
    {
        // No event handlers used here
    }

    /// <summary>
    /// Removes the handler that OnAwake added, so the subscription lasts from Awake until this hook
    /// runs.
    /// </summary>
    protected override void OnUnRegisterEventHandlers()
    {
        TibProxy.Instance.onShowEntityDetailEvent -= TibProxy_onShowEntityDetailEvent;
    }

    protected override void OnAwake()
    {
        _depthController = GetComponent<UIWidgetDepthGroupController>();

        // Removing before adding keeps a single subscription even if this runs again, so one event
        // never opens and fills the dialog twice.
        TibProxy.Instance.onShowEntityDetailEvent -= TibProxy_onShowEntityDetailEvent;
        TibProxy.Instance.onShowEntityDetailEvent += TibProxy_onShowEntityDetailEvent;

        // Labels start blank so nothing shows before the first ship arrives.
        this.title.text = string.Empty;
        this.subtitle.text = string.Empty;
        this.metals.text = string.Empty;
        this.organics.text = string.Empty;
        this.gas.text = string.Empty;
        this.radioactives.text = string.Empty;
        this.darkmatter.text = string.Empty;
        this.shipIcon.spriteName = string.Empty;
    }

    /// <summary>
    /// Clears the ship's text and icon, then hides the buttons, which also drops the callbacks that
    /// still reference the last ship.
    /// </summary>
    protected override void OnHide()
    {
        base.OnHide();
        this.title.text = string.Empty;
        this.subtitle.text = string.Empty;
        this.level.text = string.Empty;
        this.metals.text = string.Empty;
        this.organics.text = string.Empty;
        this.gas.text = string.Empty;
        this.radioactives.text = string.Empty;
        this.darkmatter.text = string.Empty;
        this.shipIcon.spriteName = string.Empty;

        UnloadPortrait();

        HideButtons();
    }

    private void HideButtons()
    {
        button_1_1.Hide();
        button_1_2.Hide();
        button_1_3.Hide();
        button_2_1.Hide();
        button_2_2.Hide();
        button_2_3.Hide();
    }

    private void Start()
    {
        _depthController.SetToBase();
    }

    /// <summary>
    /// Only ship entities are handled; any other entity type leaves the dialog as it is. The dialog
    /// is shown before SetContext fills it, and the portrait coroutine runs on this component and
    /// loads by the ship owner's name.
    /// </summary>
    private void TibProxy_onShowEntityDetailEvent(object sender, ShowEntityDetailEventArgs e)
    {
        if (e.Source.Type == EntityType.Ship)
        {
            Ship source = (Ship) e.Source;
            Show();
            SetContext(source);
            StartCoroutine(LoadPortrait(source.Player.Name));
        }
    }

    /// <summary>
    /// Fills every label from the ship, rebuilds the buttons for its relation, then lays out both
    /// grids again.
    /// </summary>
    private void SetContext(Ship ship)
    {
        title.text = ship.Title ?? "";
        subtitle.text = ship.SubTitle;

        shipClass.text = ship.Class.ToString();

        // Leveling info
        if (ship.Level <= 400f)
        {
            // Example: level 12.37 gives nextLevel 13, and the shown figure is LevelXP[13] minus
            // the ship's XP. LevelHelper.LevelXP must hold an entry at (int)Level + 1, which is
            // index 401 for level 400.
            int nextLevel = (int) ship.Level + 1;
            int xpNextLevel = LevelHelper.LevelXP[nextLevel] - ship.XP;

            level.text = string.Format("LVL {0:F2}", ship.Level);
            // With the ###,### pattern, 1234567 prints as 1,234,567 and 0 prints as no digits at
            // all.
            levelProgress.text = string.Format("{0:###,###} XP to Level {1}", xpNextLevel, nextLevel);
        }
        else
        {
            // Levels above 400 get no next-level line and are tagged as max.
            level.text = string.Format("LVL {0:F2} (MAX)", ship.Level);
            levelProgress.text = string.Empty;
        }
        totalXp.text = string.Format("{0:###,###} Total Xp", ship.XP);

        metals.text = string.Format("{0}", ship.Metals);
        organics.text = string.Format("{0}", ship.Organics);
        gas.text = string.Format("{0}", ship.Gas);
        radioactives.text = string.Format("{0}", ship.Radioactives);
        darkmatter.text = string.Format("{0}", ship.DarkMatter);
        // Example: a class whose numeric value is 3 gives the sprite name entity_ship_3.
        shipIcon.spriteName = string.Format("{0}{1}", shipSpritePrefix, (int) ship.Class);

        // Icon tints for the toggle buttons: activeColor for attack, temp for follow.
        Color activeColor = new Color(220/255f, 45/255f, 70/255f, 1);
        Color temp = new Color(122/255f, 62/255f, 126/255f, 1);

        // Hiding all six first removes the click delegates and toggle callbacks bound to the
        // previously shown ship. AddOnClickDelegate adds rather than replaces, so without this
        // step a click would also act on the old ship.
        HideButtons();

        // A relation not listed here leaves all six buttons hidden.
        switch (ship.Relation)
        {
            // For the player's own ship, repair and inventory act on MyShip rather than on the
            // captured ship, and the third slot of the first row stays hidden.
            case RelationType.SELF:
                button_1_1
                    .Show("REPAIR", "gen_repair")
                    .SetIconColors(Color.white, Color.black, Color.white, Color.clear)
                    .AddOnClickDelegate(() => { TibProxy.gameState.DoRepair(TibProxy.gameState.MyShip); });

                button_1_2
                    .Show("INVENTORY", "gen_gear")
                    .SetIconColors(Color.white, Color.black, Color.white, Color.clear)
                    .AddOnClickDelegate(() => { DialogManager.ShowDialog<ItemManagementDialog>(TibProxy.gameState.MyShip, ItemManagementDialog.DisplayMode.Inventory); });

                button_1_3.Hide();

                button_2_1
                    .Show("MY INFO", "gen_scan")
                    .SetIconColors(Color.white, Color.black, Color.white, Color.clear)
                    .AddOnClickDelegate(() => { DialogManager.ShowDialog<ShipDetailsDialog>(ship); });

                button_2_2
                    .Show("AUCTION", "gen_auction")
                    .SetIconColors(Color.white, Color.black, Color.white, Color.clear)
                    .AddOnClickDelegate(() => { DialogManager.ShowDialog<AuctionHouseDialog>(false); });

                button_2_3
                    .Show("JETTISON", "gen_jettison")
                    .SetIconColors(Color.white, Color.black, Color.white, Color.clear)
                    .AddOnClickDelegate(() => { DialogManager.ShowDialog<JettisonResourcesDialog>(false); });
                break;

            case RelationType.FRIEND:
                button_1_1
                    .Show("REPAIR", "gen_repair")
                    .SetIconColors(Color.white, Color.black, Color.white, Color.clear)
                    .AddOnClickDelegate(() => { TibProxy.gameState.DoRepair(ship); });

                // The second SetIconColors call overrides the first, so this icon uses the white
                // and black scheme. InitializeToggleState puts the toggle in group 0 with the
                // current follow state; switching it on calls DoFollow(ship) and switching it off
                // calls DoFollow(null).
                button_1_2
                    .Show("FOLLOW", "gen_follow", true)
                    .SetIconColors(temp, temp, temp, Color.clear).SetIconColors(Color.white, Color.black, Color.white, Color.clear)
                    .InitializeToggleState(0, TibProxy.gameState.MyFollowTarget == ship,
                        () => { TibProxy.gameState.DoFollow(ship); },
                        () => { TibProxy.gameState.DoFollow(null); })
                    .SetHandleToggleChange((btn) =>
                    {
                        // Runs every frame from the button's Update and re-reads MyFollowTarget,
                        // so a follow target changed elsewhere updates the toggle. SetToggleState
                        // suppresses the toggle callbacks, so this sync does not call DoFollow
                        // again.
                        bool state = TibProxy.gameState.MyFollowTarget == ship;
                        btn.SetToggleState(state);
                    });

                button_1_3
                    .Show("REPORT", "gen_danger")
                    .SetIconColors(Color.white, Color.black, Color.white, Color.clear)
                    .AddOnClickDelegate(() => { TibReport.Open(ship.Player.Name, string.Empty); });

                button_2_1
                    .Show("INFO", "gen_scan")
                    .SetIconColors(Color.white, Color.black, Color.white, Color.clear)
                    .AddOnClickDelegate(() => { DialogManager.ShowDialog<ShipDetailsDialog>(ship); });

                button_2_2
                    .Show("TRANSFER", "gen_trade")
                    .SetIconColors(Color.white, Color.black, Color.white, Color.clear)
                    .AddOnClickDelegate(() => { DialogManager.ShowDialog<TransferResourcesDialog>(ship); });

                button_2_3
                    .Show("TRADE", "gen_shopping")
                    .SetIconColors(Color.white, Color.black, Color.white, Color.clear)
                    .AddOnClickDelegate(() =>
                    {
                        // All open dialogs are closed before the trade dialog opens for the ship's
                        // player.
                        DialogManager.CloseAllDialogs();
                        DialogManager.ShowDialog<TradeDialog>(ship.Player);
                    });
                break;

            case RelationType.Enemy:
                // The attack toggle works like follow: on targets this ship, off clears the attack
                // target, and the per-frame handler mirrors MyAttackTarget.
                button_1_1
                    .Show("ATTACK", "gen_attack", true)
                    .SetIconColors(activeColor, activeColor, activeColor, Color.clear)
                    .InitializeToggleState(0, TibProxy.gameState.MyAttackTarget == ship,
                        () => { TibProxy.gameState.DoAttack(ship); },
                        () => { TibProxy.gameState.DoAttack(null); })
                    .SetHandleToggleChange((btn) =>
                    {
                        bool state = TibProxy.gameState.MyAttackTarget == ship;
                        btn.SetToggleState(state);
                    });

                button_1_2
                    .Show("FOLLOW", "gen_follow", true)
                    .SetIconColors(temp, temp, temp, Color.clear)
                    .InitializeToggleState(0, TibProxy.gameState.MyFollowTarget == ship,
                        () => { TibProxy.gameState.DoFollow(ship); },
                        () => { TibProxy.gameState.DoFollow(null); })
                    .SetHandleToggleChange((btn) =>
                    {
                        bool state = TibProxy.gameState.MyFollowTarget == ship;
                        btn.SetToggleState(state);
                    });

                button_1_3
                    .Show("REPAIR", "gen_repair")
                    .SetIconColors(Color.white, Color.black, Color.white, Color.clear)
                    .AddOnClickDelegate(() => { TibProxy.gameState.DoRepair(ship); });

                button_2_1
                    .Show("INFO", "gen_scan")
                    .SetIconColors(Color.white, Color.black, Color.white, Color.clear)
                    .AddOnClickDelegate(() => { DialogManager.ShowDialog<ShipDetailsDialog>(ship); });

                button_2_2
                    .Show("TRANSFER", "gen_trade")
                    .SetIconColors(Color.white, Color.black, Color.white, Color.clear)
                    .AddOnClickDelegate(() => { DialogManager.ShowDialog<TransferResourcesDialog>(ship); });

                button_2_3
                    .Show("TRADE", "gen_shopping")
                    .SetIconColors(Color.white, Color.black, Color.white, Color.clear)
                    .AddOnClickDelegate(() =>
                    {
                        DialogManager.CloseAllDialogs();
                        DialogManager.ShowDialog<TradeDialog>(ship.Player);
                    });
                break;

            case RelationType.OwnedByEnemy:
                // Same layout as for an enemy except slot three offers report instead of repair.
                // Here the pressed icon tint is black, and SetState applies the pressed or normal
                // look again from MyAttackTarget after the toggle is set up.
                button_1_1
                    .Show("ATTACK", "gen_attack", true)
                    .SetIconColors(activeColor, Color.black, activeColor, Color.clear)
                    .InitializeToggleState(0, TibProxy.gameState.MyAttackTarget == ship,
                        () => { TibProxy.gameState.DoAttack(ship); },
                        () => { TibProxy.gameState.DoAttack(null); })
                    .SetHandleToggleChange((btn) =>
                    {
                        bool state = TibProxy.gameState.MyAttackTarget == ship;
                        btn.SetToggleState(state);
                    })
                    .SetState(TibProxy.gameState.MyAttackTarget == ship ? SBUIButtonComponent.State.Pressed : SBUIButtonComponent.State.Normal);

                button_1_2
                    .Show("FOLLOW", "gen_follow", true)
                    .SetIconColors(temp, temp, temp, Color.clear)
                    .InitializeToggleState(0, TibProxy.gameState.MyFollowTarget == ship,
                        () => { TibProxy.gameState.DoFollow(ship); },
                        () => { TibProxy.gameState.DoFollow(null); })
                    .SetHandleToggleChange((btn) =>
                    {
                        bool state = TibProxy.gameState.MyFollowTarget == ship;
                        btn.SetToggleState(state);
                    });

                button_1_3
                    .Show("REPORT", "gen_danger")
                    .SetIconColors(Color.white, Color.black, Color.white, Color.clear)
                    .AddOnClickDelegate(() => { TibReport.Open(ship.Player.Name, string.Empty); });

                button_2_1
                    .Show("INFO", "gen_scan")
                    .SetIconColors(Color.white, Color.black, Color.white, Color.clear)
                    .AddOnClickDelegate(() => { DialogManager.ShowDialog<ShipDetailsDialog>(ship); });

                button_2_2
                    .Show("TRANSFER", "gen_trade")
                    .SetIconColors(Color.white, Color.black, Color.white, Color.clear)
                    .AddOnClickDelegate(() => { DialogManager.ShowDialog<TransferResourcesDialog>(ship); });

                button_2_3
                    .Show("TRADE", "gen_shopping")
                    .SetIconColors(Color.white, Color.black, Color.white, Color.clear)
                    .AddOnClickDelegate(() =>
                    {
                        DialogManager.CloseAllDialogs();
                        DialogManager.ShowDialog<TradeDialog>(ship.Player);
                    });
                break;
        }

        // Lays out each grid again after buttons were shown or hidden.
        buttonGrid1.Reposition();
        buttonGrid2.Reposition();
    }

    /// <summary>
    /// Waits until the portrait manager's coroutine has loaded the player's portrait into the
    /// portrait texture at portraitSize, then logs.
    /// </summary>
    private IEnumerator LoadPortrait(string playerName)
    {
        yield return
            StartCoroutine(
                PreInstantiatedSingleton<PortraitManager>.Instance.LoadPortrait(playerName,
                    portraitSize, portrait));
        this.LogD("Portrait has been loaded");
    }

    private void UnloadPortrait()
    {
    }
}
