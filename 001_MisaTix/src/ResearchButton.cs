/*
 * Spends ship resources on development of the local garrison or planet, chosen by targetType. A
 * click either sends DoDevelopment at once with the resource named by componentType or, for
 * BlackDollars, opens a numeric keypad and sends the accepted amount from its callback, so
 * _developmentTarget carries the target across that dialog. Update refreshes the RU label and the
 * button state from the ship's holdings, but only while the chosen target exists. _prevQuantity
 * caches the last quantity drawn so most rows redraw only on change, and OnEnable clears it so
 * re-enabling always redraws.
 */
using System;
using Spellbook.Unity.SBUI;
using MisaTix.Library;
using MisaTix.Library.Entities;
using MisaTix.Unity;
using MisaTix.Unity.UI;
using UnityEngine;

[RequireComponent(typeof(SBUIButton))]
public class ResearchButton : MonoBehaviour
{
    public UILabel ruValueLabel;
    public ResearchComponentType componentType;
    public ResearchTargetType targetType;

    private SBUIButton _button;
    /// <summary>
    /// Target picked by the last click; it stays set while the keypad is open and is cleared after
    /// each development request is sent.
    /// </summary>
    private PlayerCombatEntity _developmentTarget;
    /// <summary>
    /// Last ship quantity drawn; int.MinValue is a sentinel so the first UpdateState after enabling
    /// redraws unless the quantity itself is int.MinValue.
    /// </summary>
    private int _prevQuantity = int.MinValue;

    public enum ResearchTargetType
    {
        Garrison,
        Planet
    };

    public enum ResearchComponentType
    {
        BlackDollars,
        Metals,
        Organics,
        Gas,
        Radioactives,
        Darkmatter
    }

    /// <summary>
    /// Click handler registered in Awake; the target is resolved again on every click, so a target
    /// left by a cancelled keypad is overwritten before use.
    /// </summary>
    void DoResearchDevelopment()
    {
        _developmentTarget = null;
        switch (targetType)
        {
            case ResearchTargetType.Garrison:
                _developmentTarget = TibProxy.gameState.Local.Garrison;
                break;
            case ResearchTargetType.Planet:
                _developmentTarget = TibProxy.gameState.Local.Planet;
                break;
        }
        // With no garrison or planet present for targetType the click does nothing.
        if (_developmentTarget != null)
            switch (componentType)
            {
                case ResearchComponentType.BlackDollars:
                    // For BlackDollars the amount comes from the player, and the target waits in
                    // _developmentTarget until OnKeypadEntryAccept uses it. The format groups
                    // thousands, e.g. 12345 shows as 12,345 under a comma-grouping culture.
                    Action<string, int> onAccept = OnKeypadEntryAccept;
                    Action onCancel = OnKeypadEntryCancel;
                    DialogManager.ShowDialog<OnScreenNumericPad>(onAccept, onCancel, "{0:#,###0}");
                    break;
                // Resource cases send the request immediately and clear the target, since no
                // callback follows.
                case ResearchComponentType.Metals:
                    TibProxy.gameState.DoDevelopment(_developmentTarget, ResourceType.METAL);
                    _developmentTarget = null;
                    break;
                case ResearchComponentType.Organics:
                    TibProxy.gameState.DoDevelopment(_developmentTarget, ResourceType.ORGANIC);
                    _developmentTarget = null;
                    break;
                case ResearchComponentType.Gas:
                    TibProxy.gameState.DoDevelopment(_developmentTarget, ResourceType.GAS);
                    _developmentTarget = null;
                    break;
                case ResearchComponentType.Radioactives:
                    TibProxy.gameState.DoDevelopment(_developmentTarget, ResourceType.RADIOACTIVE);
                    _developmentTarget = null;
                    break;
                case ResearchComponentType.Darkmatter:
                    TibProxy.gameState.DoDevelopment(_developmentTarget, ResourceType.DARKMATTER);
                    _developmentTarget = null;
                    break;
            }
    }

    /// <summary>
    /// Only the integer value is used; the text form is ignored. The amount goes to the target
    /// stored by the click that opened the keypad.
    /// </summary>
    private void OnKeypadEntryAccept(string stringVal, int intVal)
    {
        TibProxy.gameState.DoDevelopment(_developmentTarget, intVal);
        _developmentTarget = null;
    }

    /// <summary>
    /// Cancelling sends nothing and leaves _developmentTarget as it is; the next click overwrites
    /// it.
    /// </summary>
    private void OnKeypadEntryCancel()
    {
        return;
    }

    /// <summary>
    /// Switches validation off before writing the text, then deselects and disables the input
    /// component.
    /// </summary>
    void SetFormattedIntInputValue(UIInput input, string val)
    {
        input.validation = UIInput.Validation.None;
        input.value = val;
        input.isSelected = false;
        input.enabled = false;
    }

