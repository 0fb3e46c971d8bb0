/*
 * Turns a button press into a research development order against the local garrison or planet,
 * paid for either with a typed black-dollar amount or with one ship resource. Awake wires the
 * SBUIButton click to DoResearchDevelopment. That method picks the target from targetType and then
 * either calls DoDevelopment straight away with a ResourceType, or opens a numeric keypad dialog
 * whose accept callback sends the entered amount. _developmentTarget carries the chosen target
 * across that dialog round-trip. Each frame, once game state and the needed target exist, Update
 * refreshes the RU label and the button's enabled state from the player's ship cargo.
 */
using System;
using UnityEngine;
using Spellbook.Unity.SBUI;
using MisaTix.Library;
using MisaTix.Library.Entities;
using MisaTix.Unity;
using MisaTix.Unity.UI;

[RequireComponent(typeof(SBUIButton))]
public class ResearchButton : MonoBehaviour
{

    /// <summary>
    /// Selects which local entity DoResearchDevelopment sends the development order to.
    /// </summary>
    public enum ResearchTargetType
    {
        Garrison,
        Planet
    }

    /// <summary>
    /// Selects what the research is paid with: BlackDollars goes through the keypad dialog, and
    /// every other value maps to a ResourceType that is sent at once.
    /// </summary>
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
    /// Shows the research-unit value this button would yield; it must be assigned in the inspector,
    /// because Awake and UpdateState write to it without a null check.
    /// </summary>
    public UILabel ruValueLabel = null;
    public ResearchComponentType componentType = ResearchComponentType.BlackDollars;
    public ResearchTargetType targetType = ResearchTargetType.Garrison;

    SBUIButton _button;
    /// <summary>
    /// Last ship quantity drawn; OnEnable resets it to int.MinValue so the change check in
    /// UpdateState fires on the first frame after enabling.
    /// </summary>
    int _prevQuantity = int.MinValue;
    /// <summary>
    /// Target held between a BlackDollars click and the keypad's accept callback; it is cleared
    /// after each DoDevelopment call made here.
    /// </summary>
    PlayerCombatEntity _developmentTarget;

