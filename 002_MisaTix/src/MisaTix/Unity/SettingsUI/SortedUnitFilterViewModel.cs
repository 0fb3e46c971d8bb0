/*
 * Fans one SortedUnitFilter out to twenty-two SortedToggleFilterViewModel children. Twelve of them
 * are ship, fighter and repair drone filters, split by self, friend, enemy and neutral; ten are
 * single filters for other object kinds. It has no controls of its own, so binding and unbinding
 * are passed on child by child, and each child installs and removes its own switch callbacks.
 */
using UnityEngine;
using MisaTix.Unity.UI;
using MisaTix.Unity;
using MisaTix.Library.Client.Settings;

namespace MisaTix.Unity.SettingsUI
{
	public class SortedUnitFilterViewModel : DataBindingBase<SortedUnitFilter>
	{
		#region control objects
		/// <summary>
		/// Each field must be assigned, since BindData and UnBindData call into every one without
		/// null checks.
		/// </summary>
		public SortedToggleFilterViewModel shipSelf;
		public SortedToggleFilterViewModel shipFriend;
		public SortedToggleFilterViewModel shipEnemy;
		public SortedToggleFilterViewModel shipNeutral;
		
		public SortedToggleFilterViewModel fighterSelf;
		public SortedToggleFilterViewModel fighterFriend;
		public SortedToggleFilterViewModel fighterEnemy;
		public SortedToggleFilterViewModel fighterNeutral;
		
		public SortedToggleFilterViewModel repairDroneSelf;
		public SortedToggleFilterViewModel repairDroneFriend;
		public SortedToggleFilterViewModel repairDroneEnemy;
		public SortedToggleFilterViewModel repairDroneNeutral;
		
		public SortedToggleFilterViewModel planet;
		public SortedToggleFilterViewModel garrison;
		public SortedToggleFilterViewModel intradictor;
		public SortedToggleFilterViewModel defensePlatform;
		public SortedToggleFilterViewModel mines;
		public SortedToggleFilterViewModel npc;
		public SortedToggleFilterViewModel starPort;
		public SortedToggleFilterViewModel capturePoint;
		public SortedToggleFilterViewModel cargo;
		public SortedToggleFilterViewModel asteroid;
		#endregion
		
		#region base overrides
		/// <summary>
		/// Each child gets the matching sub-object of mData, so mData itself must be non-null here.
		/// </summary>
		protected override void BindData()
		{
			shipSelf.Bind(mData.ShipSelf);
			shipFriend.Bind(mData.ShipFriend);
			shipEnemy.Bind(mData.ShipEnemy);
			shipNeutral.Bind(mData.ShipNeutral);
			
			fighterSelf.Bind(mData.FighterSelf);
			fighterFriend.Bind(mData.FighterFriend);
			fighterEnemy.Bind(mData.FighterEnemy);
			fighterNeutral.Bind(mData.FighterNeutral);
			
			repairDroneSelf.Bind(mData.RepairDroneSelf);
			repairDroneFriend.Bind(mData.RepairDroneFriend);
			repairDroneEnemy.Bind(mData.RepairDroneEnemy);
			repairDroneNeutral.Bind(mData.RepairDroneNeutral);
			
			planet.Bind(mData.Planet);
			garrison.Bind(mData.Garrison);
			intradictor.Bind(mData.Intradictor);
			defensePlatform.Bind(mData.DefensePlatform);
			mines.Bind(mData.Mines);
			npc.Bind(mData.NPC);
			starPort.Bind(mData.StarPort);
			capturePoint.Bind(mData.CapturePoint);
			cargo.Bind(mData.Cargo);
			asteroid.Bind(mData.Asteroid);
		}
		
		/// <summary>
		/// RemoveDelegates is empty here, so this amounts to unbinding the twenty-two children in
		/// the same order they were bound.
		/// </summary>
		protected override void UnBindData()
		{
			RemoveDelegates();
			
			shipSelf.UnBind();
			shipFriend.UnBind();
			shipEnemy.UnBind();
			shipNeutral.UnBind();
			
			fighterSelf.UnBind();
			fighterFriend.UnBind();
			fighterEnemy.UnBind();
			fighterNeutral.UnBind();
			
			repairDroneSelf.UnBind();
			repairDroneFriend.UnBind();
			repairDroneEnemy.UnBind();
			repairDroneNeutral.UnBind();
			
			planet.UnBind();
			garrison.UnBind();
			intradictor.UnBind();
			defensePlatform.UnBind();
			mines.UnBind();
			npc.UnBind();
			starPort.UnBind();
			capturePoint.UnBind();
			cargo.UnBind();
			asteroid.UnBind();
		}

		/// <summary>
		/// Empty because no switches are owned directly by this view model; the children install
		/// their own callbacks.
		/// </summary>
		protected override void AddDelegates ()
		{
			
		}

		protected override void RemoveDelegates ()
		{
			
		}
		#endregion
	}
}
