/*
 * Wires the garrison, planet, starport, auction house, auction-posting, BlackDollar and
 * numeric-pad dialogs in code. Each Setup method hooks tabs and buttons to dialog or view methods,
 * sets prefabs, colours and widths, and builds the parts the prefabs lack. Clickable is the common
 * end point: it makes sure an object has a collider and an SBUIButton, then adds the callback.
 * BuyButton and Exchange are built on it. ResearchButtons adds one research button per component
 * type, and ItemList builds a pooled item list and removes the parts these lists do not use.
 */
using System;
using System.Reflection;
using MisaTix.Unity.UI;
using PathologicalGames;
using Spellbook.Unity.SBUI;
using UnityEngine;

namespace MisaTix.Example
{
    /// <summary>
    /// The dialogs of places and trade: garrison, planet, starport, auction house, posting an auction, and the
    /// BlackDollar popups and keypad they open.
    /// </summary>
    public static partial class Dialogs
    {
        private static void SetupGarrisonDialog(GarrisonDialog dialog)
        {
            // The tabs and the close button are hooked with LoginScene.Button, by child name under
            // the dialog.
            LoginScene.Button(dialog.transform, "technologyTab", dialog.ShowTechnologyView);
            LoginScene.Button(dialog.transform, "itemBankTab", dialog.ShowItemBankView);
            LoginScene.Button(dialog.transform, "closeButton", dialog.Hide);

            dialog.technologyView = Prefab.Child<GarrisonTechView>(dialog, "technologyView", v =>
            {
                v.prefTechCard = Prefab.Asset<GarrisonTechCard>("GarrisonTechCard", c => c.gameObject.AddComponent<BoxCollider>());
            });
            // The colours are set after Child returns, on the card asset stored in the callback.
            GarrisonTechCard card = dialog.technologyView.prefTechCard;
            card.normalHeadingColor = Color.grey;
            card.normalCellColor = Color.grey;
            card.activeHeadingColor = Color.green;
            card.activeCellColor = Color.green;
            // researchButtonRoot must be set on the technology view by this point. The buttons go
            // under it and target the garrison.
            ResearchButtons(dialog.technologyView.researchButtonRoot.transform, ResearchButton.ResearchTargetType.Garrison);

            dialog.itemBankView = Prefab.Child<GarrisonBankView>(dialog, "itemBankView", v =>
            {
                // Garrison rows use group 42 and get their take and bank buttons through the
                // cellSetup callback.
                v.itemScrollView = ItemList<GarrisonEquipmentItemCell>(v, "GarrisonItemCell", 42, c =>
                {
                    Clickable(c.takeItem, c.ItemToInventory);
                    Clickable(c.bankItem, c.ItemToGarrisonBank);
                });
            });
            // The two bank tabs are hooked after the bank view exists, by name under that view.
            LoginScene.Button(dialog.itemBankView.transform, "shipInventoryTab", dialog.itemBankView.ShowShipInventory);
            LoginScene.Button(dialog.itemBankView.transform, "garrisonBankTab", dialog.itemBankView.ShowGarrisonBank);
        }

        private static void SetupPlanetDialog(PlanetDialog dialog)
        {
            LoginScene.Button(dialog.transform, "shipFactoryTab", dialog.ShowShipFactoryView);
            LoginScene.Button(dialog.transform, "closeButton", dialog.Hide);

            dialog.shipListingView = Prefab.Child<PlanetShipListingView>(dialog, "shipListingView", v =>
            {
                // This asset gets no setup callback. Its toggle is changed afterwards, so
                // prefShipCard.toggle must already be set on the asset.
                v.prefShipCard = Prefab.Asset<ShipFactoryShipCard>("ShipFactoryShipCard");
                v.prefShipCard.toggle.group = 43;
                v.prefShipCard.toggle.gameObject.AddComponent<BoxCollider>();
            });

            PlanetDialogShipFactoryView factory = Prefab.Child<PlanetDialogShipFactoryView>(dialog, "shipFactoryView", v =>
            {
                // One colour for each of the factory's three price states.
                v.canPurchaseWithCurrencyColor = Color.green;
                v.canNotAffordColor = Color.red;
                v.notPurchasableWithCurrencyColor = Color.grey;
            });
            dialog.shipFactoryView = factory;
            // Each currency has its own buy button, and BuyButton gives it a border sprite before
            // making it clickable.
            BuyButton(factory.buyWithCredits, factory.BuyWithCredits);
            BuyButton(factory.buyWithBlackDollars, factory.BuyWithBlackDollars);
            BuyButton(factory.buyWithRewardPoints, factory.BuyWithRewardPoints);
            BuyButton(factory.buyWithCombatPoints, factory.BuyWithCombatPoints);
            Clickable(factory.useShip.gameObject, factory.UseShip);
            // This button calls the dialog's ShowTerraformingView rather than a method of the
            // factory view.
            Clickable(factory.showTerraformingView.gameObject, dialog.ShowTerraformingView);

            dialog.terraformingView = Prefab.Child<PlanetTerraformingView>(dialog, "terraformingView", v => v.viewTitle = "TERRAFORMING");
            // The planet's research buttons go straight under the terraforming view and target the
            // planet.
            ResearchButtons(dialog.terraformingView.transform, ResearchButton.ResearchTargetType.Planet);
        }

