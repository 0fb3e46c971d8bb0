/*
 * Groups 22 sorted toggle filters: one per kind of map object, and for ships, fighters and repair
 * drones one per relation. BindData hands each child its own part of the SortedUnitFilter, and
 * UnBindData unbinds the same children. The children own every switch and callback, so this class
 * attaches no delegates of its own.
 */
using MisaTix.Library.Client.Settings;
using MisaTix.Unity.UI;

namespace MisaTix.Unity.SettingsUI
{
	public class SortedUnitFilterViewModel : DataBindingBase<SortedUnitFilter>
	{
		//switch view models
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

		/// <summary>
		/// Single toggles with no split by relation.
		/// </summary>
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

		#region DataBindingBase<SortedUnitFilter> Implementation
		/// <summary>
		/// Binding follows the field grouping. Each child reads only the SortedToggleFilter it is
		/// given and knows nothing of its siblings.
		/// </summary>
		protected override void BindData()
		{
			//set data bindings for switches
			shipSelf.Bind(this.mData.ShipSelf);
			shipFriend.Bind(this.mData.ShipFriend);
			shipEnemy.Bind(this.mData.ShipEnemy);
			shipNeutral.Bind(this.mData.ShipNeutral);

			fighterSelf.Bind(this.mData.FighterSelf);
			fighterFriend.Bind(this.mData.FighterFriend);
			fighterEnemy.Bind(this.mData.FighterEnemy);
			fighterNeutral.Bind(this.mData.FighterNeutral);

			repairDroneSelf.Bind(this.mData.RepairDroneSelf);
			repairDroneFriend.Bind(this.mData.RepairDroneFriend);
			repairDroneEnemy.Bind(this.mData.RepairDroneEnemy);
			repairDroneNeutral.Bind(this.mData.RepairDroneNeutral);

			planet.Bind(this.mData.Planet);
			garrison.Bind(this.mData.Garrison);
			intradictor.Bind(this.mData.Intradictor);
			defensePlatform.Bind(this.mData.DefensePlatform);
			mines.Bind(this.mData.Mines);
			npc.Bind(this.mData.NPC);
			starPort.Bind(this.mData.StarPort);
			capturePoint.Bind(this.mData.CapturePoint);
			cargo.Bind(this.mData.Cargo);

			asteroid.Bind(this.mData.Asteroid);
		}
		protected override void UnBindData()
		{
			// RemoveDelegates is empty here but is still called first, in the same order the other
			// view models use.
			RemoveDelegates();

			// Every child bound in BindData is unbound here, so a child added to one method must
			// be added to the other as well.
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
		/// Nothing to attach: this class has no switches, and each child handles its own visibility
		/// switch.
		/// </summary>
		protected override void AddDelegates()
		{
		}
		protected override void RemoveDelegates()
		{
		}
		#endregion
	}
}