    /// <summary>
    /// Click handler registered in Awake; it clears the previous target first, so a null Local
    /// lookup means no order is sent.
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
        // A missing garrison or planet skips the order without any message.
        if (_developmentTarget != null)
        {
            switch (componentType)
            {
                case ResearchComponentType.BlackDollars:
                    // The keypad answer arrives later through these callbacks, and
                    // OnKeypadEntryAccept then reads _developmentTarget, so this case leaves it
                    // set.
                    System.Action<string, int> dlgAccept = OnKeypadEntryAccept;
                    System.Action dlgCancel = OnKeypadEntryCancel;
                    // The format argument is a .NET numeric pattern with thousands grouping, e.g.
                    // 12345 formats as "12,345".
                    DialogManager.ShowDialog<OnScreenNumericPad>(dlgAccept, dlgCancel, "{0:#,###0}");
                    break;

                case ResearchComponentType.Metals:
                    TibProxy.gameState.DoDevelopment(_developmentTarget, ResourceType.Metal);
                    _developmentTarget = null;
                    break;

                case ResearchComponentType.Organics:
                    TibProxy.gameState.DoDevelopment(_developmentTarget, ResourceType.Organic);
                    _developmentTarget = null;
                    break;

                case ResearchComponentType.Gas:
                    TibProxy.gameState.DoDevelopment(_developmentTarget, ResourceType.Gas);
                    _developmentTarget = null;
                    break;

                case ResearchComponentType.Radioactives:
                    TibProxy.gameState.DoDevelopment(_developmentTarget, ResourceType.Radioactives);
                    _developmentTarget = null;
                    break;

                case ResearchComponentType.Darkmatter:
                    TibProxy.gameState.DoDevelopment(_developmentTarget, ResourceType.DarkMatter);
                    _developmentTarget = null;
                    break;

            }
        }
    }

    /// <summary>
    /// Only intVal is used; it is sent as a black-dollar development against the target stored by
    /// the click, and the target is then dropped.
    /// </summary>
    void OnKeypadEntryAccept(string stringVal, int intVal)
    {
        TibProxy.gameState.DoDevelopment(_developmentTarget, intVal);
        _developmentTarget = null;
    }

    /// <summary>
    /// Nothing to undo here; the next click overwrites _developmentTarget anyway.
    /// </summary>
    void OnKeypadEntryCancel()
    {
        //	nothing
    }

    /// <summary>
    /// Writes ready-made text into a UIInput and then locks it. Validation is turned off before the
    /// value is set so the input's own rules don't apply to it, and the input is then deselected
    /// and disabled so it can't be edited.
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
    /// Reads MyShip and refreshes the label and button for componentType. For resources, a quantity
    /// of zero or less disables the button and shows "0 RU"; otherwise the button returns to Normal
    /// and the label shows that type's ResearchUnitValue for the whole stock.
    /// </summary>
    void UpdateState()
    {
        var ship = TibProxy.gameState.MyShip;

        switch (componentType)
        {
            case ResearchComponentType.BlackDollars:
                // Black-dollar research always shows a fixed 20 RU and never changes the button
                // state.
                ruValueLabel.text = string.Format("{0} RU", 20);
                break;

            case ResearchComponentType.Metals:
                // Metals stores the quantity but redraws every frame, without the change check the
                // other resources use.
                _prevQuantity = ship.Metals;
                if (ship.Metals <= 0)
                {
                    ruValueLabel.text = "0 RU";
                    _button.SetState(SBUIButtonComponent.State.Disabled);
                }
                else
                {
                    _button.SetState(SBUIButtonComponent.State.Normal);
                    ruValueLabel.text = string.Format("{0} RU", ResourceType.Metal.ResearchUnitValue((int)ship.Metals));
                }
                break;

            case ResearchComponentType.Organics:
                // Redraws only when the quantity differs from the last drawn value, so unchanged
                // frames cause no label or button writes.
                if (_prevQuantity != ship.Organics)
                {
                    _prevQuantity = ship.Organics;
                    if (ship.Organics <= 0)
                    {
                        ruValueLabel.text = "0 RU";
                        _button.SetState(SBUIButtonComponent.State.Disabled);
                    }
                    else
                    {
                        _button.SetState(SBUIButtonComponent.State.Normal);
                        ruValueLabel.text = string.Format("{0} RU", ResourceType.Organic.ResearchUnitValue((int)ship.Organics));
                    }
                }
                break;

            case ResearchComponentType.Gas:
                if (_prevQuantity != ship.Gas)
                {
                    _prevQuantity = ship.Gas;
                    if (ship.Gas <= 0)
                    {
                        ruValueLabel.text = "0 RU";
                        _button.SetState(SBUIButtonComponent.State.Disabled);
                    }
                    else
                    {
                        _button.SetState(SBUIButtonComponent.State.Normal);
                        ruValueLabel.text = string.Format("{0} RU", ResourceType.Gas.ResearchUnitValue((int)ship.Gas));
                    }
                }
                break;

            case ResearchComponentType.Radioactives:
                if (_prevQuantity != ship.Radioactives)
                {
                    _prevQuantity = ship.Radioactives;
                    if (ship.Radioactives <= 0)
                    {
                        ruValueLabel.text = "0 RU";
                        _button.SetState(SBUIButtonComponent.State.Disabled);
                    }
                    else
                    {
                        _button.SetState(SBUIButtonComponent.State.Normal);
                        ruValueLabel.text = string.Format("{0} RU", ResourceType.Radioactives.ResearchUnitValue((int)ship.Radioactives));
                    }
                }
                break;

            case ResearchComponentType.Darkmatter:
                if (_prevQuantity != ship.DarkMatter)
                {
                    _prevQuantity = ship.DarkMatter;
                    if (ship.DarkMatter <= 0)
                    {
                        ruValueLabel.text = "0 RU";
                        _button.SetState(SBUIButtonComponent.State.Disabled);
                    }
                    else
                    {
                        _button.SetState(SBUIButtonComponent.State.Normal);
                        ruValueLabel.text = string.Format("{0} RU", ResourceType.DarkMatter.ResearchUnitValue((int)ship.DarkMatter));
                    }
                }
                break;

        }

    }
    
    /// <summary>
    /// Caches the required SBUIButton and blanks the label until the first UpdateState. Awake runs
    /// once per component, so the click handler is added once.
    /// </summary>
    void Awake()
    {
        _button = GetComponent<SBUIButton>();
        ruValueLabel.text = string.Empty;
        EventDelegate.Add(_button.onClick, DoResearchDevelopment);
    }

    /// <summary>
    /// Resets the sentinel so that a panel reopened with unchanged cargo still redraws.
    /// </summary>
    void OnEnable()
    {
        _prevQuantity = int.MinValue;
    }

    void Update()
    {
        // Needs game state, plus only the entity the chosen targetType uses: each clause (type !=
        // X || entity != null) fails only when that type's entity is missing.
        if ((TibProxy.gameState != null) && (targetType != ResearchTargetType.Garrison || TibProxy.gameState.Local.Garrison != null) && (targetType != ResearchTargetType.Planet || TibProxy.gameState.Local.Planet != null))
        {
            UpdateState();
        }
    }
}