        private static void SetupStarportDialog(StarportDialog dialog)
        {
            LoginScene.Button(dialog.transform, "resourceMarketTab", dialog.ShowResourceMarketView);
            LoginScene.Button(dialog.transform, "itemMarketTab", dialog.ShowItemMarketView);
            LoginScene.Button(dialog.transform, "closeButton", dialog.Hide);

            ResourceMarketView market = Prefab.Child<ResourceMarketView>(dialog, "resourceMarketView");
            dialog.resourceMarketView = market;
            // Each exchange button calls the view's method of its name (the sell-all ones are spelled "SellAlll").
            foreach (FieldInfo f in typeof(ResourceMarketView).GetFields())
            {
                if (f.FieldType != typeof(ResourceExchangeButton))
                    continue;
                // The method name is the field name with its first letter upper-cased and any
                // "ellAll" after that letter turned into "ellAlll". For example, a field sellAllX
                // maps to SellAlllX and a field buyX maps to BuyX.
                string method = char.ToUpperInvariant(f.Name[0]) + f.Name.Substring(1).Replace("ellAll", "ellAlll");
                // CreateDelegate throws ArgumentException when the view has no method of that name
                // with the Callback shape. A new field of this type therefore needs a method whose
                // name matches.
                Clickable(((ResourceExchangeButton)f.GetValue(market)).gameObject,
                    (EventDelegate.Callback)Delegate.CreateDelegate(typeof(EventDelegate.Callback), market, method));
            }
            // These two get new child objects and direct delegates, so the rename above never
            // touches their names.
            Exchange(market, "sellAllResources", market.SellAllResources);
            Exchange(market, "sellAllNonMetalResources", market.SellAllNonMetalResources);

            // Starport rows use group 44 and have no cellSetup, so they get no extra buttons.
            dialog.itemMarketView = Prefab.Child<ItemMarketView>(dialog, "itemMarketView", v =>
                v.itemScrollView = ItemList<GeneralEquipmentItemCell>(v, "StarportItemCell", 44, null));
        }

