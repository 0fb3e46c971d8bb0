/*
 * Drives the reorderable list of 22 fixed unit-type rows for one entity list column. Bind hands
 * each SortedUnitFilter entry to its row and lays the grid out at once. A row reports selection
 * through SetSelected. The move buttons swap the selected row's sortOrder with the row that
 * currently holds the neighbouring position, then animate the grid. _cells, built in Awake, is the
 * set that the swaps and UnBind work over.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using MisaTix.Unity.UI;

using MisaTix.Library;
using MisaTix.Library.Client.Settings;


namespace MisaTix.Unity.SettingsUI
{
	public class EntityListSortController : MonoBehaviour
	{
		public UIGrid				listRoot;
		public EntityListSortCell 	cellPrefab;

		/// <summary>
		/// Null until a row is selected; both move buttons do nothing while it is null.
		/// </summary>
		EntityListSortCell			_selectedCell;

		public EntityListSortCell			shipSelf;
		public EntityListSortCell			shipFriend;
		public EntityListSortCell			shipEnemy;
		public EntityListSortCell			shipNeutral;
		public EntityListSortCell			fighterSelf;
		public EntityListSortCell			fighterFriend;
		public EntityListSortCell			fighterEnemy;
		public EntityListSortCell			fighterNeutral;
		public EntityListSortCell			repairDroneSelf;
		public EntityListSortCell			repairDroneFriend;
		public EntityListSortCell			repairDroneEnemy;
		public EntityListSortCell			repairDroneNeutral;
		public EntityListSortCell			asteroid;
		public EntityListSortCell			capturePoint;
		public EntityListSortCell			cargo;
		public EntityListSortCell			defensePlatform;
		public EntityListSortCell			garrison;
		public EntityListSortCell			intradictor;
		public EntityListSortCell			mines;
		public EntityListSortCell			npc;
		public EntityListSortCell			planet;
		public EntityListSortCell			starPort;

		List<EntityListSortCell>			_cells;

		public void Bind(SortedUnitFilter filter)
		{
			shipSelf.Bind( filter.ShipSelf );
			shipFriend.Bind( filter.ShipFriend );
			shipEnemy.Bind( filter.ShipEnemy );
			shipNeutral.Bind( filter.ShipNeutral );
			fighterSelf.Bind( filter.FighterSelf );
			fighterFriend.Bind( filter.FighterFriend );
			fighterEnemy.Bind( filter.FighterEnemy );
			fighterNeutral.Bind( filter.FighterNeutral );
			repairDroneSelf.Bind( filter.RepairDroneSelf );
			repairDroneFriend.Bind( filter.RepairDroneFriend );
			repairDroneEnemy.Bind( filter.RepairDroneEnemy );
			repairDroneNeutral.Bind( filter.RepairDroneNeutral );
			asteroid.Bind( filter.Asteroid );
			capturePoint.Bind( filter.CapturePoint );
			cargo.Bind( filter.Cargo );
			defensePlatform.Bind( filter.DefensePlatform );
			garrison.Bind( filter.Garrison );
			intradictor.Bind( filter.Intradictor );
			mines.Bind( filter.Mines );
			npc.Bind( filter.NPC );
			planet.Bind( filter.Planet );
			starPort.Bind( filter.StarPort );

			// Binding jumps straight to the new layout; only user moves animate.
			listRoot.animateSmoothly = false;
			listRoot.repositionNow = true;
		}

		public void UnBind()
		{
			foreach(EntityListSortCell c in _cells)
				c.UnBind();
		}

		/// <summary>
		/// The previous row resets its button first, which also happens when the same row is
		/// selected again.
		/// </summary>
		public void SetSelected(EntityListSortCell cell)
		{
			if (_selectedCell != null)
				_selectedCell.OnCellDeSelected();

			_selectedCell = cell;
		}

		public void OnMoveUpClicked()
		{
			// Order 0 is the top, so moving up is ignored there. The swap below uses the sorted
			// position as the order, so it assumes the orders are exactly 0 to Count-1 with no
			// gaps or duplicates.
			if (_selectedCell == null || _selectedCell.sortOrder == 0)
				return;


			int newOrder = _selectedCell.sortOrder - 1;
			// ElementAt runs the sort before either order changes. For example, if the selected
			// row is at 5, newOrder is 4: the row holding 4 takes 5 and the selected row takes 4.
			var cell = _cells.OrderBy( c => c.sortOrder ).ElementAt(newOrder);

			cell.sortOrder = _selectedCell.sortOrder;
			_selectedCell.sortOrder = newOrder;

			listRoot.animateSmoothly = true;
			listRoot.repositionNow = true;
		}

		public void OnMoveDownClicked()
		{
			// Count - 1, here 21, is the bottom, so moving down is ignored there.
			if (_selectedCell == null || _selectedCell.sortOrder == _cells.Count - 1)
				return;

			int newOrder = _selectedCell.sortOrder + 1;
			var cell = _cells.OrderBy( c => c.sortOrder ).ElementAt(newOrder);

			cell.sortOrder = _selectedCell.sortOrder;
			_selectedCell.sortOrder = newOrder;

			listRoot.animateSmoothly = true;
			listRoot.repositionNow = true;
		}

		void Awake()
		{
			// Because the list is built here, UnBind and the move handlers need Awake to have run
			// first.
			InitializeCellList();
		}

		void OnEnable()
		{
			// Snaps the grid into place without animation each time the panel is enabled.
			listRoot.animateSmoothly = false;
			listRoot.Reposition();
		}

		void InitializeCellList()
		{
			_cells = new List<EntityListSortCell>{ shipSelf, shipFriend, shipEnemy, shipNeutral, fighterSelf, fighterFriend, fighterEnemy, fighterNeutral, repairDroneSelf, repairDroneFriend, repairDroneEnemy, repairDroneNeutral, asteroid, capturePoint, cargo, defensePlatform, garrison, intradictor, mines, npc, planet, starPort	};
		}
	}
}
