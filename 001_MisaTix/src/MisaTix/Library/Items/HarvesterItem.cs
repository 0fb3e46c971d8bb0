/*
 * Models a harvester equipment item whose stats come only from two inputs: a readonly harvester
 * class and the Rarity held by EquipmentItem. Each class belongs to one of four families (LCD, HX,
 * WP, DCD), and each family has variants V1 to V12. Most stat getters switch on the exact variant
 * and return a value that grows linearly with the rarity's integer value, falling back to zero for
 * any class they don't name. One variant can feed several getters at once. Write appends the class
 * byte after the base fields, and the Append methods build display text through a shared
 * StringBuilder.
 */
using System;
using System.Text;
using UnityEngine;

namespace MisaTix.Library.Items
{
    /// <summary>
    /// Nothing is cached: every getter recomputes its value from _class and Rarity on each call.
    /// Adding a variant therefore means touching every switch that should know about it.
    /// </summary>
    public class HarvesterItem : EquipmentItem
    {
        public override ItemType Type
        {
            get { return ItemType.Harvester; }
        }

        /// <summary>
        /// Cost depends on family and rarity. Any rarity not named in the inner switches, COMMON
        /// included, gives 2, 3, 4 or 5 for LCD, HX, WP and DCD. RARE and ULTRA_RARE cost one less,
        /// LEGENDARY and PRECURSOR two less, and ULTIMATE three less, except that LCD ULTIMATE
        /// stays at 0 like LCD LEGENDARY.
        /// </summary>
        public override int EPCost
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V1:
                    case HarvesterClass.LCD_V2:
                    case HarvesterClass.LCD_V3:
                    case HarvesterClass.LCD_V4:
                    case HarvesterClass.LCD_V5:
                    case HarvesterClass.LCD_V6:
                    case HarvesterClass.LCD_V7:
                    case HarvesterClass.LCD_V8:
                    case HarvesterClass.LCD_V9:
                    case HarvesterClass.LCD_V10:
                    case HarvesterClass.LCD_V11:
                    case HarvesterClass.LCD_V12:
                        switch (Rarity)
                        {
                            case ItemRarity.RARE:
                            case ItemRarity.ULTRA_RARE:
                                return 1;
                            case ItemRarity.LEGENDARY:
                            case ItemRarity.PRECURSOR:
                            case ItemRarity.ULTIMATE:
                                return 0;
                            default:
                                return 2;
                        }
                    case HarvesterClass.HX_V1:
                    case HarvesterClass.HX_V2:
                    case HarvesterClass.HX_V3:
                    case HarvesterClass.HX_V4:
                    case HarvesterClass.HX_V5:
                    case HarvesterClass.HX_V6:
                    case HarvesterClass.HX_V7:
                    case HarvesterClass.HX_V8:
                    case HarvesterClass.HX_V9:
                    case HarvesterClass.HX_V10:
                    case HarvesterClass.HX_V11:
                    case HarvesterClass.HX_V12:
                        switch (Rarity)
                        {
                            case ItemRarity.RARE:
                            case ItemRarity.ULTRA_RARE:
                                return 2;
                            case ItemRarity.LEGENDARY:
                            case ItemRarity.PRECURSOR:
                                return 1;
                            case ItemRarity.ULTIMATE:
                                return 0;
                            default:
                                return 3;
                        }
                    case HarvesterClass.WP_V1:
                    case HarvesterClass.WP_V2:
                    case HarvesterClass.WP_V3:
                    case HarvesterClass.WP_V4:
                    case HarvesterClass.WP_V5:
                    case HarvesterClass.WP_V6:
                    case HarvesterClass.WP_V7:
                    case HarvesterClass.WP_V8:
                    case HarvesterClass.WP_V9:
                    case HarvesterClass.WP_V10:
                    case HarvesterClass.WP_V11:
                    case HarvesterClass.WP_V12:
                        switch (Rarity)
                        {
                            case ItemRarity.RARE:
                            case ItemRarity.ULTRA_RARE:
                                return 3;
                            case ItemRarity.LEGENDARY:
                            case ItemRarity.PRECURSOR:
                                return 2;
                            case ItemRarity.ULTIMATE:
                                return 1;
                            default:
                                return 4;
                        }
                    case HarvesterClass.DCD_V1:
                    case HarvesterClass.DCD_V2:
                    case HarvesterClass.DCD_V3:
                    case HarvesterClass.DCD_V4:
                    case HarvesterClass.DCD_V5:
                    case HarvesterClass.DCD_V6:
                    case HarvesterClass.DCD_V7:
                    case HarvesterClass.DCD_V8:
                    case HarvesterClass.DCD_V9:
                    case HarvesterClass.DCD_V10:
                    case HarvesterClass.DCD_V11:
                    case HarvesterClass.DCD_V12:
                        switch (Rarity)
                        {
                            case ItemRarity.RARE:
                            case ItemRarity.ULTRA_RARE:
                                return 4;
                            case ItemRarity.LEGENDARY:
                            case ItemRarity.PRECURSOR:
                                return 3;
                            case ItemRarity.ULTIMATE:
                                return 2;
                            default:
                                return 5;
                        }
                }
                // Only a class outside all four families reaches this line, and such an item costs
                // nothing.
                return 0;
            }
        }

        /// <summary>
        /// COMMON gets a flat value equal to half the family's multiplier. Every other rarity grows
        /// with the cube of its integer value. For example, an HX item whose rarity casts to 3
        /// gives 3 * 3 * 3 * 3800 = 102600.
        /// </summary>
        public override int MaxCreditValue
        {
            get
            {
                // The rarity is cast once so that the cube below uses plain int arithmetic.
                int rarity = (int)Rarity;
                switch (_class)
                {
                    case HarvesterClass.LCD_V1:
                    case HarvesterClass.LCD_V2:
                    case HarvesterClass.LCD_V3:
                    case HarvesterClass.LCD_V4:
                    case HarvesterClass.LCD_V5:
                    case HarvesterClass.LCD_V6:
                    case HarvesterClass.LCD_V7:
                    case HarvesterClass.LCD_V8:
                    case HarvesterClass.LCD_V9:
                    case HarvesterClass.LCD_V10:
                    case HarvesterClass.LCD_V11:
                    case HarvesterClass.LCD_V12:
                        if (Rarity == ItemRarity.COMMON)
                            return 1800;
                        // The COMMON check above runs first, so this formula is never applied to
                        // COMMON. The result differs from the flat COMMON value unless COMMON
                        // happens to cast to a value whose cube is one half, which no integer
                        // satisfies.
                        return rarity * rarity * rarity * 3600;
                    case HarvesterClass.HX_V1:
                    case HarvesterClass.HX_V2:
                    case HarvesterClass.HX_V3:
                    case HarvesterClass.HX_V4:
                    case HarvesterClass.HX_V5:
                    case HarvesterClass.HX_V6:
                    case HarvesterClass.HX_V7:
                    case HarvesterClass.HX_V8:
                    case HarvesterClass.HX_V9:
                    case HarvesterClass.HX_V10:
                    case HarvesterClass.HX_V11:
                    case HarvesterClass.HX_V12:
                        if (Rarity == ItemRarity.COMMON)
                            return 1900;
                        return rarity * rarity * rarity * 3800;
                    case HarvesterClass.WP_V1:
                    case HarvesterClass.WP_V2:
                    case HarvesterClass.WP_V3:
                    case HarvesterClass.WP_V4:
                    case HarvesterClass.WP_V5:
                    case HarvesterClass.WP_V6:
                    case HarvesterClass.WP_V7:
                    case HarvesterClass.WP_V8:
                    case HarvesterClass.WP_V9:
                    case HarvesterClass.WP_V10:
                    case HarvesterClass.WP_V11:
                    case HarvesterClass.WP_V12:
                        if (Rarity == ItemRarity.COMMON)
                            return 2000;
                        return rarity * rarity * rarity * 4000;
                    case HarvesterClass.DCD_V1:
                    case HarvesterClass.DCD_V2:
                    case HarvesterClass.DCD_V3:
                    case HarvesterClass.DCD_V4:
                    case HarvesterClass.DCD_V5:
                    case HarvesterClass.DCD_V6:
                    case HarvesterClass.DCD_V7:
                    case HarvesterClass.DCD_V8:
                    case HarvesterClass.DCD_V9:
                    case HarvesterClass.DCD_V10:
                    case HarvesterClass.DCD_V11:
                    case HarvesterClass.DCD_V12:
                        if (Rarity == ItemRarity.COMMON)
                            return 2200;
                        return rarity * rarity * rarity * 4400;
                }
                // A class outside the four families yields int.MinValue here, unlike the zero
                // fallback in the other getters.
                return int.MinValue;
            }
        }

        /// <summary>
        /// The icon tag comes from an extension method that receives only the class, so rarity is
        /// not passed to it.
        /// </summary>
        public override string IconTag { get { return _class.IconTag(); } }

        /// <summary>
        /// Each rarity step takes 5000 ms off an 85000 ms base. A rarity that casts to 4 gives
        /// 85000 - 20000 = 65000 ms. A rarity of 17 or more would bring the value to zero or below.
        /// </summary>
        public int HarvestSpeedMS { get { return 85000 - ((int)Rarity * 5000); } }
        /// <summary>
        /// Capacity depends only on the family, not on the variant number or the rarity: LCD 2, HX
        /// 3, WP 4, DCD 5.
        /// </summary>
        public int HarvestCapacity
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V1:
                    case HarvesterClass.LCD_V2:
                    case HarvesterClass.LCD_V3:
                    case HarvesterClass.LCD_V4:
                    case HarvesterClass.LCD_V5:
                    case HarvesterClass.LCD_V6:
                    case HarvesterClass.LCD_V7:
                    case HarvesterClass.LCD_V8:
                    case HarvesterClass.LCD_V9:
                    case HarvesterClass.LCD_V10:
                    case HarvesterClass.LCD_V11:
                    case HarvesterClass.LCD_V12:
                        return 2;
                    case HarvesterClass.HX_V1:
                    case HarvesterClass.HX_V2:
                    case HarvesterClass.HX_V3:
                    case HarvesterClass.HX_V4:
                    case HarvesterClass.HX_V5:
                    case HarvesterClass.HX_V6:
                    case HarvesterClass.HX_V7:
                    case HarvesterClass.HX_V8:
                    case HarvesterClass.HX_V9:
                    case HarvesterClass.HX_V10:
                    case HarvesterClass.HX_V11:
                    case HarvesterClass.HX_V12:
                        return 3;
                    case HarvesterClass.WP_V1:
                    case HarvesterClass.WP_V2:
                    case HarvesterClass.WP_V3:
                    case HarvesterClass.WP_V4:
                    case HarvesterClass.WP_V5:
                    case HarvesterClass.WP_V6:
                    case HarvesterClass.WP_V7:
                    case HarvesterClass.WP_V8:
                    case HarvesterClass.WP_V9:
                    case HarvesterClass.WP_V10:
                    case HarvesterClass.WP_V11:
                    case HarvesterClass.WP_V12:
                        return 4;
                    case HarvesterClass.DCD_V1:
                    case HarvesterClass.DCD_V2:
                    case HarvesterClass.DCD_V3:
                    case HarvesterClass.DCD_V4:
                    case HarvesterClass.DCD_V5:
                    case HarvesterClass.DCD_V6:
                    case HarvesterClass.DCD_V7:
                    case HarvesterClass.DCD_V8:
                    case HarvesterClass.DCD_V9:
                    case HarvesterClass.DCD_V10:
                    case HarvesterClass.DCD_V11:
                    case HarvesterClass.DCD_V12:
                        return 5;
                }
                // This fallback, for a class outside the families, is one below LCD's value.
                return 1;
            }
        }
        /// <summary>
        /// Only the V3 variant of each family grants resource capacity; every other class returns
        /// 0. The same V3 classes also feed MetalRepairMod and one resist property each.
        /// </summary>
        public override int ResourceCapacity
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V3:
                        return (int)Rarity;
                    case HarvesterClass.HX_V3:
                        // Adding 0.5f before truncating to int rounds halves up. Rarity 3 gives
                        // 4.5 + 0.5 = 5, and rarity 1 gives 1.5 + 0.5 = 2.
                        return (int)((int)Rarity * 1.5f + 0.5f);
                    case HarvesterClass.WP_V3:
                        return (int)Rarity * 2;
                    case HarvesterClass.DCD_V3:
                        // The same rounding applies at 2.5 per step. Rarity 3 gives 7.5 + 0.5 = 8,
                        // while rarity 2 gives 5 + 0.5 = 5.5, which truncates to 5.
                        return (int)((int)Rarity * 2.5f + 0.5f);
                }
                return 0;
            }
        }
        /// <summary>
        /// The adjustment is negative and grows in size with rarity. Within a family, V5 scales
        /// much harder than V9. WP_V5 at rarity 4 gives 4 * -250 = -1000, while WP_V9 at the same
        /// rarity gives -460.
        /// </summary>
        public override int MoveSpeedMSAdjust
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V5:
                        return (int)Rarity * -150;
                    case HarvesterClass.HX_V5:
                        return (int)Rarity * -200;
                    case HarvesterClass.WP_V5:
                        return (int)Rarity * -250;
                    case HarvesterClass.DCD_V5:
                        return (int)Rarity * -300;
                    // V9 variants also feed EvasionChance, SplashChance and one resist property
                    // each, so changing one of them shifts several stats together.
                    case HarvesterClass.LCD_V9:
                        return (int)Rarity * -50;
                    case HarvesterClass.HX_V9:
                        return (int)Rarity * -75;
                    case HarvesterClass.WP_V9:
                        return (int)Rarity * -115;
                    case HarvesterClass.DCD_V9:
                        return (int)Rarity * -145;
                }
                return 0;
            }
        }
        /// <summary>
        /// This is a fractional modifier that grows linearly with rarity and is granted by V3 and
        /// V6 variants. V6 scales faster than V3 within the same family. DCD_V6 at rarity 7 gives 7
        /// * 0.0286 ≈ 0.2.
        /// </summary>
        public override float MetalRepairMod
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V3:
                        return (int)Rarity * 0.004f;
                    case HarvesterClass.HX_V3:
                        return (int)Rarity * 0.006f;
                    case HarvesterClass.WP_V3:
                        return (int)Rarity * 0.01f;
                    case HarvesterClass.DCD_V3:
                        return (int)Rarity * 0.013f;
                    case HarvesterClass.LCD_V6:
                        return (int)Rarity * 0.01f;
                    case HarvesterClass.HX_V6:
                        return (int)Rarity * 0.015f;
                    case HarvesterClass.WP_V6:
                        return (int)Rarity * 0.02f;
                    case HarvesterClass.DCD_V6:
                        return (int)Rarity * 0.0286f;
                }
                return 0f;
            }
        }
        /// <summary>
        /// Only V10 variants grant this. Dividing by a float literal keeps the result fractional,
        /// where integer division would truncate every small rarity to 0. At rarity 4, LCD_V10
        /// gives 4 / 200 = 0.02 and DCD_V10 gives 4 / 76 ≈ 0.0526.
        /// </summary>
        public override float OutgoingDamageMod
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V10:
                        return (int)Rarity / 200f;
                    case HarvesterClass.HX_V10:
                        return (int)Rarity / 130f;
                    case HarvesterClass.WP_V10:
                        return (int)Rarity / 93f;
                    case HarvesterClass.DCD_V10:
                        return (int)Rarity / 76f;
                }
                return 0f;
            }
        }
        /// <summary>
        /// This is the only stat that adds a per-family base to the rarity term, so V1 variants
        /// still yield 0.01 to 0.04 when the rarity casts to 0. HX_V1 at rarity 3 gives 0.02 + 0.03
        /// = 0.05. V1 variants also feed EvasionChance.
        /// </summary>
        public override float XpMod
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V1:
                        return 0.01f + ((int)Rarity * 0.01f);
                    case HarvesterClass.HX_V1:
                        return 0.02f + ((int)Rarity * 0.01f);
                    case HarvesterClass.WP_V1:
                        return 0.03f + ((int)Rarity * 0.01f);
                    case HarvesterClass.DCD_V1:
                        return 0.04f + ((int)Rarity * 0.01f);
                }
                return 0f;
            }
        }
        /// <summary>
        /// V4 variants add a flat amount per rarity step. WP_V4 at rarity 5 gives 500, and DCD_V4
        /// at the same rarity gives 715.
        /// </summary>
        public override int MaxHullBonus
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V4:
                        return (int)Rarity * 75;
                    case HarvesterClass.HX_V4:
                        return (int)Rarity * 85;
                    case HarvesterClass.WP_V4:
                        return (int)Rarity * 100;
                    case HarvesterClass.DCD_V4:
                        return (int)Rarity * 143;
                }
                return 0;
            }
        }
        /// <summary>
        /// Only V7 variants grant this. The fraction per rarity step rises from 0.015 for LCD to
        /// 0.035 for DCD, so DCD_V7 at rarity 4 gives 0.14.
        /// </summary>
        public override float CriticalDamageMod
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V7:
                        return (int)Rarity * 0.015f;
                    case HarvesterClass.HX_V7:
                        return (int)Rarity * 0.02f;
                    case HarvesterClass.WP_V7:
                        return (int)Rarity * 0.025f;
                    case HarvesterClass.DCD_V7:
                        return (int)Rarity * 0.035f;
                }
                return 0;
            }
        }
        /// <summary>
        /// The chance getters work on a much larger scale than the fractional Mod getters above,
        /// with whole units per rarity step. DCD_V2 at rarity 4 gives 10, while LCD_V2 gives 4.
        /// </summary>
        public override float CriticalChance
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V2:
                        // The int value widens implicitly to float, so the result is exactly the
                        // rarity value.
                        return (int)Rarity;
                    case HarvesterClass.HX_V2:
                        return (int)Rarity * 1.5f;
                    case HarvesterClass.WP_V2:
                        return (int)Rarity * 2f;
                    case HarvesterClass.DCD_V2:
                        return (int)Rarity * 2.5f;
                }
                return 0;
            }
        }
        /// <summary>
        /// Both V1 and V9 variants contribute, and V9 scales more gently within each family. At
        /// rarity 4, DCD_V1 gives 10 but DCD_V9 gives 4.
        /// </summary>
        public override float EvasionChance
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V1:
                        return (int)Rarity;
                    case HarvesterClass.HX_V1:
                        return (int)Rarity * 1.5f;
                    case HarvesterClass.WP_V1:
                        return (int)Rarity * 2f;
                    case HarvesterClass.DCD_V1:
                        return (int)Rarity * 2.5f;
                    case HarvesterClass.LCD_V9:
                        return (int)Rarity / 2f;
                    case HarvesterClass.HX_V9:
                        // Dividing by 1.6 is the same as multiplying by 0.625, so rarity 4 gives
                        // 2.5.
                        return (int)Rarity / 1.6f;
                    case HarvesterClass.WP_V9:
                        return (int)Rarity / 1.2f;
                    case HarvesterClass.DCD_V9:
                        return (int)Rarity;
                }
                return 0;
            }
        }
        /// <summary>
        /// This is the third stat fed by V9 variants, after MoveSpeedMSAdjust and EvasionChance.
        /// WP_V9 at rarity 4 gives 10.
        /// </summary>
        public override float SplashChance
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V9:
                        return (int)Rarity * 1.5f;
                    case HarvesterClass.HX_V9:
                        return (int)Rarity * 2f;
                    case HarvesterClass.WP_V9:
                        return (int)Rarity * 2.5f;
                    case HarvesterClass.DCD_V9:
                        return (int)Rarity * 3f;
                }
                return 0;
            }
        }
        /// <summary>
        /// Only V12 variants grant this. DCD uses a 2.75 step, so at rarity 4 it gives 11, against
        /// LCD's 4.
        /// </summary>
        public override float GrappleChance
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V12:
                        return (int)Rarity;
                    case HarvesterClass.HX_V12:
                        return (int)Rarity * 1.5f;
                    case HarvesterClass.WP_V12:
                        return (int)Rarity * 2f;
                    case HarvesterClass.DCD_V12:
                        return (int)Rarity * 2.75f;
                }
                return 0;
            }
        }
        /// <summary>
        /// Only V11 variants grant this. LCD, HX and WP divide the rarity, while DCD multiplies it.
        /// At rarity 6 the results are about 4.62, 5, 5.45 and 7.2.
        /// </summary>
        public override float StunChance
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V11:
                        return (int)Rarity / 1.3f;
                    case HarvesterClass.HX_V11:
                        return (int)Rarity / 1.2f;
                    case HarvesterClass.WP_V11:
                        return (int)Rarity / 1.1f;
                    case HarvesterClass.DCD_V11:
                        return (int)Rarity * 1.2f;
                }
                return 0;
            }
        }
        /// <summary>
        /// Only V8 variants grant this. At rarity 3 the results are 4.5, 6, 7.8 and 9.9 from LCD to
        /// DCD.
        /// </summary>
        public override float HitChance
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V8:
                        return (int)Rarity * 1.5f;
                    case HarvesterClass.HX_V8:
                        return (int)Rarity * 2f;
                    case HarvesterClass.WP_V8:
                        return (int)Rarity * 2.6f;
                    case HarvesterClass.DCD_V8:
                        return (int)Rarity * 3.3f;
                }
                return 0;
            }
        }

        /// <summary>
        /// Every resist getter uses the same scheme: a family base of 5, 6, 8 or 11 plus one per
        /// rarity step, granted by a scattered set of variants. A single variant may use a steeper
        /// rarity term instead. Here HX_V4 at rarity 4 gives 6 + 6 = 12.
        /// </summary>
        public override float StunResist
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V3:
                    case HarvesterClass.LCD_V7:
                    case HarvesterClass.LCD_V11:
                        return 5f + (int)Rarity;
                    case HarvesterClass.HX_V4:
                        return 6f + ((int)Rarity * 1.5f);
                    case HarvesterClass.HX_V8:
                    case HarvesterClass.HX_V12:
                        return 6f + (int)Rarity;
                    case HarvesterClass.WP_V5:
                    case HarvesterClass.WP_V9:
                        return 8f + (int)Rarity;
                    case HarvesterClass.DCD_V2:
                        return 11f + ((int)Rarity * 1.5f);
                    case HarvesterClass.DCD_V6:
                    case HarvesterClass.DCD_V10:
                        return 11f + (int)Rarity;
                }
                return 0;
            }
        }
        /// <summary>
        /// LCD_V4 is the steeper case in this getter, so rarity 4 gives 5 + 6 = 11 instead of 9.
        /// </summary>
        public override float GrappleResist
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V4:
                        return 5f + ((int)Rarity * 1.5f);
                    case HarvesterClass.LCD_V8:
                    case HarvesterClass.LCD_V12:
                        return 5f + (int)Rarity;
                    case HarvesterClass.HX_V5:
                    case HarvesterClass.HX_V9:
                        return 6f + (int)Rarity;
                    case HarvesterClass.WP_V2:
                    case HarvesterClass.WP_V6:
                    case HarvesterClass.WP_V10:
                        return 8f + (int)Rarity;
                    case HarvesterClass.DCD_V3:
                    case HarvesterClass.DCD_V7:
                    case HarvesterClass.DCD_V11:
                        return 11f + (int)Rarity;
                }
                return 0;
            }
        }
        /// <summary>
        /// DCD_V4 doubles the rarity term here, so rarity 3 gives 11 + 6 = 17 instead of 14.
        /// </summary>
        public override float CriticalResist
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V5:
                    case HarvesterClass.LCD_V9:
                        return 5f + (int)Rarity;
                    case HarvesterClass.HX_V2:
                    case HarvesterClass.HX_V6:
                    case HarvesterClass.HX_V10:
                        return 6f + (int)Rarity;
                    case HarvesterClass.WP_V3:
                    case HarvesterClass.WP_V7:
                    case HarvesterClass.WP_V11:
                        return 8f + (int)Rarity;
                    case HarvesterClass.DCD_V4:
                        return 11f + ((int)Rarity * 2);
                    case HarvesterClass.DCD_V8:
                    case HarvesterClass.DCD_V12:
                        return 11f + (int)Rarity;
                }
                return 0;
            }
        }
        /// <summary>
        /// WP_V4 and DCD_V5 double the rarity term. At rarity 3, WP_V4 gives 8 + 6 = 14.
        /// </summary>
        public override float SplashResist
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V2:
                    case HarvesterClass.LCD_V6:
                    case HarvesterClass.LCD_V10:
                         return 5f + (int)Rarity;
                    case HarvesterClass.HX_V3:
                    case HarvesterClass.HX_V7:
                    case HarvesterClass.HX_V11:
                        return 6f + (int)Rarity;
                    case HarvesterClass.WP_V4:
                        return 8f + ((int)Rarity * 2);
                    case HarvesterClass.WP_V8:
                    case HarvesterClass.WP_V12:
                        return 8f + (int)Rarity;
                    case HarvesterClass.DCD_V5:
                        return 11f + ((int)Rarity * 2);
                    case HarvesterClass.DCD_V9:
                        return 11f + (int)Rarity;
                }
                return 0;
            }
        }









        /// <summary>
        /// Every stat switch above branches on this field. It is readonly, so an item's class
        /// cannot change after construction.
        /// </summary>
        private readonly HarvesterClass _class;
        public HarvesterClass Class
        {
            get
            {
                return _class;
            }
        }

        /// <summary>
        /// Protected internal restricts construction to this assembly and to subclasses. Rarity,
        /// durability and the two flags are passed to EquipmentItem, and only the class is stored
        /// here.
        /// </summary>
        protected internal HarvesterItem(HarvesterClass harvesterClass, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip) : base(rarity, durability, noDrop, bindOnEquip)
        {
            _class = harvesterClass;
        }

        /// <summary>
        /// The class byte is written after everything the base class writes, so anything that reads
        /// this layout must read the base fields first. The sbyte cast holds HarvesterClass values
        /// only within the sbyte range.
        /// </summary>
        public override void Write(IByteBuffer output)
        {
            base.Write(output);
            output.Write((sbyte)_class);
        }

        /// <summary>
        /// The name comes only from the class, so it carries no rarity; AppendSubTitle supplies the
        /// rarity instead.
        /// </summary>
        public override void AppendName(StringBuilder sb)
        {
            sb.Append(_class.Name());
        }

        /// <summary>
        /// The lookup is handed to HarvesterCache along with this item. CanUpgrade is the local
        /// check on whether an engineering type applies to the item.
        /// </summary>
        public override EquipmentItem GetUpgrade(EngineeringType type)
        {
            return HarvesterCache.GetUpgrade(type, this);
        }

        public override bool CanUpgrade(EngineeringType type)
        {
            // Any rarity that casts to 0 or 1 blocks every engineering type, deconstruction
            // included.
            if ((int)Rarity <= 1)
                return false;
            switch (type)
            {
                case EngineeringType.DECONSTRUCT:
                    return true;
                case EngineeringType.REPAIR:
                    // Both bounds are exclusive: durability 1 and durability 100 both refuse
                    // repair, while 2 through 99 allow it.
                    return Durability > 1 && Durability < 100;
                case EngineeringType.RARITY:
                    // An item whose rarity casts to 7 or more cannot have its rarity raised.
                    return (int)Rarity < 7;
                case EngineeringType.UNBIND:
                    // Unbinding is offered only while the item carries the NoDrop flag.
                    return NoDrop;
            }
            // Any engineering type not listed above is refused.
            return false;
        }




        /// <summary>
        /// The subtitle is the rarity's name followed by " Harvester", and no class information is
        /// added.
        /// </summary>
        public override void AppendSubTitle(StringBuilder sb)
        {
            sb.Append(Rarity.Name());
            sb.Append(" Harvester");
        }

        public override void AppendDescription(StringBuilder sb)
        {
            sb.Append(HarvestCapacity);
            sb.Append(" Harvest Capacity\n");
            // HarvestSpeedMS is always 85000 minus a multiple of 5000, so dividing by 1000 is
            // exact. Rarity 4 prints "65s Harvest Speed", and no newline follows this final line.
            sb.Append(HarvestSpeedMS / 1000);
            sb.Append("s Harvest Speed");
        }
    }
}
