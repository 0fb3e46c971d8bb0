/*
 * Drives the running game screens through TestHost's text commands. "frames n" lets n frames pass,
 * "click" and "type" act on scene paths, and "screen" dumps the visible UI as lines of a path plus
 * attributes such as [text="..."] or [button]. Each test logs in with LoginToMain, opens a
 * garrison, planet, starport or auction dialog, and checks labels in the dump. Server replies are
 * awaited with TestHost.Until before the next step. The asserted numbers assume the login world,
 * such as a bank of 50,000 credits.
 */
using System.Linq;
using MisaTix.Example;
using MisaTix.Library.Client;
using MisaTix.Library.Entities;
using MisaTix.Library.Items;
using MisaTix.Unity;
using MisaTix.Unity.UI;
using UnityEngine;
using Xunit;

namespace MisaTix.Tests
{
    public class PlaceJobTests
    {
        /// <summary>
        /// Scene path prefixes of each dialog; the trailing slash lets child names be appended
        /// directly.
        /// </summary>
        private const string Garrison = "DialogManager/GarrisonDialog/";
        private const string Planet = "DialogManager/PlanetDialog/";
        private const string Starport = "DialogManager/StarportDialog/";
        private const string Auctions = "DialogManager/AuctionHouseDialog/";

        /// <summary>
        /// Read through the proxy at each use, so it always reflects the current game state.
        /// </summary>
        private static IGameState Gs
        {
            get { return TibProxy.gameState; }
        }

        [Fact]
        public void GarrisonTapShowsRankAndACardClickResearchesOnce()
        {
            TestHost.LoginToMain();
            Gs.Local.Garrison.OnClick();
            // Three frames let the dialog lay out before the dump.
            string screen = TestHost.Run("frames 3", "screen");
            Assert.Contains(Garrison + "technologyView/titleLabel  [text=\"Free Traders's GARRISON RANK III\"]", screen);
            Assert.Contains("researchPointsLabel  [text=\"0 / 3 Points Used\"]", screen);
            Assert.Contains("researchUnitValue  [text=\"1 Research Unit (RU) = 25\"]", screen);

            string card = Garrison + "technologyView/techListingRoot/AdvancedDrones";
            // The first click sends the research request; Until waits for the reply to mark the
            // technology as researched.
            TestHost.Run("click " + card);
            TestHost.Until(() => Gs.Local.Garrison.Tech[TechnologyType.AdvancedDrones]);
            // The second click on the same card must send nothing: the points stay at 1 of 3 and
            // no popup appears.
            screen = TestHost.Run("frames 2", "click " + card, "frames 30", "screen");
            Assert.Contains("researchPointsLabel  [text=\"1 / 3 Points Used\"]", screen);
            Assert.Equal(Color.green, Host.Find(card + "/headingBackground").GetComponent<UISprite>().color);
            // A researched card sends nothing: the server would refuse a second request with a popup.
            Assert.DoesNotContain("PopupMessageDialog", screen);
        }

        [Fact]
        public void GarrisonBankRowsMoveItemsToTheShipAndBack()
        {
            TestHost.LoginToMain();
            Gs.Local.Garrison.OnClick();
            // Switching to the item bank tab hides the technology view, and the garrison bank tab
            // lists its one stored item.
            string screen = TestHost.Run("frames 3", "click " + Garrison + "itemBankTab", "click " + Garrison + "itemBankView/garrisonBankTab", "frames 3", "screen");
            Assert.DoesNotContain(Garrison + "technologyView", screen);
            Assert.Contains("[text=\"Carbide Hull II\"]", screen);

            // Taking the garrison's only item raises the ship from 3 to 4 items and empties the
            // garrison.
            TestHost.Run("click " + RowButton("takeItem"));
            TestHost.Until(() => Gs.MyShip.Inventory.Count == 4 && Gs.Local.Garrison.Inventory.Count == 0);
            TestHost.Run("click " + Garrison + "itemBankView/shipInventoryTab", "frames 3");
            // Banking the first ship row moves one item back: 3 on the ship, 1 in the garrison.
            TestHost.Run("click " + RowButton("bankItem"));
            TestHost.Until(() => Gs.MyShip.Inventory.Count == 3 && Gs.Local.Garrison.Inventory.Count == 1);
        }

