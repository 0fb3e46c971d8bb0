/*
 * Checks equipment items from the per-type caches. Covered: stats by class, rank and rarity;
 * energy point costs; prices that scale with durability; engineering upgrades and their costs; the
 * byte round trip; and the text shown for an item. A cache returns the same instance for the same
 * arguments, so several tests compare items with Assert.Same instead of field by field. Upgrades
 * and decoded items are checked as those cached instances.
 */
using System.Text;
using MisaTix.Library;
using MisaTix.Library.Entities;
using MisaTix.Library.Items;
using Xunit;

namespace MisaTix.Tests
{
    public class ItemTests
    {
        /// <summary>
        /// Durability defaults to a full 100; both trailing flags are false.
        /// </summary>
        private static ArmorItem Armor(ArmorClass c, sbyte ep, ItemRarity r, sbyte durability = 100)
        {
            return ArmorCache.Get(c, ep, r, durability, false, false);
        }

        [Theory]
        [InlineData(ArmorClass.TITANIUM_HULL, 4, ItemRarity.RARE, 860, -1000, 2f, 3.5f)]
        [InlineData(ArmorClass.CARBIDE_HULL, 4, ItemRarity.LEGENDARY, 1620, 1000, -4f, 4.5f)]
        [InlineData(ArmorClass.EXOPRENE_SHIELD, 2, ItemRarity.UNCOMMON, 420, -500, 1f, 0f)]
        public void ArmorStatsFollowClassRankAndRarity(ArmorClass c, int ep, ItemRarity r, int hull, int move, float evasion, float grappleResist)
        {
            ArmorItem item = Armor(c, (sbyte)ep, r);
            Assert.Equal(hull, item.MaxHullBonus);
            // A positive move adjustment means added move time, which the text test lists under
            // Cons for the carbide hull.
            Assert.Equal(move, item.MoveSpeedMSAdjust);
            Assert.Equal(evasion, item.EvasionChance);
            Assert.Equal(grappleResist, item.GrappleResist);
        }

        [Fact]
        public void EPCostFallsWithRarityAndNeverGoesBelowZero()
        {
            // Rank 5 RARE diamond armor costs 3 EP, while rank 2 at ULTIMATE is held at 0 instead
            // of dropping below zero.
            Assert.Equal(3, Armor(ArmorClass.DIAMOND_ARMOR, 5, ItemRarity.RARE).EPCost);
            Assert.Equal(0, Armor(ArmorClass.DIAMOND_ARMOR, 2, ItemRarity.ULTIMATE).EPCost);
            Assert.Equal(2, HarvesterCache.Get(HarvesterClass.HX_V1, ItemRarity.RARE, 100, false, false).EPCost);
            // Engines drop one EP per rarity step shown: 2 at COMMON, 1 at RARE, 0 at PRECURSOR.
            Assert.Equal(2, EngineCache.Get(default(EngineClass), ItemRarity.COMMON, 100, false, false).EPCost);
            Assert.Equal(1, EngineCache.Get(default(EngineClass), ItemRarity.RARE, 100, false, false).EPCost);
            Assert.Equal(0, EngineCache.Get(default(EngineClass), ItemRarity.PRECURSOR, 100, false, false).EPCost);
            Assert.Equal(0, SpecialCache.Get(SpecialClass.SCOUT, ShipClass.OTIS, ItemRarity.RARE, 100, false, false).EPCost);
        }

        [Fact]
        public void ValuesScaleWithDurability()
        {
            ArmorItem item = Armor(ArmorClass.TITANIUM_HULL, 5, ItemRarity.UNCOMMON, 50);
            // At durability 50 the actual credit value is half the maximum: 20200 becomes 10100.
            // The rest follow from it: starport sell is half of that (5050), BlackDollar value a
            // tenth (1010), and the auction posting cost half of the BlackDollar value (505).
            Assert.Equal(20200, item.MaxCreditValue);
            Assert.Equal(10100, item.ActualCreditValue);
            Assert.Equal(5050, item.StarPortSellValue);
            Assert.Equal(1010, item.ActualBlackDollarValue);
            Assert.Equal(505, item.AuctionPostCost);
            Assert.True(item.CanAuction);
            // COMMON items cannot be auctioned, and a COMMON titanium hull of the same rank is
            // worth only 1450 at full durability.
            Assert.False(Armor(ArmorClass.TITANIUM_HULL, 5, ItemRarity.COMMON).CanAuction);
            Assert.Equal(1450, Armor(ArmorClass.TITANIUM_HULL, 5, ItemRarity.COMMON).MaxCreditValue);
        }

