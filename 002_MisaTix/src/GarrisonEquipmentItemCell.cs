/*
 * Equipment cell whose two actions move its item between the ship inventory and the garrison
 * through the game state. Update shows only the button matching the scroll view's context: the
 * bank button for the ship inventory, the take button for the garrison bank.
 */
using MisaTix.Library.Items;
using MisaTix.Library.Entities;
using MisaTix.Unity;
using MisaTix.Unity.UI;
using UnityEngine;

public class GarrisonEquipmentItemCell : GeneralEquipmentItemCell
{
	public GameObject takeItem;
	public GameObject bankItem;
	
	public void ItemToInventory()
	{
		TibProxy.gameState.DoItemFromGarrison(item);
	}
	
	public void ItemToGarrisonBank()
	{
		TibProxy.gameState.DoItemToGarrison(item);
	}

	protected override void Update()
	{
		base.Update();
		if(scrollView == null || takeItem == null || bankItem == null)
			return;

		EquipmentItemActionContext context = scrollView.itemActionContext;
		switch(context)
		{
			case EquipmentItemActionContext.InventorySelf:
			// The activeSelf checks avoid calling SetActive every frame.
			if(takeItem.activeSelf)
			{
				takeItem.SetActive(false);
			}
			if(!bankItem.activeSelf)
			{
				bankItem.SetActive(true);
			}
			break;
			
			case EquipmentItemActionContext.GarrisonBank:
			if(bankItem.activeSelf)
			{
				bankItem.SetActive(false);
			}
			if(!takeItem.activeSelf)
			{
				takeItem.SetActive(true);
			}
			break;
		}
	}
}