        [Fact]
        public void ResearchButtonsPutCargoAndKeypadBlackDollarsIntoResearch()
        {
            TestHost.LoginToMain();
            Gs.Local.Garrison.OnClick();
            string buttons = Garrison + "technologyView/researchButtonRoot/";
            string screen = TestHost.Run("frames 3", "screen");
            // The ship's metals are worth 100 RU, and the BlackDollar button shows 20 RU.
            Assert.Contains(buttons + "researchMetals/ruValueLabel  [text=\"100 RU\"]", screen);
            Assert.Contains(buttons + "researchBlackDollars/ruValueLabel  [text=\"20 RU\"]", screen);

            TestHost.Run("click " + buttons + "researchMetals");
            // Researching metals spends the ship's whole load.
            TestHost.Until(() => Gs.MyShip.Metals == 0);
            // The keypad builds 15 from the digits 1 and 5 before it is accepted.
            screen = TestHost.Run("frames 2", "click " + buttons + "researchBlackDollars", "click DialogManager/OnScreenNumericPad/digit1",
                "click DialogManager/OnScreenNumericPad/digit5", "screen");
            Assert.Contains(buttons + "researchMetals/ruValueLabel  [text=\"0 RU\"]", screen);
            Assert.Contains("DialogManager/OnScreenNumericPad/valueLabel  [text=\"15\"]", screen);
            TestHost.Run("click DialogManager/OnScreenNumericPad/accept");
            // Spending 15 BlackDollars leaves 485 of the 500 in the bank.
            TestHost.Until(() => Gs.Bank.BlackDollars == 485);
            Assert.Contains("researchProgressLabel  [text=\"0.525\"]", TestHost.Run("frames 2", "screen"));

            // More BlackDollars than the 485 left are refused, and none are spent.
            string pad = "DialogManager/OnScreenNumericPad/";
            // 500 is keyed in against a balance of 485.
            TestHost.Run("click " + buttons + "researchBlackDollars", "click " + pad + "digit5", "click " + pad + "digit0", "click " + pad + "digit0", "click " + pad + "accept");
            TestHost.Until(() => TestHost.Run("screen").Contains("[text=\"That requires 500 BlackDollars!\"]"));
            Assert.Equal(485, Gs.Bank.BlackDollars);
        }

        [Fact]
        public void FilteredAuctionRowsBidWatchAndWarnOfMissingBlackDollars()
        {
            TestHost.LoginToMain();
            DialogManager.ShowDialog<AuctionHouseDialog>(false);
            // Submitted with nothing chosen, the filter opens no listing.
            string screen = TestHost.Run("frames 3", "click " + Auctions + "filterButton", "click " + Auctions + "auctionFilterView/submit", "frames 3", "screen");
            // The submit button still appears, so the filter view stayed open.
            Assert.Contains(Auctions + "auctionFilterView/submit  [button]", screen);
            Assert.Contains(Auctions + "subTitle  [text=\"MY WATCH LIST\"]", screen);
            Assert.DoesNotContain(Auctions + "itemListingView/", screen);

            // A category together with a rarity makes a filter that opens a listing, and the
            // subtitle names both.
            screen = TestHost.Run("click " + Auctions + "auctionFilterView/harvester",
                "click " + Auctions + "auctionFilterView/ultraRare", "click " + Auctions + "auctionFilterView/submit", "frames 3", "screen");
            Assert.Contains(Auctions + "subTitle  [text=\"ULTRA RARE HARVESTER AUCTIONS\"]", screen);
            Assert.Contains("[text=\"Seller: Vega | BlackDollar Buyout: 800 | Next Bid: $3,000 | 19h 59m Remaining\"]", screen);
            Assert.Contains("buyoutCredits  [button disabled]", screen);

            // Row names are generated, so the first cell's name is looked up before button paths
            // are built.
            string row = Host.Find(Auctions + "itemListingView/scrollView").GetComponentInChildren<AuctionHouseItemCell>().name;
            string cell = Auctions + "itemListingView/scrollView/" + row + "/";
            TestHost.Run("click " + cell + "bid");
            // Bidding the shown $3,000 takes 50,000 credits down to 47,000.
            TestHost.Until(() => Gs.Bank.Credits == 47000);
            // After the bid the next bid reads $3,301, and the 800 BlackDollar buyout brings up a
            // popup naming the amount required.
            screen = TestHost.Run("frames 2", "click " + cell + "watchToggle", "click " + cell + "buyoutBlackDollars", "frames 2", "screen");
            Assert.Contains("Next Bid: $3,301", screen);
            Assert.Contains("DialogManager/BlackDollarPopupDialog/messageText  [text=\"That requires 800 BlackDollars!\"]", screen);

            // Opened again, the dialog lists the watch list.
            DialogManager.ShowDialog<AuctionHouseDialog>(false);
            screen = TestHost.Run("frames 3", "screen");
            Assert.Contains(Auctions + "subTitle  [text=\"MY WATCH LIST\"]", screen);
            Assert.Contains("[text=\"HX V3\"]", screen);
        }

