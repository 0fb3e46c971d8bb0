/*
 * A selectable tab that shows one equipment item's icon and class name. Its GameObject name is set
 * to a type-then-class key. When clicked while selected, the card writes its item into the
 * ItemDetailsContext it shares with the parent ItemDetailsPopup. The context is looked up on
 * Start, or on OnSpawned when a pooled instance is reused. OnDespawned unloads the icon texture
 * and deselects the tab so the instance can be spawned again.
 */
using MisaTix.Library;
using MisaTix.Library.Items;
using MisaTix.Unity;

using Spellbook.Unity.SBUI;

using UnityEngine;

[RequireComponent(typeof(SBUITab))]
public class ItemDetailsItemCard : MonoBehaviour
{
    /// <summary>
    /// Per-type prefixes fed to ItemSortKey, putting weapons first and special items last in the
    /// card names.
    /// </summary>
    private const int WeaponSortOrder = 1;
    private const int ArmorSortOrder = 2;
    private const int StorageSortOrder = 3;
    private const int HarvesterSortOrder = 4;
    private const int EngineSortOrder = 5;
    private const int ComputerSortOrder = 6;
    private const int SpecialSortOrder = 7;

    public UITexture icon;
    public UILabel text;
    public string resourcePath;

    private EquipmentItem _item;
    private SBUITab _toggle;
    protected ItemDetailsContext dialogContext;
    private UIToggle _hack;

    /// <summary>
    /// The value must not be null, since its Icon is read at once. Awake must already have run,
    /// because the tab is deselected through _toggle.
    /// </summary>
    public virtual EquipmentItem item {
        get { return _item; }
        set {
            _item = value;
            LoadItemTexture(value.Icon);
            SetTextField();
            _toggle.isSelected = false;
        }
    }

    public int toggleGroup {
        get { return _toggle.toggleGroup; }
        set { _toggle.toggleGroup = value; }
    }

    /// <summary>
    /// The path is resourcePath, a slash, and the icon enum's name as produced by string.Format. If
    /// the load fails, the message is logged and the previous texture stays on the card.
    /// </summary>
    private void LoadItemTexture(ItemIcon itemIcon) {
        var fullIconPath = string.Format("{0}/{1}", resourcePath, itemIcon);
        var iconTexture = Resources.Load<Texture2D>(fullIconPath);
        if (iconTexture == null) {
            this.LogD("did not load " + fullIconPath);
        } else
            icon.mainTexture = iconTexture;
    }

    protected virtual void SetTextField() {
        switch (_item.Type) {
            case ItemType.Weapon:
                var weapon = (WeaponItem)_item;
                name = ItemSortKey(WeaponSortOrder, (int)weapon.Class);
                text.text = weapon.Class.Name();
                break;
            case ItemType.Armor:
                var armor = (ArmorItem)_item;
                name = ItemSortKey(ArmorSortOrder, (int)armor.Class);
                text.text = armor.Class.Name();
                break;
            case ItemType.Storage:
                var storage = (StorageItem)_item;
                name = ItemSortKey(StorageSortOrder, (int)storage.Class);
                text.text = storage.Class.Name();
                break;
            case ItemType.Harvester:
                var harvester = (HarvesterItem)_item;
                name = ItemSortKey(HarvesterSortOrder, (int)harvester.Class);
                text.text = harvester.Class.Name();
                break;
            case ItemType.Engine:
                var engine = (EngineItem)_item;
                name = ItemSortKey(EngineSortOrder, (int)engine.Class);
                text.text = engine.Class.Name();
                break;
            case ItemType.Computer:
                var computer = (ComputerItem)_item;
                name = ItemSortKey(ComputerSortOrder, (int)computer.Class);
                text.text = computer.Class.Name();
                break;
            case ItemType.Special:
                var special = (SpecialItem)_item;
                name = ItemSortKey(SpecialSortOrder, (int)special.Class);
                text.text = special.Class.Name();
                break;
        }
    }

    /// <summary>
    /// Both numbers are padded to two digits. For example, armor (2) of class 5 gives "02-05"; a
    /// value of 100 or more prints three digits.
    /// </summary>
    private static string ItemSortKey(int typeSortOrder, int typeClass) {
        return string.Format("{0:D2}-{1:D2}", typeSortOrder, typeClass);
    }

    protected virtual void Awake() {
        _toggle = GetComponent<SBUITab>();
        // Every click of the tab is routed to SetContextItem, which ignores clicks that leave the
        // tab unselected.
        EventDelegate.Add(_toggle.onClick, new EventDelegate.Callback(SetContextItem));
    }

    void SetContextItem() {
        if (dialogContext != null && _toggle.isSelected) {
            // Assigning the same item again is skipped because the setter would reseed rarity and
            // rank from the item, discarding the user's picks, and stamp a new update frame.
            if (dialogContext.baseItem != _item) {
                dialogContext.baseItem = _item;
            }
        }
    }

    /// <summary>
    /// Start covers cards placed directly in the scene. Both lookups run only while no context is
    /// assigned.
    /// </summary>
    protected virtual void Start() {
        if (dialogContext == null) {
            dialogContext = NGUITools.FindInParents<ItemDetailsPopup>(this.gameObject).context;
        }
    }

    /// <summary>
    /// Covers pooled instances, which are reused without Start running again.
    /// </summary>
    protected virtual void OnSpawned() {
        if (dialogContext == null) {
            dialogContext = NGUITools.FindInParents<ItemDetailsPopup>(this.gameObject).context;
        }
    }

    protected virtual void OnDespawned() {
        // The texture is detached from the widget before it is unloaded, so the icon never keeps a
        // reference to the released asset.
        var oldTexture = icon.mainTexture;
        icon.mainTexture = null;
        Resources.UnloadAsset(oldTexture);
        ResetToggle();
    }

    /// <summary>
    /// The UIToggle is fetched once and cached. Letting the toggle have no option selected for a
    /// moment is what allows the tab to be switched off. The flag is then put back so that normal
    /// clicks keep one tab selected.
    /// </summary>
    private void ResetToggle() {
        if (!_hack) _hack = _toggle.GetComponent<UIToggle>();
        _hack.optionCanBeNone = true;
        _toggle.isSelected = false;
        _hack.optionCanBeNone = false;
    }
}
