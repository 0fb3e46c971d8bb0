/*
 * Each frame rebuilds a reused list from either the player's ship inventory or the garrison's
 * inventory, as chosen by the last ShowShipInventory or ShowGarrisonBank call, and hands it to the
 * scroll view with that context. dialogContext must be set before Update runs in garrison mode,
 * since it is read without a null check.
 */
using System;
using System.Collections.Generic;
using MisaTix.Library.Items;
using MisaTix.Library.Entities;
using MisaTix.Unity.UI;
using MisaTix.Unity;
using UnityEngine;

public class GarrisonBankView : MonoBehaviour
{
	private readonly List<EquipmentItem> _currentItemList = new List<EquipmentItem>(50);

	public GeneralEquipmentItemScrollView itemScrollView;
	public GarrisonDialogContext dialogContext { set; get; }

	EquipmentItemActionContext _itemActionContext;
	int _prevItemCount;
	
	public void ShowShipInventory()
	{
		_itemActionContext = EquipmentItemActionContext.InventorySelf;
	}
	
	public void ShowGarrisonBank()
	{
		_itemActionContext = EquipmentItemActionContext.GarrisonBank;
	}

	void OnEnable()
	{
		_currentItemList.Clear();
	}

	void OnDisable()
	{
		_currentItemList.Clear();
	}

	void Update()
	{
		_currentItemList.Clear();
		switch(_itemActionContext)
		{
			case EquipmentItemActionContext.InventorySelf:
			if(TibProxy.gameState != null && TibProxy.gameState.MyShip != null)
			{
				_currentItemList.AddRange(TibProxy.gameState.MyShip.Inventory);
			}
			break;
			case EquipmentItemActionContext.GarrisonBank:
			if(dialogContext.garrison != null)
			{
				_currentItemList.AddRange(dialogContext.garrison.Inventory);
			}
			break;
		}
		
		// A count change, say from 12 items to 11, asks the scroll view to restrict its content
		// within bounds; equal counts skip that call.
		if(_prevItemCount != _currentItemList.Count)
		{
			itemScrollView.RestrictWithinBounds(true);
		}
		_prevItemCount = _currentItemList.Count;
		
		itemScrollView.SetData(_currentItemList, _itemActionContext);
	}
}
