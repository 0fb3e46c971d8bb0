/*
 * Wires the ship overlay, the item dialogs and three close-only dialogs in code. Each Setup method
 * looks up or builds the dialog's parts, sets prefabs, sizes and toggle groups, and hooks buttons
 * to dialog methods through EventDelegate. The helpers at the end are shared: ItemButton gives a
 * Spellbook button a collider and a callback, ItemsTab and EngineeringTab do the same for grouped
 * tabs, DetailsList builds a card's text list, FilterToggle wires the management filters, and
 * NoChild strips a child and clears its field. Several Setup methods pass a lambda to Prefab.Child
 * or Prefab.Asset and then keep working on the returned part, so fields read later must be set by
 * then.
 */
using MisaTix.Library;
using PathologicalGames;
using Spellbook.Unity.SBUI;
using UnityEngine;

namespace MisaTix.Example
{
    /// <summary>
    /// The ship overlay and the item dialogs (management, details, engineering, select, jettison) and the
    /// dialogs the overlay opens.
    /// </summary>
    public static partial class Dialogs
    {
        /// <summary>
        /// Six overlay buttons in two grids of three, named by grid and place, plus a leaderboard
        /// button and a close button.
        /// </summary>
        private static void SetupActionOverlayDialog(ActionOverlayDialog dialog)
        {
            dialog.buttonGrid1 = Prefab.Child<UIGrid>(dialog, "buttonGrid1");
            dialog.buttonGrid2 = Prefab.Child<UIGrid>(dialog, "buttonGrid2");
            // Each button is looked up under its own grid, three per grid.
            dialog.button_1_1 = OverlayButton(dialog.buttonGrid1, "button_1_1");
            dialog.button_1_2 = OverlayButton(dialog.buttonGrid1, "button_1_2");
            dialog.button_1_3 = OverlayButton(dialog.buttonGrid1, "button_1_3");
            dialog.button_2_1 = OverlayButton(dialog.buttonGrid2, "button_2_1");
            dialog.button_2_2 = OverlayButton(dialog.buttonGrid2, "button_2_2");
            dialog.button_2_3 = OverlayButton(dialog.buttonGrid2, "button_2_3");
            ItemButton(dialog, "leaderboardButton", dialog.ShowLeaderboardPage);
            ItemButton(dialog, "closeButton", dialog.Hide);
        }

        /// <summary>An overlay button whose icon takes the state colours (its first button component).</summary>
        private static ActionOverlayDialogButton OverlayButton(Component grid, string name)
        {
            ActionOverlayDialogButton button = Prefab.Child<ActionOverlayDialogButton>(grid, name);
            // button.icon must already be set on the looked-up child, or this line throws. The
            // array holds a single component, so the icon is the only state target.
            button.components = new[] { new SBUIButtonComponent { target = button.icon.gameObject } };
            button.gameObject.AddComponent<BoxCollider>();
            return button;
        }