        private static void SetupAuctionHouseDialog(AuctionHouseDialog dialog)
        {
            dialog.title = Prefab.Child<UILabel>(dialog, "title");
            // The title text is set here in code.
            dialog.title.text = "AUCTION HOUSE";
            LoginScene.Button(dialog.transform, "filterButton", dialog.ShowFilterView);
            LoginScene.Button(dialog.transform, "closeButton", dialog.Hide);

            AuctionHouseItemListingView listing = Prefab.Child<AuctionHouseItemListingView>(dialog, "itemListingView", v =>
            {
                // The listing's scroll view is pooled and pivots at the top, and its panel is
                // passed to Prefab.Clip at 600 by 800.
                v.scrollView = Prefab.Child<AuctionHouseItemListingScrollView>(v, "scrollView", s =>
                {
                    s.cellPool = s.gameObject.AddComponent<SpawnPool>();
                    s.contentPivot = UIWidget.Pivot.Top;
                    Prefab.Clip(s.panel, 600, 800);
                });
                v.prefAuctionItemCell = Prefab.Asset<AuctionHouseItemCell>("AuctionItemCell", c =>
                {
                    c.width = 600;
                    c.minHeight = 150;
                }).transform;
            });
            dialog.itemListingView = listing;
            // The cell prefab is reached through the stored transform so its parts can be wired
            // after the listing is built.
            AuctionHouseItemCell cell = listing.prefAuctionItemCell.GetComponent<AuctionHouseItemCell>();
            // Six text labels are narrowed to 580, which is 20 less than the 600-wide cell.
            foreach (UILabel label in new[] { cell.title, cell.subTitle, cell.description, cell.itemPros, cell.itemCons, cell.auctionDetails })
                label.width = 580;
            // Cancel, bid and both buyouts go through Clickable. The details button is hooked by
            // name through LoginScene.Button.
            Clickable(cell.cancel.gameObject, cell.OnCancelAuction);
            Clickable(cell.bid.gameObject, cell.OnBid);
            Clickable(cell.buyoutCredits.gameObject, cell.OnBuyoutCredits);
            Clickable(cell.buyoutBlackDollars.gameObject, cell.OnBuyoutBlackDollars);
            LoginScene.Button(cell.transform, "itemDetails", cell.OnItemDetailsClicked);
            // The watch toggle reports every value change, on or off, to OnToggleWatch.
            cell.watchToggle.gameObject.AddComponent<BoxCollider>();
            EventDelegate.Add(cell.watchToggle.onChange, cell.OnToggleWatch);

            AuctionHouseFilterView filter = Prefab.Child<AuctionHouseFilterView>(dialog, "auctionFilterView");
            dialog.auctionFilterView = filter;
            // Seven type buttons, then six rarity buttons, then submit.
            LoginScene.Button(filter.transform, "weapon", filter.OnWeaponSelected);
            LoginScene.Button(filter.transform, "armor", filter.OnArmorSelected);
            LoginScene.Button(filter.transform, "storage", filter.OnStorageSelected);
            LoginScene.Button(filter.transform, "engine", filter.OnEngineSelected);
            LoginScene.Button(filter.transform, "computer", filter.OnComputerSelected);
            LoginScene.Button(filter.transform, "harvester", filter.OnHarvesterSelected);
            LoginScene.Button(filter.transform, "special", filter.OnSpecialSelected);
            LoginScene.Button(filter.transform, "uncommon", filter.OnUncommonSelected);
            LoginScene.Button(filter.transform, "rare", filter.OnRareSelected);
            LoginScene.Button(filter.transform, "ultraRare", filter.OnUltraRareSelected);
            LoginScene.Button(filter.transform, "legendary", filter.OnLegendarySelected);
            LoginScene.Button(filter.transform, "precursor", filter.OnPrecursorSelected);
            LoginScene.Button(filter.transform, "ultimate", filter.OnUltimateSelected);
            LoginScene.Button(filter.transform, "submit", filter.OnSubmitRarityTypeQuery);
        }

        private static void SetupCreateAuctionDialog(CreateAuctionDialog dialog)
        {
            CreateAuctionView view = Prefab.Child<CreateAuctionView>(dialog, "newAuctionView");
            dialog.newAuctionView = view;
            // The two inputs get colliders so they can be clicked.
            view.bidInput.gameObject.AddComponent<BoxCollider>();
            view.buyoutInput.gameObject.AddComponent<BoxCollider>();
            LoginScene.Button(view.transform, "postButton", view.OnPostAuction);
            LoginScene.Button(view.transform, "cancelButton", view.OnCancel);
        }

        private static void SetupBlackDollarPopupDialog(BlackDollarPopupDialog dialog)
        {
            LoginScene.Button(dialog.transform, "okButton", dialog.Hide);
        }

        private static void SetupBlackDollarPurchasesDialog(BlackDollarPurchasesDialog dialog)
        {
            LoginScene.Button(dialog.transform, "buyTen", dialog.PurchaseTenBlackDollars);
            LoginScene.Button(dialog.transform, "buyOneHundred", dialog.PurchaseOneHundredBlackDollars);
            LoginScene.Button(dialog.transform, "buyFiveHundred", dialog.PurchaseFiveHundredBlackDollars);
            LoginScene.Button(dialog.transform, "closeButton", dialog.Hide);
        }

        private static void SetupOnScreenNumericPad(OnScreenNumericPad pad)
        {
            // Ten keys, named digit0 to digit9.
            for (int i = 0; i < 10; i++)
            {
                // The copy is needed because a lambda that captured i would see its final value,
                // so every key would press 10.
                int digit = i;
                // Unity's button hands the key's digit over as an inspector argument; here the live pad is looked up.
                LoginScene.Button(pad.transform, "digit" + i, () => DialogManager.GetDialog<OnScreenNumericPad>().PressDigit(digit));
            }
            // The four control keys call the pad they are built on.
            LoginScene.Button(pad.transform, "backspace", pad.Backspace);
            LoginScene.Button(pad.transform, "clear", pad.Clear);
            LoginScene.Button(pad.transform, "accept", pad.Accept);
            LoginScene.Button(pad.transform, "cancel", pad.Cancel);
        }

