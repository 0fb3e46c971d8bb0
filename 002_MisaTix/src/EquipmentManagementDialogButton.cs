/*
 * Button whose label, visual states and click handlers depend on whether the selected item is
 * equipped. SetEquippedState picks the equipped or unequipped configuration set in the inspector.
 * If that configuration is marked inactive, the label, handlers and state components are cleared
 * and the button is hidden. OnEnable re-anchors all child widgets, including inactive ones.
 */
using System.Collections.Generic;
using Spellbook.Unity.SBUI;
using UnityEngine;

[RequireComponent(typeof(UIWidget)), RequireComponent(typeof(SBUIButton))]
public class EquipmentManagementDialogButton : MonoBehaviour
{
    public UILabel buttonLabel;
    public bool activeForEquippedItem = false;
    public string equippedItemText;
    public SBUIButtonComponent[] equippedItemStates;
    public List<EventDelegate> equippedItemOnClick;

    public bool activeForUnequippedItem = false;
    public string unequippedItemText;
    public SBUIButtonComponent[] unequippedItemStates;
    public List<EventDelegate> unequippedItemOnClick;

    /// <summary>
    /// Tolerates a missing label: reading returns an empty string and writing does nothing.
    /// SetEquippedState does not use this guard.
    /// </summary>
    public string text {
        get {
            if ( buttonLabel != null ) {
                return buttonLabel.text;
            }

            return string.Empty;
        }
        set {
            if ( buttonLabel != null ) {
                buttonLabel.text = value;
            }
        }
    }

    private SBUIButton _button;

    public void SetEquippedState( bool isEquippedItem ) {
        if ( isEquippedItem ) {
            if ( !activeForEquippedItem ) {
                buttonLabel.text = string.Empty;
                // Handlers and state components are removed before the button is hidden, so a
                // hidden button keeps no click behaviour or visual states.
                _button.onClick = null;
                _button.components = null;
                NGUITools.SetActiveSelf( gameObject, false );
            }
            else {
                buttonLabel.text = equippedItemText;
                // The inspector's arrays and lists are assigned by reference, so later edits to
                // them affect the live button.
                _button.components = equippedItemStates;
                _button.onClick = equippedItemOnClick;
                NGUITools.SetActiveSelf( gameObject, true );
            }
        }
        else {
            if ( !activeForUnequippedItem ) {
                buttonLabel.text = string.Empty;
                _button.onClick = null;
                _button.components = null;
                NGUITools.SetActiveSelf( gameObject, false );
            }
            else {
                buttonLabel.text = unequippedItemText;
                _button.components = unequippedItemStates;
                _button.onClick = unequippedItemOnClick;
                NGUITools.SetActiveSelf( gameObject, true );
            }
        }
    }

    private void Awake() {
        _button = GetComponent<SBUIButton>();
    }

    private void OnEnable() {
        // Runs each time SetEquippedState reactivates the button, re-anchoring widgets that were
        // laid out while it was hidden. Passing true includes inactive children.
        UIWidget[] ws = this.GetComponentsInChildren<UIWidget>( true );
        for ( int i = 0, imax = ws.Length; i < imax; ++i ) {
            ws[i].UpdateAnchors();
        }
    }
}