        [Fact]
        public void PostedItemIsListedAsMineAndCanBeCancelled()
        {
            TestHost.LoginToMain();
            // The first UNCOMMON item on the ship is the one posted.
            EquipmentItem item = Gs.MyShip.Inventory.First(i => i.Rarity == ItemRarity.UNCOMMON);
            DialogManager.ShowDialog<CreateAuctionDialog>(item);
            string form = "DialogManager/CreateAuctionDialog/newAuctionView/";
            string screen = TestHost.Run("frames 2", "screen");
            Assert.Contains(form + "itemName  [text=\"LCD V1\"]", screen);
            // The form opens with a starting bid of 2880 and no buyout, and the posting fee of
            // 1,440 is half the bid.
            Assert.Contains(form + "bidInput  [value=\"2880\"]", screen);
            Assert.Contains(form + "buyoutInput  [value=\"0\"]", screen);
            Assert.Contains(form + "postingFee  [text=\"1,440\"]", screen);

            // The buyout is typed in before posting, and the fee is charged on post.
            TestHost.Run("type " + form + "buyoutInput 5000", "click " + form + "postButton");
            TestHost.Until(() => Gs.Auctions.Values.Any(a => a.Owner == Gs.MyPlayer));
            Assert.Equal(50000 - 1440, Gs.Bank.Credits);
            Assert.False(DialogManager.GetDialog<CreateAuctionDialog>().isVisible);
            DialogManager.ShowDialog<AuctionHouseDialog>(false);
            // Filtering by harvester and uncommon finds the newly posted item.
            screen = TestHost.Run("frames 3", "click " + Auctions + "filterButton", "click " + Auctions + "auctionFilterView/harvester",
                "click " + Auctions + "auctionFilterView/uncommon", "click " + Auctions + "auctionFilterView/submit", "frames 3", "screen");
            string row = Host.Find(Auctions + "itemListingView/scrollView").GetComponentInChildren<AuctionHouseItemCell>().name;
            Assert.Contains(row + "/auctionDetails  [text=\"Seller: pilot | Credit Buyout: $5,000 | Next Bid: $2,880", screen);
            // On the player's own listing the row offers cancel instead of bid.
            Assert.Contains(row + "/cancel  [button]", screen);
            Assert.DoesNotContain(row + "/bid", screen);

            TestHost.Run("click " + Auctions + "itemListingView/scrollView/" + row + "/cancel");
            // Cancelling removes the auction and returns the item to the bank's items rather than
            // to the ship.
            TestHost.Until(() => !Gs.Auctions.Values.Any(a => a.Owner == Gs.MyPlayer) && Gs.Bank.Items.Contains(item));
        }