        private static void SetupItemManagementDialog(ItemManagementDialog dialog)
        {
            // All three filters go through FilterToggle, so they share one toggle group and one
            // handler.
            dialog.equippedFilterToggle = FilterToggle(dialog, "equippedFilterToggle");
            dialog.inventoryFilterToggle = FilterToggle(dialog, "inventoryFilterToggle");
            dialog.bankFilterToggle = FilterToggle(dialog, "bankFilterToggle");

            dialog.itemScrollView = Prefab.Child<GeneralEquipmentItemScrollView>(dialog, "itemScrollView", view =>
            {
                view.cellPool = view.gameObject.AddComponent<SpawnPool>();
                view.contentPivot = UIWidget.Pivot.Top;
                Prefab.Clip(view.GetComponent<UIPanel>(), 640, 800);
                // Row toggles use group 41, not the filters' 40, so picking a row leaves the
                // chosen filter on.
                view.itemCellToggleGroup = 41;
                view.prefItemTypeHeading = Prefab.Asset<GeneralEquipmentItemScrollGroupHeadingCell>("ItemTypeHeading", h =>
                {
                    UIWidget widget = h.GetComponent<UIWidget>();
                    widget.width = 600;
                    widget.height = 30;
                }).transform;
                // Each row gets a UIToggle for the row group and a collider to take presses. Its
                // width of 600 matches the 600-wide heading above.
                view.prefCellPrefab = Prefab.Asset<GeneralEquipmentItemCell>("ItemCell", c =>
                {
                    c.gameObject.AddComponent<UIToggle>();
                    c.gameObject.AddComponent<BoxCollider>();
                    c.width = 600;
                    c.minHeight = 120;
                }).transform;
                // The row prefab's own scrollView child is removed and its field cleared, so rows
                // carry no nested scroll view.
                NoChild(view.prefCellPrefab.GetComponent<GeneralEquipmentItemCell>(), "scrollView");
            });
            GeneralEquipmentItemScrollView view = dialog.itemScrollView;
            // The selection marker is removed from the live view after Child returns, not from a
            // prefab.
            NoChild(view, "selectedGameObject");
            // Unlike the item lists built by ItemList, which drop their action bar, this list
            // keeps its bar, and every bar button is wired below.
            EquipmentItemActionBar bar = view.itemActionBar;
            // The bar rests inactive below the list until a row is picked: it slides up into view, and when it has
            // slid back down its tween's end deactivates it.
            bar.tweener = bar.gameObject.AddComponent<TweenPosition>();
            // The tween is disabled at once because an enabled NGUI tween starts playing. The bar
            // must stay put until a row is picked.
            bar.tweener.enabled = false;
            // Going from y -880 to y -760, the bar rises 120 units in 0.25 seconds.
            bar.tweener.from = new Vector3(0, -880, 0);
            bar.tweener.to = new Vector3(0, -760, 0);
            bar.tweener.duration = 0.25f;
            // Placing the bar at the tween's start keeps its first slide from jumping.
            bar.transform.localPosition = bar.tweener.from;
            // The finish handler is bound by name through Delegate.CreateDelegate. That call
            // throws ArgumentException if the bar has no method of that name with the Callback
            // shape.
            EventDelegate.Add(bar.tweener.onFinished,
                (EventDelegate.Callback)System.Delegate.CreateDelegate(typeof(EventDelegate.Callback), bar, "OnActionBarTweenFinished"));
            // The bar starts inactive, which is the same resting state its slide-down ends in.
            bar.gameObject.SetActive(false);
            // Eight bar buttons, each calling the dialog's handler for the selected item.
            EventDelegate.Add(bar.equip.onClick, dialog.EquipSelectedItem);
            EventDelegate.Add(bar.unequip.onClick, dialog.UnEquipSelectedItem);
            EventDelegate.Add(bar.toBank.onClick, dialog.SelectedItemToBank);
            EventDelegate.Add(bar.toInventory.onClick, dialog.SelectedItemFromBank);
            EventDelegate.Add(bar.toAuction.onClick, dialog.SelectedItemToAuction);
            EventDelegate.Add(bar.scrap.onClick, dialog.ScrapSelectedItem);
            EventDelegate.Add(bar.jettison.onClick, dialog.JettisonSelectedItem);
            EventDelegate.Add(bar.upgrade.onClick, dialog.UpgradeSelectedItem);
            ItemButton(dialog, "closeButton", dialog.Hide);
        }

        private static void SetupItemDetailsPopup(ItemDetailsPopup dialog)
        {
            // The details card's text list is built inside its Child callback, under the card's
            // own transform.
            dialog.itemDetails = Prefab.Child<ItemDetailsCard>(dialog, "itemDetails", c => c.detailsTextList = DetailsList(c.transform));
            dialog.rarityPanel = Prefab.Child<UIPanel>(dialog, "rarityPanel");
            dialog.rarityListingGrid = Prefab.Child<UIGrid>(dialog.rarityPanel, "rarityListingGrid");
            dialog.rankPanel = Prefab.Child<UIPanel>(dialog, "rankPanel");
            // The rank panel gets a scroll view before Prefab.Clip sizes it to 100 by 400. The
            // rarity panel gets neither.
            dialog.rankPanel.gameObject.AddComponent<UIScrollView>();
            Prefab.Clip(dialog.rankPanel, 100, 400);
            dialog.rankListingGrid = Prefab.Child<UIGrid>(dialog.rankPanel, "rankListingGrid");
            // Rank rows are spaced 40 units apart in their grid.
            dialog.rankListingGrid.cellHeight = 40;
            dialog.itemCardPrefab = Prefab.Asset<ItemDetailsItemCard>("ItemDetailsItemCard", c => c.gameObject.AddComponent<BoxCollider>());
            dialog.rarityCardPrefab = Prefab.Asset<ItemDetailsRarityCard>("RarityCard", c =>
            {
                c.gameObject.AddComponent<BoxCollider>();
                c.normalBorderColor = Color.grey;
                c.selectedBorderColor = Color.white;
            });
            // Unlike the rarity card, the rank card also gets a UIWidget. Both cards use grey
            // borders that turn white when selected.
            dialog.rankCardPrefab = Prefab.Asset<ItemDetailsRankCard>("RankCard", c =>
            {
                c.gameObject.AddComponent<BoxCollider>();
                c.gameObject.AddComponent<UIWidget>();
                c.normalBorderColor = Color.grey;
                c.selectedBorderColor = Color.white;
            });
            ItemButton(dialog, "closeButton", dialog.Hide);
        }

