/*
 * Holds the state behind the item details popup: the item being inspected, the rarity and rank
 * picked for it, and the ship class used for computer and special items. Setting baseItem seeds
 * rarity, and rank where the type has one, from the item itself. The selection setters stamp
 * lastUpdateFrame so that cards polling in Update can tell the state changed. engineeredItem and
 * EngineeredItem rebuild a variant of the base item from the per-type caches, using the current
 * selections, so every card sharing one context sees the same result.
 */
using MisaTix.Library;
using MisaTix.Library.Entities;
using MisaTix.Library.Items;

public class ItemDetailsContext
{
    public enum DisplayMode {
        Dialog,
        Popup
    }

    private EquipmentItem _baseItem;
    /// <summary>
    /// Frame count of the latest write through the baseItem, selectedRarity or selectedRank
    /// setters; rarity cards compare it with their own last refresh frame to decide when to reload
    /// icons.
    /// </summary>
    public int lastUpdateFrame { get; private set; }
    public EquipmentItem baseItem { 
        get {
            return _baseItem;
        } 
        // A null value clears only the item and hasRank; the previous rarity, rank and ship class
        // stay in their fields until the next non-null item.
        set {
            lastUpdateFrame = UnityEngine.Time.frameCount;
            if (value == null) {
                _baseItem = null;
                hasRank = false;
                return;
            }

            _baseItem = value;
            switch (_baseItem.Type) {
                case ItemType.Weapon:
                    hasRank = true;
                    // These cases write the backing fields directly, so only the single stamp
                    // above marks the frame.
                    _selectedRarity = _baseItem.Rarity;
                    // The rank is derived from the item: EPCost plus the numeric rarity minus one.
                    // For example, EPCost 3 at a rarity whose value is 2 gives rank 4.
                    _selectedRank = _baseItem.EPCost + (int)_baseItem.Rarity - 1;
                    break;
                case ItemType.Armor:
                    hasRank = true;
                    _selectedRarity = _baseItem.Rarity;
                    _selectedRank = _baseItem.EPCost + (int)_baseItem.Rarity - 1;
                    break;
                case ItemType.Storage:
                    hasRank = true;
                    _selectedRarity = _baseItem.Rarity;
                    _selectedRank = _baseItem.EPCost + (int)_baseItem.Rarity - 1;
                    break;
                case ItemType.Harvester:
                    // Harvesters and engines have no rank, so _selectedRank keeps whatever an
                    // earlier item left in it.
                    hasRank = false;
                    _selectedRarity = _baseItem.Rarity;
                    break;
                case ItemType.Engine:
                    hasRank = false;
                    _selectedRarity = _baseItem.Rarity;
                    break;
                case ItemType.Computer:
                    hasRank = false;
                    _selectedRarity = _baseItem.Rarity;
                    // Computer and special items also carry the ship class they need; every other
                    // type keeps the ship class from earlier items.
                    contextShipClass = ((ComputerItem)_baseItem).RequiredShip;
                    break;
                case ItemType.Special:
                    hasRank = false;
                    _selectedRarity = _baseItem.Rarity;
                    contextShipClass = ((SpecialItem)_baseItem).RequiredShip;
                    break;
            }
        }
    }

    /// <summary>
    /// sbyte.MinValue, set in the constructor, marks the value as unset. The getter then reports
    /// ShipClass.Bounty instead.
    /// </summary>
    private ShipClass _contextShipClass;
    public ShipClass contextShipClass { 
        get {
            if (_contextShipClass == (ShipClass)sbyte.MinValue)
                return ShipClass.Bounty;
            return _contextShipClass;
        }
        set {
            _contextShipClass = value; 
        }
    }

    public bool hasRank { get; private set; }

    /// <summary>
    /// Null without a base item; otherwise the item rebuilt at the current selections. The rank is
    /// narrowed to sbyte, so only values from -128 to 127 pass through unchanged.
    /// </summary>
    public EquipmentItem engineeredItem {
        get {
            if (baseItem == null)
                return null;

            return EngineeredItem(selectedRarity, (sbyte)selectedRank);
        }
    }

    private ItemRarity _selectedRarity;
    public ItemRarity selectedRarity {
        get { return _selectedRarity; }
        set { 
            lastUpdateFrame = UnityEngine.Time.frameCount;
            _selectedRarity = value; 
        }
    }

    private int _selectedRank;

    public int selectedRank {
        get { return _selectedRank; }
        set { 
            lastUpdateFrame = UnityEngine.Time.frameCount;
            _selectedRank = value; 
        }
    }

    public ItemDetailsContext()
    {
        _contextShipClass = (ShipClass)sbyte.MinValue;
    }

    /// <summary>
    /// Uses contextShipClass, so before any computer or special item has set it, the ship class
    /// passed on is Bounty.
    /// </summary>
    public EquipmentItem EngineeredItem(ItemRarity rarity, sbyte rank) {
        return EngineeredItem(rarity, rank, contextShipClass);
    }

    /// <summary>
    /// Dispatches on the base item type to that type's cache and copies durability, NoDrop and
    /// BindOnEquip from the base item. The rank is used only for weapon, armor and storage, and the
    /// ship class only for computer and special. A type not listed returns null.
    /// </summary>
    private EquipmentItem EngineeredItem(ItemRarity rarity, sbyte rank, ShipClass shipClass) {
        if (_baseItem == null)
            return null;

        EquipmentItem newItem = null;
        switch (_baseItem.Type) {
            case ItemType.Weapon:
                newItem = WeaponCache.Get(((WeaponItem)baseItem).Class, rank, rarity, _baseItem.Durability, _baseItem.NoDrop, _baseItem.BindOnEquip);
                break;
            case ItemType.Armor:
                newItem = ArmorCache.Get(((ArmorItem)_baseItem).Class, rank, rarity, _baseItem.Durability, _baseItem.NoDrop, _baseItem.BindOnEquip);
                break;
            case ItemType.Storage:
                newItem = StorageCache.Get(((StorageItem)_baseItem).Class, rank, rarity, _baseItem.Durability, _baseItem.NoDrop, _baseItem.BindOnEquip);
                break;
            case ItemType.Harvester:
                newItem = HarvesterCache.Get(((HarvesterItem)_baseItem).Class, rarity, _baseItem.Durability, _baseItem.NoDrop, _baseItem.BindOnEquip);
                break;
            case ItemType.Engine:
                newItem = EngineCache.Get(((EngineItem)_baseItem).Class, rarity, _baseItem.Durability, _baseItem.NoDrop, _baseItem.BindOnEquip);
                break;
            case ItemType.Computer:
                newItem = ComputerCache.Get(((ComputerItem)_baseItem).Class, shipClass, rarity, _baseItem.Durability, _baseItem.NoDrop, _baseItem.BindOnEquip);
                break;
            case ItemType.Special:
                newItem = SpecialCache.Get(((SpecialItem)_baseItem).Class, shipClass, rarity, baseItem.Durability, baseItem.NoDrop, baseItem.BindOnEquip);
                break;
        }
        return newItem;
    }

    /// <summary>
    /// Rank 1 is passed for ranked types and is ignored by the others. The result is dereferenced,
    /// so a base item of a listed type must be set before this is called.
    /// </summary>
    public ItemIcon GetBaseItemIconAtRarity(ItemRarity rarity) {
        var engineeredItem = EngineeredItem(rarity, 1);
        return engineeredItem.Icon;
    }
}