        [Fact]
        public void ShipFactoryBuysAClassWithCreditsThenSwitchesToIt()
        {
            TestHost.LoginToMain();
            Gs.Local.Planet.OnClick();
            string screen = TestHost.Run("frames 3", "screen");
            ShipFactoryShipCard[] cards = Host.Find(Planet.TrimEnd('/')).GetComponentsInChildren<ShipFactoryShipCard>();
            // One card for each ship class, 19 in all.
            Assert.Equal(19, cards.Length);
            // The current ship is selected: no buy and no use buttons.
            Assert.Contains(Planet + "subtitle  [text=\"Otis\"]", screen);
            Assert.DoesNotContain("buyWithCredits", screen);
            Assert.DoesNotContain("useShip", screen);

            // Each card is named after its class.
            screen = TestHost.Run("click " + Planet + "shipListingView/cardGrid/Class 1/toggle", "frames 2",
                "click " + Planet + "shipFactoryView/buyWithBlackDollars", "frames 2", "screen");
            // Class 1 costs 20,000 credits or 20 combat points, and its BlackDollar price of 2,000
            // brings up the warning popup.
            Assert.Contains("creditValueLabel  [text=\"20,000\"]", screen);
            Assert.Contains("combatPointValueLabel  [text=\"20\"]", screen);
            Assert.Contains("DialogManager/BlackDollarPopupDialog/messageText  [text=\"That requires 2,000 BlackDollars!\"]", screen);

            // 15 combat points do not pay for 20: the server refuses.
            TestHost.Run("click DialogManager/BlackDollarPopupDialog/okButton", "click " + Planet + "shipFactoryView/buyWithCombatPoints");
            TestHost.Until(() => TestHost.Run("screen").Contains("[text=\"You cannot afford that ship.\"]"));
            TestHost.Run("click " + Planet + "shipFactoryView/buyWithCredits");
            // Waits until the class is owned before the use button is clicked.
            TestHost.Until(() => Gs.Ships[(ShipClass)1]);
            TestHost.Run("frames 2", "click " + Planet + "shipFactoryView/useShip");
            TestHost.Until(() => Gs.MyShip.Class == (ShipClass)1);
            // 50,000 less the 20,000 price.
            Assert.Equal(30000, Gs.Bank.Credits);
        }

        [Fact]
        public void TerraformingPageShowsProgressRuValueAndNextUnlock()
        {
            TestHost.LoginToMain();
            Gs.Local.Planet.OnClick();
            // The terraforming view takes the place of the ship factory view within the same
            // dialog.
            string screen = TestHost.Run("frames 3", "click " + Planet + "shipFactoryView/showTerraformingView", "frames 2", "screen");
            Assert.Contains(Planet + "subtitle  [text=\"TERRAFORMING\"]", screen);
            Assert.Contains(Planet + "terraformingView/researchProgressLabel  [text=\"0.25\"]", screen);
            Assert.Contains(Planet + "terraformingView/researchUnitValue  [text=\"1 Research Unit (RU) = 33\"]", screen);
            Assert.Contains(Planet + "terraformingView/nextUnlockLabel  [text=\"3\"]", screen);
            Assert.DoesNotContain(Planet + "shipFactoryView", screen);
        }