        /// <summary>An SBUIButton (or a plain child) that runs the callback when clicked.</summary>
        private static void Clickable(GameObject go, EventDelegate.Callback onClick)
        {
            // Existing components are reused, so an SBUIButton already on the object keeps its
            // setup and only gains the callback.
            if (go.GetComponent<BoxCollider>() == null)
                go.AddComponent<BoxCollider>();
            SBUIButton button = go.GetComponent<SBUIButton>();
            if (button == null)
                button = go.AddComponent<SBUIButton>();
            EventDelegate.Add(button.onClick, onClick);
        }

        /// <summary>A ship factory buy button: its border takes the currency's colour.</summary>
        private static void BuyButton(SBUIButton button, EventDelegate.Callback onClick)
        {
            // The border is a new child sprite and becomes the button's only state target,
            // replacing any components the button had.
            GameObject border = new GameObject("Border");
            border.transform.parent = button.transform;
            border.AddComponent<UISprite>();
            button.components = new[] { new SBUIButtonComponent { target = border } };
            Clickable(button.gameObject, onClick);
        }

        private static void Exchange(ResourceMarketView market, string name, EventDelegate.Callback onClick)
        {
            // A new, empty child of the market view, made clickable.
            GameObject go = new GameObject(name);
            go.transform.parent = market.transform;
            Clickable(go, onClick);
        }

        /// <summary>The research buttons for the cargo resources and BlackDollars, each with its RU label.</summary>
        private static void ResearchButtons(Transform parent, ResearchButton.ResearchTargetType target)
        {
            // One button per ResearchComponentType value, in the order Enum.GetValues gives (by
            // underlying value). Each is named research plus the value's name.
            foreach (ResearchButton.ResearchComponentType type in Enum.GetValues(typeof(ResearchButton.ResearchComponentType)))
            {
                GameObject go = new GameObject("research" + type);
                go.transform.parent = parent;
                go.AddComponent<BoxCollider>();
                ResearchButton button = go.AddComponent<ResearchButton>();
                button.componentType = type;
                // The target type separates garrison buttons from planet buttons.
                button.targetType = target;
                Prefab.Fill(button, 2);
            }
        }

        /// <summary>
        /// An item list under owner whose rows are TCell (filled, then set by cellSetup), a heading per item type,
        /// one toggle group for its rows, and no action bar (these lists act through their rows or not at all).
        /// </summary>
        private static GeneralEquipmentItemScrollView ItemList<TCell>(Component owner, string cellName, int toggleGroup, Action<TCell> cellSetup)
            where TCell : GeneralEquipmentItemCell
        {
            GeneralEquipmentItemScrollView list = Prefab.Child<GeneralEquipmentItemScrollView>(owner, "itemScrollView", v =>
            {
                v.cellPool = v.gameObject.AddComponent<SpawnPool>();
                v.contentPivot = UIWidget.Pivot.Top;
                // The list's panel is passed to Prefab.Clip at 600 by 800, with rows pooled and
                // pivoted at the top.
                Prefab.Clip(v.panel, 600, 800);
                v.itemCellToggleGroup = toggleGroup;
                v.prefItemTypeHeading = Prefab.Asset<GeneralEquipmentItemScrollGroupHeadingCell>("ItemTypeHeading", h =>
                {
                    UIWidget widget = h.GetComponent<UIWidget>();
                    widget.width = 600;
                    widget.height = 30;
                }).transform;
                // Heading and row prefabs are both 600 wide. Rows get a UIToggle for the list's
                // group and a collider.
                TCell cell = Prefab.Asset<TCell>(cellName, c =>
                {
                    c.gameObject.AddComponent<UIToggle>();
                    c.gameObject.AddComponent<BoxCollider>();
                    c.width = 600;
                    c.minHeight = 120;
                });
                // The row's nested scrollView is removed before cellSetup runs.
                NoChild(cell, "scrollView");
                // cellSetup may be null, as it is for the starport list, and the row is then used
                // as built.
                cellSetup?.Invoke(cell);
                v.prefCellPrefab = cell.transform;
            });
            // Unlike the management dialog's list, these lists drop the action bar and the
            // selection marker and clear both fields.
            NoChild(list, "itemActionBar");
            NoChild(list, "selectedGameObject");
            return list;
        }
    }
}
