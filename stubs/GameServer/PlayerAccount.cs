// Stand-in for the MisaTix game server: one account, its player and its ship.
using System;
using System.Collections.Generic;
using MisaTix.Library;
using MisaTix.Library.Entities;
using MisaTix.Library.Items;

namespace MisaTix.Server
{
    /// <summary>
    /// What the stand-in keeps of a player: the login, credits, location and one ship with its
    /// cargo, equipment, inventory and the bank.
    /// </summary>
    public class PlayerAccount
    {
        public string Name;
        public string Password;
        public bool Hardcore;
        public int PlayerId;
        public int ShipId;
        public ShipClass ShipClass = ShipClass.OTIS;
        public int Hull;
        public int XP;
        public int Credits;
        public int BlackDollars;
        public float RewardPoints;
        public int CombatPoints;
        public sbyte X;
        public sbyte Y;

        /// <summary>
        /// When the attack, full repair and Earth jump cooldowns end.
        /// </summary>
        public DateTime AttackReady;
        public DateTime RepairReady;
        public DateTime EarthJumpReady;

        /// <summary>
        /// By ResourceType: metals, organics, gas, radioactives, dark matter.
        /// </summary>
        public readonly int[] Cargo = new int[5];
        public readonly bool[] OwnedShips = new bool[19];
        public readonly Dictionary<ItemType, EquipmentItem> Equipped = new Dictionary<ItemType, EquipmentItem>();
        public readonly List<EquipmentItem> Inventory = new List<EquipmentItem>();
        public readonly List<EquipmentItem> Bank = new List<EquipmentItem>();

        /// <summary>
        /// As the client computes it: 2000 plus 500 per class step plus the equipment's bonus.
        /// </summary>
        public int MaxHull
        {
            get
            {
                int hull = 2000 + 500 * (int)ShipClass;
                foreach (EquipmentItem item in Equipped.Values)
                {
                    hull += item.MaxHullBonus;
                }
                return hull;
            }
        }

        /// <summary>
        /// The ship's entity data as Ship.Set reads it, after the id, type and relation.
        /// </summary>
        public void WriteShip(ByteBuffer output)
        {
            output.Write((short)Hull);
            output.Write(false);
            output.Write(false);
            output.Write(PlayerId);
            output.Write((short)-1);
            output.Write((short)-1);
            output.Write((sbyte)ShipClass);
            output.Write(XP);
            output.Write(false);
            for (int i = 0; i < Cargo.Length; i++)
            {
                output.Write(Cargo[i]);
            }
            output.Write((sbyte)Equipped.Count);
            foreach (KeyValuePair<ItemType, EquipmentItem> slot in Equipped)
            {
                output.Write((sbyte)slot.Key);
                slot.Value.Write(output);
            }
        }

        /// <summary>
        /// The slot an item goes to: weapons fill the primary then the secondary slot.
        /// </summary>
        public ItemType SlotFor(EquipmentItem item)
        {
            switch (item.Type)
            {
                case ItemType.Weapon:
                    return Equipped.ContainsKey(ItemType.PrimaryWeapon) ? ItemType.SecondaryWeapon : ItemType.PrimaryWeapon;
                case ItemType.Engine:
                    return ItemType.Engine;
                case ItemType.Armor:
                    return ItemType.Shield;
                case ItemType.Storage:
                    return ItemType.Generator;
                case ItemType.Computer:
                    return ItemType.Scanner;
                default:
                    return ItemType.Personal;
            }
        }
    }
}