        private static void SetupItemEngineeringDialog(ItemEngineeringDialog dialog)
        {
            dialog.itemListingView = Prefab.Child<EngineeringItemListingView>(dialog, "itemListingView", listing =>
            {
                listing.itemScrollView = Prefab.Child<EngineeringItemScrollView>(listing, "itemScrollView", view =>
                {
                    // The engineering list adds its own UIScrollView. The select popup below
                    // instead expects one to be on its view already.
                    view.cardScrollView = view.gameObject.AddComponent<UIScrollView>();
                    Prefab.Clip(view.cardScrollView.panel, 640, 800);
                    view.cardTableRoot = Prefab.Child<UITable>(view, "cardTableRoot");
                    // The pool is placed on the table root rather than on the scroll view.
                    view.cardSpawnPool = view.cardTableRoot.gameObject.AddComponent<SpawnPool>();
                    EngineeringItemCard card = Prefab.Asset<EngineeringItemCard>("EngineeringItemCard", c =>
                    {
                        c.gameObject.AddComponent<UIWidget>().width = 600;
                        c.toggle = c.gameObject.AddComponent<UIToggle>();
                        c.gameObject.AddComponent<BoxCollider>();
                        c.minHeight = 100;
                        // The card's two buttons are wired on the card asset, each to one of the
                        // card's own methods.
                        c.itemEngineering = ItemButton(c, "itemEngineering", c.SelectForEngineering);
                        c.itemDetails = ItemButton(c, "itemDetails", c.ShowItemProgress);
                    });
                    view.prefItemCard = card.transform;
                });
                // The seven category tabs share group 42 and the engineering tabs below use 43, so
                // a category and an engineering choice can both be on at once.
                ItemsTab(listing, "weaponsTab", 42, listing.ShowWeapons);
                ItemsTab(listing, "armorTab", 42, listing.ShowArmor);
                ItemsTab(listing, "storageTab", 42, listing.ShowStorage);
                ItemsTab(listing, "harvestersTab", 42, listing.ShowHarvesters);
                ItemsTab(listing, "enginesTab", 42, listing.ShowEngines);
                ItemsTab(listing, "computersTab", 42, listing.ShowComputers);
                ItemsTab(listing, "specialsTab", 42, listing.ShowSpecials);
            });
            dialog.itemEngineeringView = Prefab.Child<ItemEngineeringView>(dialog, "itemEngineeringView", view =>
            {
                view.execute = ItemButton(view, "execute", view.ExecuteEngineering);
                // Each of the six engineering tabs carries its EngineeringType on the
                // ItemEngineeringButton that EngineeringTab adds.
                view.rankUp = EngineeringTab(view, "rankUp", EngineeringType.RANK_UP, view.ShowRankUpResults);
                view.rankDown = EngineeringTab(view, "rankDown", EngineeringType.RANK_DOWN, view.ShowRankDownResults);
                view.classUp = EngineeringTab(view, "classUp", EngineeringType.CLASS_UP, view.ShowClassUpResults);
                view.classDown = EngineeringTab(view, "classDown", EngineeringType.CLASS_DOWN, view.ShowClassDownResults);
                view.augmentRarity = EngineeringTab(view, "augmentRarity", EngineeringType.RARITY, view.ShowRarityResults);
                view.repair = EngineeringTab(view, "repair", EngineeringType.REPAIR, view.ShowRepairResults);
                // The cost label sits under its own root, made here, rather than directly under
                // the view.
                view.engineeringCostRoot = new GameObject("engineeringCostRoot");
                view.engineeringCostRoot.transform.parent = view.transform;
                view.engineeringCostLabel = Prefab.Child<UILabel>(view.engineeringCostRoot.transform, "engineeringCostLabel");
                // The current and engineered cards are built the same way, each with its own
                // details list.
                view.currentItemCard = Prefab.Child<ItemEngineeringViewItemCard>(view, "currentItemCard", c => c.detailsTextList = DetailsList(c.transform));
                view.engineeredItemCard = Prefab.Child<ItemEngineeringViewItemCard>(view, "engineeredItemCard", c => c.detailsTextList = DetailsList(c.transform));
                ItemButton(view, "details", view.ShowItemDetails);
                ItemButton(view, "deconstruct", view.RequestDeconstruct);
                // RequistUnbind is used exactly as the view's method is spelled.
                ItemButton(view, "unbind", view.RequistUnbind);
                ItemButton(view, "cancel", view.CancelEngineering);
            });
            ItemButton(dialog, "itemListingButton", dialog.ShowItemListingView);
            ItemButton(dialog, "closeButton", dialog.Hide);
        }

