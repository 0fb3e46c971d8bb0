/*
 * Shows one equipment item as a selectable tab in the item details popup, with its icon, its class
 * name and a GameObject name that sorts by type, then by class. Clicking the tab while it is
 * selected makes its item the base item of the popup's shared ItemDetailsContext, which the
 * details, rarity and rank cards then pick up. The context is taken from the parent
 * ItemDetailsPopup at Start or on OnSpawned. OnDespawned unloads the icon and clears the
 * selection.
 */
using System;
using Spellbook.Unity.SBUI;
using MisaTix.Library.Entities;
using MisaTix.Library.Items;
using MisaTix.Unity;
using UnityEngine;

[RequireComponent(typeof(SBUITab))]
public class ItemDetailsItemCard : MonoBehaviour {
	/// <summary>
	/// These values form the first, type part of the sort key.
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
	public virtual EquipmentItem item {
		get {
			return _item;
		}
		set {
			// Needs a non-null item and the tab cached by Awake; each new item starts deselected.
			_item = value;
			LoadItemTexture(value.Icon);
			SetTextField();
			_toggle.isSelected = false;
		}
	}


	private SBUITab _toggle;

	public int toggleGroup {
		get {
			return _toggle.toggleGroup;
		}
		set {
			_toggle.toggleGroup = value;
		}
	}

	private void LoadItemTexture (ItemIcon itemIcon) {
		
		// If no texture loads, the path is only logged and the previous icon stays.
		string path = string.Format("{0}/{1}", resourcePath, itemIcon);
		var texture = Resources.Load<Texture2D>(path);
		
		if (texture == null) {
			this.LogD("did not load " + path);
			return;
		}
		
		icon.mainTexture = texture;
	}
	
	protected virtual void SetTextField() {
		var type = _item.Type;
		switch (type) {
			case MisaTix.Library.Items.ItemType.WEAPON:
				var weaponItem = (WeaponItem)_item;
				// Sets the GameObject name, e.g. an armor whose class value is 3 becomes 02-03, so
				// names order by type and then class.
				name = ItemSortKey(WeaponSortOrder, (int)weaponItem.Class);
				text.text = weaponItem.Class.Name();
				break;
			case MisaTix.Library.Items.ItemType.ARMOR:
				var armorItem = (ArmorItem)_item;
				name = ItemSortKey(ArmorSortOrder, (int)armorItem.Class);
				text.text = armorItem.Class.Name();
				break;
			case MisaTix.Library.Items.ItemType.STORAGE:
				var storageItem = (StorageItem)_item;
				name = ItemSortKey(StorageSortOrder, (int)storageItem.Class);
				text.text = storageItem.Class.Name();
				break;
			case MisaTix.Library.Items.ItemType.HARVESTER:
				var harvesterItem = (HarvesterItem)_item;
				name = ItemSortKey(HarvesterSortOrder, (int)harvesterItem.Class);
				text.text = harvesterItem.Class.Name();
				break;
			case MisaTix.Library.Items.ItemType.ENGINE:
				var engineItem = (EngineItem)_item;
				name = ItemSortKey(EngineSortOrder, (int)engineItem.Class);
				text.text = engineItem.Class.Name();
				break;
			case MisaTix.Library.Items.ItemType.COMPUTER:
				var computerItem = (ComputerItem)_item;
				name = ItemSortKey(ComputerSortOrder, (int)computerItem.Class);
				text.text = computerItem.Class.Name();
				break;
			case MisaTix.Library.Items.ItemType.SPECIAL:
				var specialItem = (SpecialItem)_item;
				name = ItemSortKey(SpecialSortOrder, (int)specialItem.Class);
				text.text = specialItem.Class.Name();
				break;
		}
	}

	private static string ItemSortKey(int typeSortOrder, int typeClass) {
		return string.Format("{0:D2}-{1:D2}", typeSortOrder, typeClass);
	}

	protected ItemDetailsContext dialogContext;

	protected virtual void Awake() {
		_toggle = GetComponent<SBUITab>();
		EventDelegate.Add(_toggle.onClick, SetContextItem);
	}
	
	private void SetContextItem() {
		// Reassigning baseItem resets rarity and rank to the item's own, so it happens only for a
		// selected tab whose item is not already shown.
		if (dialogContext != null && _toggle.isSelected && dialogContext.baseItem != _item) {
			dialogContext.baseItem = _item;
		}
		
	}

	protected virtual void Start() {
		if (dialogContext == null) {
			dialogContext = NGUITools.FindInParents<ItemDetailsPopup>(gameObject).context;
		}
	}
	
	protected virtual void OnSpawned() {
		if (dialogContext == null) {
			dialogContext = NGUITools.FindInParents<ItemDetailsPopup>(gameObject).context;
		}
	}
	
	protected virtual void OnDespawned() {
		Texture t = icon.mainTexture;
		icon.mainTexture = null;
		// The widget lets go of the texture before it is unloaded.
		Resources.UnloadAsset(t);

		ResetToggle();
	}

	private UIToggle _hack;
	private void ResetToggle() {
		if (!_hack) {
			_hack = _toggle.GetComponent<UIToggle>();
		}
		// optionCanBeNone is allowed only long enough to clear the tab, since a UIToggle that may
		// not be none would stay selected.
		_hack.optionCanBeNone = true;
		_toggle.isSelected = false;
		_hack.optionCanBeNone = false;
	}
}
