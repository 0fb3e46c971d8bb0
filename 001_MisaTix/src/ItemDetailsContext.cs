/*
 * Holds the selection shared by the item details popup and its cards: a base item, a chosen rarity
 * and rank, and a ship class. The engineered variant is built from these through the per-type item
 * caches. Setting baseItem, selectedRarity or selectedRank stamps lastUpdateFrame with the current
 * frame, which the cards poll to decide when to redraw. Setting baseItem also resets rarity and,
 * for the ranked types, rank to the item's own values.
 */
using System;
using MisaTix.Library;
using MisaTix.Library.Entities;
using MisaTix.Library.Items;
using UnityEngine;

public class ItemDetailsContext {
	public enum DisplayMode {
		Dialog, Popup
	}
	
	public int lastUpdateFrame { get; private set; }

	private EquipmentItem _baseItem;
	public EquipmentItem baseItem {
		get {
			return _baseItem;
		}
		set {
			// Clearing is stamped too, so pollers see it as a change.
			lastUpdateFrame = Time.frameCount;

			if (value == null) {
				_baseItem = null;
				hasRank = false;
				return;
			}
			
			_baseItem = value;
			
			switch (_baseItem.Type) {
				case MisaTix.Library.Items.ItemType.ARMOR:
					hasRank = true;
					_selectedRarity = _baseItem.Rarity;
					// Rank starts at EP cost plus the rarity's numeric value minus one, e.g. EP
					// cost 3 and rarity value 2 give rank 4.
					_selectedRank = _baseItem.EPCost + (int)_baseItem.Rarity -1;
					break;
				case MisaTix.Library.Items.ItemType.COMPUTER:
					hasRank = false;
					_selectedRarity = _baseItem.Rarity;
					// The baseItem setter assigns the ship class only for COMPUTER and SPECIAL
					// items, so the value stays when an item of another type follows.
					contextShipClass = ((ComputerItem)_baseItem).RequiredShip;
					break;
				case MisaTix.Library.Items.ItemType.ENGINE:
					hasRank = false;
					_selectedRarity = _baseItem.Rarity;
					break;
				case MisaTix.Library.Items.ItemType.HARVESTER:
					hasRank = false;
					_selectedRarity = _baseItem.Rarity;
					break;
				case MisaTix.Library.Items.ItemType.SPECIAL:
					hasRank = false;
					_selectedRarity = _baseItem.Rarity;
					contextShipClass = ((SpecialItem)_baseItem).RequiredShip;
					break;
				case MisaTix.Library.Items.ItemType.STORAGE:
					hasRank = true;
					_selectedRarity = _baseItem.Rarity;
					_selectedRank = _baseItem.EPCost + (int)_baseItem.Rarity -1;
					break;
				case MisaTix.Library.Items.ItemType.WEAPON:
					hasRank = true;
					_selectedRarity = _baseItem.Rarity;
					_selectedRank = _baseItem.EPCost + (int)_baseItem.Rarity -1;
					break;
				// Any other type keeps the previous rarity, rank and hasRank.
				default:
					break;
			}
		}
	}
	
	private ShipClass _contextShipClass;
	public ShipClass contextShipClass {
		get {
			// NULL, the constructor's value, reads as Shuttle, so this getter never returns NULL.
			if (_contextShipClass == ShipClass.NULL) {
				return ShipClass.Shuttle;
			}
			return _contextShipClass;
		}
		set {
			_contextShipClass = value;
		}
	}

	public bool hasRank { get; private set; }

	public EquipmentItem engineeredItem {
		get {
			if (baseItem == null) {
				return null;
			}
			
			// A fresh lookup runs on every read; the rank is narrowed to sbyte, so values outside
			// -128 to 127 wrap.
			return EngineeredItem(selectedRarity, (sbyte)selectedRank);
		}
	}

	private ItemRarity _selectedRarity;
	public ItemRarity selectedRarity {
		get {
			return _selectedRarity;
		}
		set {
			lastUpdateFrame = Time.frameCount;
			_selectedRarity = value;
		}
	}

	private int _selectedRank;
	public int selectedRank {
		get {
			return _selectedRank;
		}
		set {
			lastUpdateFrame = Time.frameCount;
			_selectedRank = value;
		}
	}
	
	public ItemDetailsContext() {
		_contextShipClass = ShipClass.NULL;
	}

	public EquipmentItem EngineeredItem(ItemRarity rarity, sbyte rank) {
		return EngineeredItem(rarity, rank, contextShipClass);
	}

	/// <summary>
	/// ARMOR, STORAGE and WEAPON are looked up by class, rank and rarity; COMPUTER and SPECIAL by
	/// class, ship class and rarity; ENGINE and HARVESTER by class and rarity. Durability, NoDrop
	/// and BindOnEquip always come from the base item, and any other type yields null.
	/// </summary>
	private EquipmentItem EngineeredItem(ItemRarity rarity, sbyte rank, ShipClass shipClass) {
		if (_baseItem == null) {
			return null;
		}

		EquipmentItem item = null;
		
		switch (_baseItem.Type) {
			case MisaTix.Library.Items.ItemType.ARMOR:
				item = ArmorCache.Get(((ArmorItem)_baseItem).Class, rank, rarity,
					_baseItem.Durability, _baseItem.NoDrop, _baseItem.BindOnEquip);
				break;
			case MisaTix.Library.Items.ItemType.COMPUTER:
				item =
					ComputerCache.Get(((ComputerItem) _baseItem).Class, shipClass, rarity,
						_baseItem.Durability, _baseItem.NoDrop, _baseItem.BindOnEquip);
				break;
			case MisaTix.Library.Items.ItemType.ENGINE:
				item =
					EngineCache.Get(((EngineItem) _baseItem).Class, rarity,
						_baseItem.Durability, _baseItem.NoDrop, _baseItem.BindOnEquip);
				break;
			case MisaTix.Library.Items.ItemType.HARVESTER:
				item =
					HarvesterCache.Get(((HarvesterItem) _baseItem).Class, rarity,
						_baseItem.Durability, _baseItem.NoDrop, _baseItem.BindOnEquip);
				break;
			case MisaTix.Library.Items.ItemType.SPECIAL:
				item =
					SpecialCache.Get(((SpecialItem) _baseItem).Class, shipClass, rarity,
						baseItem.Durability, baseItem.NoDrop, baseItem.BindOnEquip);
				break;
			case MisaTix.Library.Items.ItemType.STORAGE:
				item =
					StorageCache.Get(((StorageItem) _baseItem).Class, rank, rarity,
						_baseItem.Durability, _baseItem.NoDrop, _baseItem.BindOnEquip);
				break;
			case MisaTix.Library.Items.ItemType.WEAPON:
				item =
					WeaponCache.Get(((WeaponItem) baseItem).Class, rank, rarity,
						_baseItem.Durability, _baseItem.NoDrop, _baseItem.BindOnEquip);
				break;
		}
		return item;
	}

	public ItemIcon GetBaseItemIconAtRarity(ItemRarity rarity) {
		// Rank is fixed at 1, so the icon varies only with rarity, base item and ship class; a
		// base item must be set.
		var item = EngineeredItem(rarity, 1);
		return item.Icon;
	}
}
