/*
 * One row in the entity list sort screen. It binds a SortedToggleFilter to the view model on the
 * same object, shows the filter name, and renames its GameObject after its sort position.
 * Selection is reported to the parent EntityListSortController, which calls back to deselect the
 * previously selected row.
 */
using UnityEngine;

using MisaTix.Unity.UI;
using MisaTix.Library.Client.Settings;

namespace MisaTix.Unity.SettingsUI
{
    [RequireComponent(typeof(UISelectableButton))]
    [RequireComponent(typeof(SortedToggleFilterViewModel))]
	public class EntityListSortCell : MonoBehaviour
	{
		public UILabel 						label;

		UISelectableButton					_btn;
		SortedToggleFilterViewModel			_vm;

		public string						filterName;	

		public int							sortOrder
		{
			get{ return _vm.sortOrder; }
			set
			{
				_vm.sortOrder = value;
				// D2 pads the order to two digits, so order 7 with name Cargo gives "[07] Cargo".
				// Padded names compare in the same order as the numbers up to 99.
				name = string.Format("[{0}] {1}", _vm.sortOrder.ToString("D2"), filterName);
			}
		}

		EntityListSortController			_controller;
		UICenterOnChild						_centerOnChild;

		public void Bind(SortedToggleFilter filter)
		{
			_vm.Bind(filter);
			name = string.Format("[{0}] {1}", sortOrder.ToString("D2"), filterName);
			label.text = filterName;
		}

		public void UnBind()
		{
			name = "unbound cell";
			_vm.UnBind();
		}

		public void OnCellSelected()
		{
			_controller.SetSelected(this);
		}

		public void OnCellDeSelected()
		{
			if (_btn != null)
				_btn.SetState(UISelectableButton.ButtonState.Normal);
		}

		[ContextMenu("UpdateName")]
		public void UpdateName()
		{
			name = filterName;
			label.text = filterName;
		}

		void Awake()
		{
			_btn = GetComponent<UISelectableButton>();
			_controller = NGUITools.FindInParents<EntityListSortController>(gameObject);
			_vm = GetComponent<SortedToggleFilterViewModel>();
		}
	}
}
