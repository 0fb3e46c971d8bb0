/*
 * Drives the item dialogs through the test host's text commands: "click <path>" presses a shown
 * object, "frames n" runs engine frames, and "screen" returns a text dump. Each line of the dump
 * holds an object path, two spaces and a bracketed state such as [text="..."] or [button
 * disabled]. Each test logs in through TestHost.LoginToMain, opens a dialog and reads the dump
 * with the Owner and Shown helpers. Where a server reply changes the game state, it waits with
 * TestHost.Until before checking the screen again. The path constants are dialog roots under
 * DialogManager, with child names appended to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MisaTix.Example;
using MisaTix.Library.Entities;
using MisaTix.Library.Items;
using MisaTix.Unity;
using MisaTix.Unity.UI;
using Xunit;

namespace MisaTix.Tests
{
    public class ItemJobTests
    {
        private const string Overlay = "DialogManager/ActionOverlayDialog/";
        private const string Items = "DialogManager/ItemManagementDialog/";
        private const string Engineering = "DialogManager/ItemEngineeringDialog/";
        private const string Details = "DialogManager/ItemDetailsPopup/";
        private const string Select = "DialogManager/ItemSelectPopup/";
        private const string Jettison = "DialogManager/JettisonResourcesDialog/";

        /// <summary>Logged in, the own ship tapped: the overlay is up.</summary>
        private static string OpenOverlay()
        {
            TestHost.LoginToMain();
            // OnClick on the own ship opens the ActionOverlayDialog; five frames let it lay out
            // before the dump.
            TibProxy.gameState.MyShip.OnClick();
            return TestHost.Run("frames 5", "screen");
        }

        /// <summary>The overlay's INVENTORY: the item management dialog on the own ship's inventory.</summary>
        private static string OpenInventory()
        {
            OpenOverlay();
            // button_1_2 of the first grid is the overlay's INVENTORY button.
            return TestHost.Run("click " + Overlay + "buttonGrid1/button_1_2", "frames 5", "screen");
        }

        /// <summary>The path of the shown object whose child shows that text (e.g. a row by its title).</summary>
        private static string Owner(string screen, string child, string text)
        {
            // Takes the first line whose path ends in "/child" with exactly that text. For
            // example, ".../row3/title  [text=\"LCD V1\"]" is cut at the two spaces and loses
            // "/title", giving ".../row3". Only the first match counts, so duplicate titles
            // resolve to the topmost line.
            string line = screen.Split('\n').FirstOrDefault(l => l.Contains("/" + child + "  [text=\"" + text + "\"]"));
            Assert.True(line != null, child + " \"" + text + "\" not shown");
            // The path ends at the first double space, so an object name with two spaces in a row
            // would be cut short.
            string path = line.Substring(0, line.IndexOf("  ", StringComparison.Ordinal));
            return path.Substring(0, path.Length - child.Length - 1);
        }

        private static IEnumerable<string> Shown(string screen, string prefix)
        {
            // Ordinal prefix match; lines may still end in '\r', which callers trim where they
            // compare whole lines.
            return screen.Split('\n').Where(l => l.StartsWith(prefix, StringComparison.Ordinal));
        }

        [Fact]
        public void TappingTheOwnShipShowsItsLevelCargoAndOwnActions()
        {
            string screen = OpenOverlay();
            // The logged-in ship is named pilot, at level 1 with 100 XP to level 2, carrying 100
            // metals and 50 organics.
            Assert.Contains(Overlay + "title  [text=\"pilot\"]", screen);
            Assert.Contains(Overlay + "level  [text=\"LVL 1.00\"]", screen);
            Assert.Contains(Overlay + "levelProgress  [text=\"100 XP to Level 2\"]", screen);
            Assert.Contains(Overlay + "metals  [text=\"100\"]", screen);
            Assert.Contains(Overlay + "organics  [text=\"50\"]", screen);
            // Collects the label lines of both button grids in screen order. Each label keeps the
            // text after text=\" (6 characters), with trailing ']', '"' and '\r' trimmed together.
            string[] labels = Shown(screen, Overlay + "buttonGrid").Where(l => l.Contains("/label ")).ToArray();
            // The clicks in these tests rely on this layout: INVENTORY is button_1_2, MY INFO is
            // button_2_1 and JETTISON is button_2_3.
            Assert.Equal(new[] { "REPAIR", "INVENTORY", "MY INFO", "AUCTION", "JETTISON" },
                labels.Select(l => l.Substring(l.IndexOf("text=\"", StringComparison.Ordinal) + 6).TrimEnd(']', '"', '\r')).ToArray());

            // MY INFO opens the ShipDetailsDialog for the same ship, titled with its name.
            screen = TestHost.Run("click " + Overlay + "buttonGrid2/button_2_1", "frames 3", "screen");
            Assert.Contains("DialogManager/ShipDetailsDialog/title  [text=\"pilot\"]", screen);
            Assert.Contains("DialogManager/ShipDetailsDialog/shipStats/hullLabel", screen);
        }

        [Fact]
        public void AnotherPlayersShipShowsItsOwnerWithoutTheOwnShipsActions()
        {
            OpenOverlay();
            // The own ship's overlay is closed first, so the next OnClick opens it fresh for ship
            // 1001.
            TestHost.Run("click " + Overlay + "closeButton");
            // Ship 1001 belongs to another player, whose name Vega becomes the overlay title.
            TibProxy.gameState.Entities.Get<Ship>(1001).OnClick();
            string screen = TestHost.Run("frames 3", "screen");
            Assert.Contains(Overlay + "title  [text=\"Vega\"]", screen);
            // The check covers the whole screen, so no INVENTORY label may be shown anywhere.
            Assert.DoesNotContain("INVENTORY", screen);
        }

        [Fact]
        public void InventoryRowsOfferTheirActionsAndAnItemGoesToTheBank()
        {
            string screen = OpenInventory();
            Assert.Contains(Items + "titleLabel  [text=\"pilot's OTIS\"]", screen);
            // Starting counts are 3 of 10 inventory slots and 1 of 20 bank slots; the moves below
            // are checked against them.
            Assert.Contains(Items + "equipmentPointsLabel  [text=\"10 of 10 EquipPoints\"]", screen);
            Assert.Contains(Items + "inventorySlotsLabel  [text=\"3 of 10 Inventory Slots\"]", screen);
            Assert.Contains(Items + "bankSlotsLabel  [text=\"1 of 20 Bank Slots\"]", screen);
            string armor = Owner(screen, "title", "Titanium Hull III");

            // Clicking a row selects it and shows the item action bar under the scroll view.
            screen = TestHost.Run("click " + armor, "frames 2", "screen");
            string bar = Items + "itemScrollView/itemActionBar/";
            // Action names are cut from each bar line between the bar prefix and the first space;
            // for example, ".../itemActionBar/toBank  [button]" gives "toBank". An inventory armor
            // item offers these four actions in this order.
            Assert.Equal(new[] { "equip", "toBank", "scrap", "jettison" },
                Shown(screen, bar).Select(l => l.Substring(bar.Length, l.IndexOf(' ') - bar.Length)).ToArray());

            TestHost.Run("click " + bar + "toBank");
            // The move goes through the server, so the test waits until the bank holds 2 items (1
            // before) before dumping the screen.
            TestHost.Until(() => TibProxy.gameState.Bank.ItemCount == 2);
            screen = TestHost.Run("frames 3", "screen");
            Assert.DoesNotContain("Titanium Hull III", screen);
            // The inventory drops from 3 to 2 used slots.
            Assert.Contains(Items + "inventorySlotsLabel  [text=\"2 of 10 Inventory Slots\"]", screen);

            screen = TestHost.Run("click " + Items + "bankFilterToggle", "frames 3", "screen");
            // Owner asserts that the row is found, so this call alone checks that the hull now
            // shows under the bank filter.
            Owner(screen, "title", "Titanium Hull III");
            // A bank item is sold to the starport here.
            TestHost.Run("click " + Owner(screen, "title", "Composite Hull II"), "frames 2", "click " + bar + "scrap");
            // Scrapping removes Composite Hull II from the bank, back to 1 item, and raises
            // Credits above 50000.
            TestHost.Until(() => TibProxy.gameState.Bank.ItemCount == 1 && TibProxy.gameState.Bank.Credits > 50000);
        }

        [Fact]
        public void EquippedRowsOnlyUnequipAndTheUnequippedItemReturnsToTheInventory()
        {
            OpenInventory();
            // The equipped filter lists the worn weapon, which is not among the 3 inventory items
            // until it is unequipped.
            string screen = TestHost.Run("click " + Items + "equippedFilterToggle", "frames 3", "screen");
            string weapon = Owner(screen, "title", "Weapon 0 I");
            screen = TestHost.Run("click " + weapon, "frames 2", "screen");
            string bar = Items + "itemScrollView/itemActionBar/";
            // An equipped row's bar shows exactly one line, the unequip button, once the trailing
            // '\r' is trimmed.
            Assert.Equal(new[] { bar + "unequip  [button]" }, Shown(screen, bar).Select(l => l.TrimEnd('\r')).ToArray());

            TestHost.Run("click " + bar + "unequip");
            // Unequipping adds the weapon to the ship's inventory, so 3 items become 4.
            TestHost.Until(() => TibProxy.gameState.MyShip.Inventory.Count == 4);
            screen = TestHost.Run("click " + Items + "inventoryFilterToggle", "frames 3", "screen");
            Owner(screen, "title", "Weapon 0 I");
        }

        [Fact]
        public void TheDetailsPopupRebuildsTheItemAtTheChosenRarityAndRank()
        {
            TestHost.LoginToMain();
            EquipmentItem weapon = TibProxy.gameState.MyShip.Inventory.First(i => i.Type == ItemType.Weapon);
            // The popup opens directly on the first inventory weapon, shown as Weapon 1 II at 60%
            // durability.
            DialogManager.ShowDialog<ItemDetailsPopup>(weapon);
            string screen = TestHost.Run("frames 3", "screen");
            Assert.Contains(Details + "itemDetails/title  [text=\"Weapon 1 II\"]", screen);
            Assert.Contains(Details + "itemDetails/durability  [text=\"60%\"]", screen);

            // Each rarity or rank tile is clicked by its object name, 3-RARE and 05-V, with frames
            // between the clicks so each pick rebuilds the shown item.
            screen = TestHost.Run("click " + Details + "rarityPanel/rarityListingGrid/3-RARE", "frames 2",
                "click " + Details + "rankPanel/rankListingGrid/05-V", "frames 2", "screen");
            // The rank turns the title's numeral from II to V, the rarity appears in the subtitle,
            // and durability carries over unchanged at 60%.
            Assert.Contains(Details + "itemDetails/title  [text=\"Weapon 1 V\"]", screen);
            Assert.Contains("Rare Weapon", Shown(screen, Details + "itemDetails/subTitle").Single());
            Assert.Contains(Details + "itemDetails/durability  [text=\"60%\"]", screen);
        }

        [Fact]
        public void UpgradePreviewsTheEngineeringWithItsCostAndTheServerRefusesItUnpaid()
        {
            string screen = OpenInventory();
            // LCD V1 is the inventory harvester, which the last assert shows to be UNCOMMON.
            string harvester = Owner(screen, "title", "LCD V1");
            // The row's upgrade action opens ItemEngineeringDialog, and augmentRarity previews the
            // item one rarity up, at Rare.
            screen = TestHost.Run("click " + harvester, "frames 2", "click " + Items + "itemScrollView/itemActionBar/upgrade", "frames 5",
                "click " + Engineering + "itemEngineeringView/augmentRarity", "frames 5", "screen");
            string view = Engineering + "itemEngineeringView/";
            Assert.Contains(view + "currentItemCard/title  [text=\"LCD V1\"]", screen);
            Assert.Contains("Rare Harvester", Shown(screen, view + "engineeredItemCard/subTitle").Single());
            // The cost label uses a group separator (6,840), while the server's refusal below
            // writes 6840 without one.
            Assert.Contains(view + "engineeringCostRoot/engineeringCostLabel  [text=\"6,840 BlackDollars\"]", screen);
            // A tab the item can't take is hidden and disabled: a click on it changes nothing.
            screen = TestHost.Run("click " + view + "rankUp", "frames 5", "screen");
            Assert.Contains(view + "engineeringCostRoot/engineeringCostLabel  [text=\"6,840 BlackDollars\"]", screen);
            Assert.Contains("[value=False]", Shown(screen, view + "rankUp  ").Single());

            TestHost.Run("click " + view + "execute");
            // execute sends the upgrade; the test waits until the server's refusal text shows on
            // screen.
            TestHost.Until(() => TestHost.Run("screen").Contains("That requires 6840 BlackDollars!"));
            screen = TestHost.Run("screen");
            // After the refusal the engineering dialog is gone and the harvester keeps its
            // UNCOMMON rarity.
            Assert.DoesNotContain(Engineering, screen);
            Assert.Contains(ItemRarity.UNCOMMON, TibProxy.gameState.MyShip.Inventory.Where(i => i.Type == ItemType.Harvester).Select(i => i.Rarity));
        }

        [Fact]
        public void AnItemPickedFromTheTypeListingIsDeconstructed()
        {
            string screen = OpenInventory();
            string harvester = Owner(screen, "title", "LCD V1");
            screen = TestHost.Run("click " + harvester, "frames 2", "click " + Items + "itemScrollView/itemActionBar/upgrade", "frames 5",
                "click " + Engineering + "itemListingButton", "frames 2",
                "click " + Engineering + "itemListingView/armorTab", "frames 3", "screen");
            string cards = Engineering + "itemListingView/itemScrollView/cardTableRoot/";
            // Each card title is the text between the first pair of quotes on its title line.
            Assert.Equal(new[] { "Titanium Hull III" },
                Shown(screen, cards).Where(l => l.Contains("/title ")).Select(l => l.Split('"')[1]).ToArray());

            // The card is named after the item ("Common Titanium Hull III"): a path with spaces, clicked directly.
            UICamera.SimulateClick(Host.Find(Owner(string.Join("\n", Shown(screen, cards)), "title", "Titanium Hull III") + "/itemEngineering"));
            screen = TestHost.Run("frames 5", "screen");
            Assert.Contains(Engineering + "itemEngineeringView/currentItemCard/title  [text=\"Titanium Hull III\"]", screen);

            TestHost.Run("click " + Engineering + "itemEngineeringView/deconstruct");
            // Deconstruction removes the hull from the inventory, so 3 items become 2.
            TestHost.Until(() => TibProxy.gameState.MyShip.Inventory.Count == 2);
            screen = TestHost.Run("frames 3", "screen");
            Assert.DoesNotContain(Engineering, screen);
            Assert.DoesNotContain("Titanium Hull III", screen);
        }

        [Fact]
        public void TheCallerGetsThePickedItemOrNullOnCancel()
        {
            TestHost.LoginToMain();
            // A bound weapon built through WeaponCache is offered next to the ship's inventory.
            EquipmentItem bound = WeaponCache.Get((WeaponClass)2, 3, ItemRarity.RARE, 100, true, false);
            List<EquipmentItem> offered = new List<EquipmentItem>(TibProxy.gameState.MyShip.Inventory) { bound };
            // The popup instance is fetched up front so its callbacks can be set right after
            // ShowDialog, before any frame runs.
            ItemSelectPopup popup = DialogManager.GetDialog<ItemSelectPopup>();
            List<EquipmentItem> chosen = new List<EquipmentItem>();
            DialogManager.ShowDialog<ItemSelectPopup>(false);
            // onGetItemList supplies the cards and onClosePopupAction receives the result; both
            // are set again for the second showing below.
            popup.onGetItemList = () => offered;
            popup.onClosePopupAction = chosen.Add;
            string screen = TestHost.Run("frames 3", "screen");
            // Three cards are shown, and with nothing picked the details area shows
            // notSelectedMessage.
            Assert.Equal(3, Shown(screen, Select + "itemListingScrollView/cardGrid/").Count(l => l.Contains("/title ")));
            Assert.Contains(Select + "selectedItemDetails/notSelectedMessage", screen);

            // Picking a card fills the details area, here LCD V1 at 100% durability, and hides the
            // not-selected message.
            screen = TestHost.Run("click " + Owner(screen, "title", "LCD V1"), "frames 3", "screen");
            Assert.Contains(Select + "selectedItemDetails/itemDetailsRoot/durability  [text=\"100%\"]", screen);
            Assert.DoesNotContain(Select + "selectedItemDetails/notSelectedMessage", screen);
            TestHost.Run("click " + Select + "acceptItemSelection", "frames 2");

            DialogManager.ShowDialog<ItemSelectPopup>(false);
            popup.onGetItemList = () => offered;
            popup.onClosePopupAction = chosen.Add;
            screen = TestHost.Run("frames 3", "screen");
            // Cancel reports null even though a card was picked first.
            TestHost.Run("click " + Owner(screen, "title", "Titanium Hull III"), "frames 2", "click " + Select + "cancelItemSelection", "frames 2");
            // The results hold the accepted item's long name, which includes its rarity, followed
            // by the null from the cancel.
            Assert.Equal(new[] { "Uncommon LCD V1", null }, chosen.Select(i => i == null ? null : i.LongName).ToArray());
        }

        [Fact]
        public void MarkedCargoIsJettisoned()
        {
            OpenOverlay();
            // button_2_3 is the overlay's JETTISON action; the dialog starts from the ship's cargo
            // of 100 metals.
            string screen = TestHost.Run("click " + Overlay + "buttonGrid2/button_2_3", "frames 2", "screen");
            Assert.Contains(Jettison + "metalsCargo  [text=\"100\"]", screen);
            Assert.Contains(Jettison + "darkmatterSingle  [button disabled]", screen);

            // metalsHalf moves half of the 100 metals (50), gasAll moves all 20 gas, and
            // organicsSingle moves one unit from cargo to the jettison amounts.
            screen = TestHost.Run("click " + Jettison + "metalsHalf", "click " + Jettison + "gasAll", "click " + Jettison + "organicsSingle",
                "frames 2", "screen");
            Assert.Contains(Jettison + "metalsCargo  [text=\"50\"]", screen);
            Assert.Contains(Jettison + "metalsToJettison  [text=\"50\"]", screen);
            Assert.Contains(Jettison + "gasToJettison  [text=\"20\"]", screen);
            // With all gas already marked, the gas single button is disabled.
            Assert.Contains(Jettison + "gasSingle  [button disabled]", screen);

            TestHost.Run("click " + Jettison + "acceptButton");
            // The test waits for metals to reach 100 − 50 = 50, then checks gas at 0 and organics
            // at 50 − 1 = 49; accepting also closes the dialog.
            TestHost.Until(() => TibProxy.gameState.MyShip.Metals == 50);
            Assert.Equal(0, TibProxy.gameState.MyShip.Gas);
            Assert.Equal(49, TibProxy.gameState.MyShip.Organics);
            Assert.DoesNotContain(Jettison, TestHost.Run("frames 2", "screen"));
        }
    }
}
