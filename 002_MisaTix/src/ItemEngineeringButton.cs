/*
 * A button for one engineering type. It is invisible and disabled unless the selected inventory
 * item in the parent ItemEngineeringDialog's context can be upgraded with that type, and it
 * rechecks this every frame.
 */
using Spellbook.Unity.SBUI;

using MisaTix.Unity;

using UnityEngine;

[RequireComponent(typeof(SBUIButton))]
[RequireComponent(typeof(UIWidget))]
public class ItemEngineeringButton : MonoBehaviour {
    public MisaTix.Library.EngineeringType engineeringType;

    UIWidget _widget;

    SBUIButton _button;

    ItemEngineeringDialogContext _dialogContext;

    void Awake() {
        _button = GetComponent<SBUIButton>();
        _widget = GetComponent<UIWidget>();
    }

    void Start() {
        ItemEngineeringDialog dialog = NGUITools.FindInParents<ItemEngineeringDialog>(gameObject);
        if (!dialog)
            this.LogD("EngineeringItemListingView - could not find parent dialog");
        else if (dialog.dialogContext == null)
            this.LogD("EngineeringItemListingView - dialog context is null");
        // Stays null when no dialog or context is found, which keeps the button hidden in Update.
        _dialogContext = dialog ? dialog.dialogContext : null;
    }

    void Update() {
        if (_dialogContext == null || _dialogContext.selectedInventoryItem == null || !_dialogContext.selectedInventoryItem.CanUpgrade(engineeringType)) {
            _widget.alpha = 0.0f;
            _button.SetState(SBUIButtonComponent.State.Disabled);
        } else {
            _widget.alpha = 1.0f;
            // Only a disabled button is reset to Normal, so an enabled one keeps its current
            // state.
            if (!_button.isEnabled)
                _button.SetState(SBUIButtonComponent.State.Normal);
        }
    }
}
