/*
 * Shows and enables the button only while the parent ItemEngineeringDialog's context has a
 * selected inventory item that can be upgraded with this engineeringType; otherwise it is hidden
 * with zero alpha and disabled.
 */
using Spellbook.Unity.SBUI;
using MisaTix.Library;
using MisaTix.Unity;
using UnityEngine;

[RequireComponent(typeof(SBUIButton))]
[RequireComponent(typeof(UIWidget))]
public class ItemEngineeringButton : MonoBehaviour {
	public EngineeringType engineeringType;

	private UIWidget _widget;
	private SBUIButton _button;
	private ItemEngineeringDialogContext _dialogContext;

	private void Awake () {
		_button = GetComponent<SBUIButton>();
		_widget = GetComponent<UIWidget>();
	}

	private void Start () {
		var itemEngineeringDialog = NGUITools.FindInParents<ItemEngineeringDialog>(gameObject);
		if (!itemEngineeringDialog) {
			this.LogD("EngineeringItemListingView - could not find parent dialog");
		}
		else if (itemEngineeringDialog.dialogContext == null) {
			this.LogD("EngineeringItemListingView - dialog context is null");
		}
		// Either missing case leaves the context null, which keeps the button hidden.
		_dialogContext = itemEngineeringDialog ? itemEngineeringDialog.dialogContext : null;
	}

	private void Update () {
		if (_dialogContext == null || _dialogContext.selectedInventoryItem == null 
			|| !_dialogContext.selectedInventoryItem.CanUpgrade(engineeringType)) {

			_widget.alpha = 0;
			_button.SetState(SBUIButtonComponent.State.Disabled);
		} else {
			_widget.alpha = 1;
			// Normal is set only from a disabled state, so other states set while enabled are
			// kept.
			if (!_button.isEnabled) {
				_button.SetState(SBUIButtonComponent.State.Normal);
			}
		}
	}
}