        private static void SetupItemSelectPopup(ItemSelectPopup dialog)
        {
            dialog.itemListingScrollView = Prefab.Child<ItemSelectPopupItemListingScrollView>(dialog, "itemListingScrollView", view =>
            {
                // GetComponent returns null when the view has no UIScrollView, and the next line
                // would then throw.
                view.cardScrollView = view.GetComponent<UIScrollView>();
                Prefab.Clip(view.cardScrollView.panel, 400, 800);
                view.cardGrid = Prefab.Child<UIGrid>(view, "cardGrid");
                // Select cards are spaced 60 units apart.
                view.cardGrid.cellHeight = 60;
                view.cardSpawnPool = view.cardGrid.gameObject.AddComponent<SpawnPool>();
                view.prefItemCard = Prefab.Asset<ItemSelectPopupItemListingCard>("ItemSelectCard", c => c.gameObject.AddComponent<BoxCollider>()).transform;
            });
            dialog.acceptItemSelection = ItemButton(dialog, "acceptItemSelection", dialog.OnAcceptItemSelectionClicked);
            dialog.cancelItemSelection = ItemButton(dialog, "cancelItemSelection", dialog.OnCancelItemSelectionClicked);
            // The details card is not stored on the dialog, so everything it needs is set on it
            // here.
            Prefab.Child<ItemSelectPopupSelectedItemDetailsCard>(dialog, "selectedItemDetails", card =>
            {
                card.itemDetailsRoot = new GameObject("itemDetailsRoot");
                card.itemDetailsRoot.transform.parent = card.transform;
                // All detail widgets go under itemDetailsRoot, so deactivating that root hides
                // them together.
                Transform root = card.itemDetailsRoot.transform;
                card.icon = Prefab.Child<UITexture>(root, "icon");
                card.title = Prefab.Child<UILabel>(root, "title");
                card.subTitle = Prefab.Child<UILabel>(root, "subTitle");
                card.description = Prefab.Child<UILabel>(root, "description");
                card.equipPoints = Prefab.Child<UILabel>(root, "equipPoints");
                card.durability = Prefab.Child<UILabel>(root, "durability");
                card.creditValue = Prefab.Child<UILabel>(root, "creditValue");
                card.detailsTextList = DetailsList(root);
                // The not-selected message is a sibling of itemDetailsRoot, not a child, so it
                // stays visible when the root is hidden.
                card.notSelectedMessage = Prefab.Child<UILabel>(card, "notSelectedMessage");
                card.notSelectedMessage.text = "Select an item";
            });
        }

        private static void SetupJettisonResourcesDialog(JettisonResourcesDialog dialog)
        {
            // Fifteen buttons: five resources, each with single, half and all. Each button is
            // stored on the dialog and calls its own move method.
            dialog.metalsSingle = ItemButton(dialog, "metalsSingle", dialog.MoveSingleMetal);
            dialog.metalsHalf = ItemButton(dialog, "metalsHalf", dialog.MoveHalfMetals);
            dialog.metalsAll = ItemButton(dialog, "metalsAll", dialog.MoveAllMetals);
            dialog.organicsSingle = ItemButton(dialog, "organicsSingle", dialog.MoveSingleOrganic);
            dialog.organicsHalf = ItemButton(dialog, "organicsHalf", dialog.MoveHalfOrganics);
            dialog.organicsAll = ItemButton(dialog, "organicsAll", dialog.MoveAllOrganics);
            dialog.gasSingle = ItemButton(dialog, "gasSingle", dialog.MoveSingleGas);
            dialog.gasHalf = ItemButton(dialog, "gasHalf", dialog.MoveHalfGas);
            dialog.gasAll = ItemButton(dialog, "gasAll", dialog.MoveAllGas);
            dialog.radioactivesSingle = ItemButton(dialog, "radioactivesSingle", dialog.MoveSingleRadioactive);
            dialog.radioactivesHalf = ItemButton(dialog, "radioactivesHalf", dialog.MoveHalfRadioactives);
            dialog.radioactivesAll = ItemButton(dialog, "radioactivesAll", dialog.MoveAllRadioactives);
            dialog.darkmatterSingle = ItemButton(dialog, "darkmatterSingle", dialog.MoveSingleDarkmatter);
            dialog.darkmatterHalf = ItemButton(dialog, "darkmatterHalf", dialog.MoveHalfDarkmatter);
            dialog.darkmatterAll = ItemButton(dialog, "darkmatterAll", dialog.MoveAllDarkmatter);
            // The accept, clear and cancel buttons are not stored on the dialog.
            ItemButton(dialog, "acceptButton", dialog.AcceptJettisonRequest);
            ItemButton(dialog, "clearButton", dialog.ClearJettisonRequest);
            ItemButton(dialog, "cancelButton", dialog.CancelJettisonRequest);
        }