    /// <summary>
    /// Same as the string overload but formats val first, e.g. format "{0:#,###0}" with 1500 gives
    /// "1,500".
    /// </summary>
    void SetFormattedIntInputValue(UIInput input, int val, string format)
    {
        input.validation = UIInput.Validation.None;
        input.value = string.Format(format, val);
        input.isSelected = false;
        input.enabled = false;
    }

    /// <summary>
    /// Reads MyShip from TibProxy.gameState, which Update checks for null before calling.
    /// </summary>
    void UpdateState()
    {
        var ship = TibProxy.gameState.MyShip;
        switch (componentType)
        {
            case ResearchComponentType.BlackDollars:
                // BlackDollars shows a fixed label and leaves the button state untouched, since
                // its amount is chosen later on the keypad.
                ruValueLabel.text = string.Format("{0} RU", 20);
                break;
            case ResearchComponentType.Metals:
                // Metals redraws every frame, while the other resource rows below compare against
                // _prevQuantity first.
                _prevQuantity = ship.Metals;
                // Zero or less shows 0 RU and disables the button; a positive amount enables it
                // and shows the RU value that ResearchUnitValue derives from the quantity.
                if (ship.Metals > 0)
                {
                    _button.SetState(SBUIButtonComponent.State.Normal);
                    ruValueLabel.text = string.Format("{0} RU", ResourceType.METAL.ResearchUnitValue(ship.Metals));
                }
                else
                {
                    ruValueLabel.text = "0 RU";
                    _button.SetState(SBUIButtonComponent.State.Disabled);
                }
                break;
            case ResearchComponentType.Organics:
                // Skips the redraw when the quantity has not changed since the last draw; Gas,
                // Radioactives and Darkmatter repeat this pattern.
                if (_prevQuantity != ship.Organics)
                {
                    _prevQuantity = ship.Organics;
                    if (ship.Organics > 0)
                    {
                        _button.SetState(SBUIButtonComponent.State.Normal);
                        ruValueLabel.text = string.Format("{0} RU", ResourceType.ORGANIC.ResearchUnitValue(ship.Organics));
                    }
                    else
                    {
                        ruValueLabel.text = "0 RU";
                        _button.SetState(SBUIButtonComponent.State.Disabled);
                    }
                }
                break;
            case ResearchComponentType.Gas:
                if (_prevQuantity != ship.Gas)
                {
                    _prevQuantity = ship.Gas;
                    if (ship.Gas > 0)
                    {
                        _button.SetState(SBUIButtonComponent.State.Normal);
                        ruValueLabel.text = string.Format("{0} RU", ResourceType.GAS.ResearchUnitValue(ship.Gas));
                    }
                    else
                    {
                        ruValueLabel.text = "0 RU";
                        _button.SetState(SBUIButtonComponent.State.Disabled);
                    }
                }
                break;
            case ResearchComponentType.Radioactives:
                if (_prevQuantity != ship.Radioactives)
                {
                    _prevQuantity = ship.Radioactives;
                    if (ship.Radioactives > 0)
                    {
                        _button.SetState(SBUIButtonComponent.State.Normal);
                        ruValueLabel.text = string.Format("{0} RU", ResourceType.RADIOACTIVE.ResearchUnitValue(ship.Radioactives));
                    }
                    else
                    {
                        ruValueLabel.text = "0 RU";
                        _button.SetState(SBUIButtonComponent.State.Disabled);
                    }
                }
                break;
            case ResearchComponentType.Darkmatter:
                if (_prevQuantity != ship.DarkMatter)
                {
                    _prevQuantity = ship.DarkMatter;
                    if (ship.DarkMatter > 0)
                    {
                        _button.SetState(SBUIButtonComponent.State.Normal);
                        ruValueLabel.text = string.Format("{0} RU", ResourceType.DARKMATTER.ResearchUnitValue(ship.DarkMatter));
                    }
                    else
                    {
                        ruValueLabel.text = "0 RU";
                        _button.SetState(SBUIButtonComponent.State.Disabled);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// SBUIButton is guaranteed by RequireComponent. The label starts blank until the first
    /// UpdateState fills it.
    /// </summary>
    void Awake()
    {
        _button = GetComponent<SBUIButton>();
        ruValueLabel.text = string.Empty;
        EventDelegate.Add(_button.onClick, DoResearchDevelopment);
    }

    /// <summary>
    /// Forces a redraw on the next Update after re-enabling, since the ship's holdings may have
    /// changed while disabled.
    /// </summary>
    void OnEnable()
    {
        _prevQuantity = int.MinValue;
    }

    /// <summary>
    /// Skips refreshing while game state is missing or this button's garrison or planet is absent,
    /// leaving label and button as last drawn.
    /// </summary>
    void Update()
    {
        if (TibProxy.gameState != null)
        {
            if (targetType == ResearchTargetType.Garrison && TibProxy.gameState.Local.Garrison == null)
                return;
            if (targetType == ResearchTargetType.Planet && TibProxy.gameState.Local.Planet == null)
                return;

            UpdateState();
        }
    }
}