        [Fact]
        public void UpgradesStepRankRarityDurabilityAndShip()
        {
            ArmorItem armor = Armor(ArmorClass.OSMIUM_ARMOR, 5, ItemRarity.RARE, 40);
            // Upgrades return the cached instance for the stepped arguments, so Same holds: rank 5
            // to 6, RARE to ULTRA_RARE, durability unchanged.
            Assert.Same(Armor(ArmorClass.OSMIUM_ARMOR, 6, ItemRarity.RARE, 40), armor.GetUpgrade(EngineeringType.RANK_UP));
            Assert.Same(Armor(ArmorClass.OSMIUM_ARMOR, 5, ItemRarity.ULTRA_RARE, 40), armor.GetUpgrade(EngineeringType.RARITY));
            // Repair raises durability by 10, here from 40 to 50.
            Assert.Equal(50, armor.GetUpgrade(EngineeringType.REPAIR).Durability);
            // Armor has no class step, and COMMON armor gets no repair upgrade.
            Assert.Null(armor.GetUpgrade(EngineeringType.CLASS_UP));
            Assert.Null(Armor(ArmorClass.OSMIUM_ARMOR, 5, ItemRarity.COMMON, 40).GetUpgrade(EngineeringType.REPAIR));

            ComputerItem computer = ComputerCache.Get(default(ComputerClass), ShipClass.OTIS, ItemRarity.RARE, 100, false, false);
            // A computer's class-up moves its required ship from OTIS to the next class; it offers
            // no class-down and no repair.
            Assert.Equal((ShipClass)1, ((ComputerItem)computer.GetUpgrade(EngineeringType.CLASS_UP)).RequiredShip);
            Assert.False(computer.CanUpgrade(EngineeringType.CLASS_DOWN));
            Assert.False(computer.CanUpgrade(EngineeringType.REPAIR));

            // The first flag is true, which is what makes UNBIND available below.
            EngineItem engine = EngineCache.Get(default(EngineClass), ItemRarity.PRECURSOR, 100, true, false);
            // PRECURSOR steps up to ULTIMATE, which has no further rarity step.
            Assert.Equal(ItemRarity.ULTIMATE, engine.GetUpgrade(EngineeringType.RARITY).Rarity);
            Assert.False(engine.GetUpgrade(EngineeringType.RARITY).CanUpgrade(EngineeringType.RARITY));
            Assert.True(engine.CanUpgrade(EngineeringType.UNBIND));
            // Engines carry no rank, so RANK_UP yields null.
            Assert.Null(engine.GetUpgrade(EngineeringType.RANK_UP));
        }

        [Fact]
        public void EngineeringCostIsTheBlackDollarValueChange()
        {
            ArmorItem armor = Armor(ArmorClass.TITANIUM_HULL, 5, ItemRarity.UNCOMMON, 50);
            // Values are linear in durability, so a repair from 50 to 60 lifts the BlackDollar
            // value from 1010 to 1212, a change of 202.
            Assert.Equal(202, armor.GetEngineeringCost(EngineeringType.REPAIR));
            Assert.Equal(armor.GetUpgrade(EngineeringType.RARITY).ActualBlackDollarValue - 1010, armor.GetEngineeringCost(EngineeringType.RARITY));
            // Deconstructing costs nothing.
            Assert.Equal(0, armor.GetEngineeringCost(EngineeringType.DECONSTRUCT));
        }

        [Fact]
        public void ItemsWrittenAreReadBackAsTheSameInstances()
        {
            EquipmentItem[] items =
            {
                Armor(ArmorClass.AEGIS_GAMBIT, 7, ItemRarity.LEGENDARY, 80),
                WeaponCache.Get((WeaponClass)3, 4, ItemRarity.RARE, 90, false, true),
                StorageCache.Get((StorageClass)2, 3, ItemRarity.UNCOMMON, 100, true, false),
                HarvesterCache.Get(HarvesterClass.DCD_V7, ItemRarity.PRECURSOR, 12, false, false),
                EngineCache.Get((EngineClass)1, ItemRarity.ULTRA_RARE, 55, false, true),
                ComputerCache.Get((ComputerClass)2, ShipClass.ENKI, ItemRarity.RARE, 70, true, false),
                SpecialCache.Get(SpecialClass.TRACTOR, (ShipClass)4, ItemRarity.ULTIMATE, 100, false, false)
            };
            // All items share one buffer back to back, so each encoding must end exactly where the
            // next one begins for the reads to line up.
            ByteBuffer output = new ByteBuffer();
            foreach (EquipmentItem item in items)
            {
                item.Write(output);
            }
            ByteBuffer input = new ByteBuffer(output.ToArray());
            foreach (EquipmentItem item in items)
            {
                // Execute decodes one item from the current read position and yields the cached
                // instance, which Same confirms.
                Assert.Same(item, EquipmentItem.Execute(input));
            }
            // Zero bytes remaining proves the reads consumed exactly what was written.
            Assert.Equal(0, input.Remaining);
        }

        [Fact]
        public void TextShowsNameRarityAndStatLines()
        {
            ArmorItem armor = Armor(ArmorClass.CARBIDE_HULL, 4, ItemRarity.RARE);
            // The long name is the rarity, the class name and the rank as a Roman numeral.
            Assert.Equal("Rare Carbide Hull IV", armor.LongName);
            // Bonuses and penalties come as two separate newline-joined lists.
            Assert.Equal("+1620 Max Hull\n+3.5% Grapple Resist", armor.Pros);
            Assert.Equal("+1000ms Move Time\n-4% Evasion Chance", armor.Cons);
            Assert.Equal("items/armor_2_4", "items/" + armor.Icon);

            StringBuilder sb = new StringBuilder("[g]a[-] [r]b[-] [d1f1ff]c[-]");
            // GetNGUI rewrites the builder in place, turning the short tags [g] and [r] into
            // six-digit hex color tags and leaving tags already in hex as they are.
            sb.GetNGUI();
            Assert.Equal("[00ff00]a[-] [ff4400]b[-] [d1f1ff]c[-]", sb.ToString());
            Assert.Matches("^\\[[0-9a-f]{6}\\]$", ItemRarity.LEGENDARY.GetMarkup());
            Assert.Equal("Ultra Rare", ItemRarity.ULTRA_RARE.Name());
            // NUMERALS is indexed by the number itself, so entry 30 reads XXX.
            Assert.Equal("XXX", Util.NUMERALS[30]);
        }
    }
}