        [Fact]
        public void ResourceMarketLabelsTradesAndRelabels()
        {
            TestHost.LoginToMain();
            // Two ships bought for all 50,000 credits: the max-buy buttons then follow the credits.
            Gs.DoBuyShip((ShipClass)1, CurrencyType.NormalCredits);
            Gs.DoBuyShip((ShipClass)2, CurrencyType.NormalCredits);
            // Both purchases have landed once the credits reach zero.
            TestHost.Until(() => Gs.Bank.Credits == 0);
            Gs.Local.StarPort.OnClick();
            string market = Starport + "resourceMarketView/";
            string screen = TestHost.Run("frames 3", "screen");
            // A full hold hides the buy buttons and keeps the sell ones.
            Assert.DoesNotContain(market + "buySingleMetal", screen);
            // Selling all 100 metals pays $1000, that is $10 a unit.
            Assert.Contains(market + "sellAllMetals/quantityLabel  [text=\"-100\"]", screen);
            Assert.Contains(market + "sellAllMetals/costLabel  [text=\"+$1000\"]", screen);

            TestHost.Run("click " + market + "sellAllMetals");
            TestHost.Until(() => Gs.MyShip.Metals == 0);
            screen = TestHost.Run("frames 2", "screen");
            // With 1,000 credits from the sale and a buy price of $20 a unit, the max buy is 50,
            // and half of it, 25, costs $500.
            Assert.Contains(market + "buyMaxMetals/quantityLabel  [text=\"+50\"]", screen);
            Assert.Contains(market + "buyHalfMetals/costLabel  [text=\"-$500\"]", screen);

            TestHost.Run("click " + market + "buyHalfMetals");
            TestHost.Until(() => Gs.MyShip.Metals == 25);
            screen = TestHost.Run("frames 2", "screen");
            // 25 bought for $500 leaves 500 credits, enough for 25 more, and 25 are now held to
            // sell.
            Assert.Equal(500, Gs.Bank.Credits);
            Assert.Contains(market + "buyMaxMetals/quantityLabel  [text=\"+25\"]", screen);
            Assert.Contains(market + "sellAllMetals/quantityLabel  [text=\"-25\"]", screen);
        }

        [Fact]
        public void HalfButtonOfTwoOrThreeUnitsReadsAndTradesOne()
        {
            TestHost.LoginToMain();
            Gs.Local.StarPort.OnClick();
            string half = Starport + "resourceMarketView/sellHalfRadioactives";
            // 10 radioactives, half sold twice: 5, then 3; the half of 3 is 1.
            TestHost.Run("frames 3", "click " + half);
            TestHost.Until(() => Gs.MyShip.Radioactives == 5);
            TestHost.Run("frames 2", "click " + half);
            // Half of 5 rounds down to 2, taking the hold from 5 to 3.
            TestHost.Until(() => Gs.MyShip.Radioactives == 3);
            string screen = TestHost.Run("frames 2", "screen");
            Assert.Contains(half + "/quantityLabel  [text=\"-1\"]", screen);
            // The unit price for selling radioactives is $30.
            Assert.Contains(half + "/costLabel  [text=\"+$30\"]", screen);
            TestHost.Run("click " + half);
            // Selling that one unit leaves 2.
            TestHost.Until(() => Gs.MyShip.Radioactives == 2);
        }

        [Fact]
        public void ItemMarketTabListsTheStarportStock()
        {
            TestHost.LoginToMain();
            Gs.Local.StarPort.OnClick();
            // The item market tab replaces the resource view and lists the starport's stock by
            // name.
            string screen = TestHost.Run("frames 3", "click " + Starport + "itemMarketTab", "frames 3", "screen");
            Assert.DoesNotContain(Starport + "resourceMarketView", screen);
            Assert.Contains("[text=\"Carbide Hull IV\"]", screen);
            Assert.Contains("[text=\"Storage 1 II\"]", screen);
        }

        [Fact]
        public void GarrisonDialogClosesWhenTheShipLeavesItsSector()
        {
            TestHost.LoginToMain();
            Gs.Local.Garrison.OnClick();
            TestHost.Run("frames 3");
            Assert.True(DialogManager.GetDialog<GarrisonDialog>().isVisible);
            // A course to cell (11, 10) takes the ship out of the garrison's sector; Until waits
            // for the local garrison to be cleared.
            Gs.Course.Set(11, 10);
            TestHost.Until(() => Gs.Local.Garrison == null);
            // The dialog hides on a later frame, so two frames pass before the check.
            TestHost.Run("frames 2");
            Assert.False(DialogManager.GetDialog<GarrisonDialog>().isVisible);
        }

        /// <summary>The path of a button of the garrison bank's first row.</summary>
        private static string RowButton(string button)
        {
            // Only the first row cell found in the scroll view is used.
            GarrisonEquipmentItemCell cell = Host.Find(Garrison + "itemBankView/itemScrollView").GetComponentInChildren<GarrisonEquipmentItemCell>();
            return Garrison + "itemBankView/itemScrollView/" + cell.name + "/" + button;
        }
    }
}