        /// <summary>
        /// These three dialogs get only a close button.
        /// </summary>
        private static void SetupShipDetailsDialog(ShipDetailsDialog dialog)
        {
            ItemButton(dialog, "closeButton", dialog.Hide);
        }

        private static void SetupTransferResourcesDialog(TransferResourcesDialog dialog)
        {
            ItemButton(dialog, "closeButton", dialog.Hide);
        }

        private static void SetupTradeDialog(TradeDialog dialog)
        {
            ItemButton(dialog, "closeButton", dialog.Hide);
        }

        /// <summary>A clickable Spellbook button calling back.</summary>
        private static SBUIButton ItemButton(Component parent, string name, EventDelegate.Callback onClick)
        {
            // Unlike Clickable in the places setup, this adds a collider without checking whether
            // one is already there.
            SBUIButton button = Prefab.Child<SBUIButton>(parent, name);
            button.gameObject.AddComponent<BoxCollider>();
            EventDelegate.Add(button.onClick, onClick);
            return button;
        }

        /// <summary>A tab of a group, calling back when clicked.</summary>
        private static SBUITab ItemsTab(Component parent, string name, int group, EventDelegate.Callback onClick)
        {
            SBUITab tab = Prefab.Child<SBUITab>(parent, name);
            // The tab must already carry a UIToggle. The group number decides which tabs turn each
            // other off.
            tab.GetComponent<UIToggle>().group = group;
            tab.gameObject.AddComponent<BoxCollider>();
            EventDelegate.Add(tab.onClick, onClick);
            return tab;
        }

        /// <summary>An engineering choice: a tab that hides itself when the item can't take that engineering.</summary>
        private static SBUITab EngineeringTab(ItemEngineeringView view, string name, EngineeringType type, EventDelegate.Callback onClick)
        {
            // Every engineering tab uses group 43, so only one engineering choice is on at a time.
            SBUITab tab = ItemsTab(view, name, 43, onClick);
            tab.gameObject.AddComponent<ItemEngineeringButton>().engineeringType = type;
            return tab;
        }

        /// <summary>An item card's pros and cons list: a text list in its label, with a scroll bar.</summary>
        private static UITextList DetailsList(Transform parent)
        {
            GameObject go = new GameObject("detailsTextList");
            go.transform.parent = parent;
            // The label is 400 by 200 and shares its object with the text list added next.
            UILabel label = go.AddComponent<UILabel>();
            label.width = 400;
            label.height = 200;
            UITextList list = go.AddComponent<UITextList>();
            // The scroll bar is made under parent, beside the list object rather than inside it.
            GameObject bar = new GameObject("scrollBar");
            bar.transform.parent = parent;
            list.scrollBar = bar.AddComponent<UIScrollBar>();
            return list;
        }

        /// <summary>One of the three list filters: a toggle in one group, reporting to the dialog.</summary>
        private static UIToggle FilterToggle(ItemManagementDialog dialog, string name)
        {
            UIToggle toggle = Prefab.Child<UIToggle>(dialog, name);
            // Group 40 ties the three filters together, so one is on at a time.
            // OnItemFilterChanged runs on every value change, whether on or off.
            toggle.group = 40;
            toggle.gameObject.AddComponent<BoxCollider>();
            EventDelegate.Add(toggle.onChange, dialog.OnItemFilterChanged);
            return toggle;
        }

        /// <summary>A field the prefab leaves empty (set at run time): no child for it.</summary>
        private static void NoChild(Component owner, string field)
        {
            // Transform.Find with a plain name searches only direct children.
            Transform child = owner.transform.Find(field);
            if (child != null)
                Object.DestroyImmediate(child.gameObject);
            // The field is cleared even when no child was found.
            Prefab.SetField(owner, field, null);
        }
    }
}
