using Spellbook.Unity.SBUI;
using MisaTix.Unity;
using MisaTix.Unity.UI;

/// <summary>
/// Each resource has a cargo count and a marked-for-jettison count. Every frame RefreshState keeps
/// their sum equal to the ship's current total, and RefreshVisuals redraws them.
/// </summary>
public class JettisonResourcesDialog : DialogBase
{
    #region serialized fields

    // labels which show how much cargo we have for each resource
    public UILabel metalsCargo;
    public UILabel organicsCargo;
    public UILabel gasCargo;
    public UILabel radioactivesCargo;
    public UILabel darkmatterCargo;

    // Move a single unit from cargo to jettison
    public SBUIButton metalsSingle;
    public SBUIButton metalsHalf;
    public SBUIButton metalsAll;

    public SBUIButton organicsSingle;
    public SBUIButton organicsHalf;
    public SBUIButton organicsAll;

    public SBUIButton gasSingle;
    public SBUIButton gasHalf;
    public SBUIButton gasAll;

    public SBUIButton radioactivesSingle;
    public SBUIButton radioactivesHalf;
    public SBUIButton radioactivesAll;

    public SBUIButton darkmatterSingle;
    public SBUIButton darkmatterHalf;
    public SBUIButton darkmatterAll;

    // labels showing what we are bout to dump
    public UILabel metalsToJettison;
    public UILabel organicsToJettison;
    public UILabel gasToJettison;
    public UILabel radioactivesToJettison;
    public UILabel darkmatterToJettison;

    #endregion

    #region Private fields

    // Number of resources currently in cargo
    private int _cargoMetals;
    private int _cargoOrganics;
    private int _cargoGas;
    private int _cargoRadioactives;
    private int _cargoDarkmatter;

    // Number of resources currently marked to be dumped
    private int _jettisonMetals;
    private int _jettisonOrganics;
    private int _jettisonGas;
    private int _jettisonRadioactives;
    private int _jettisonDarkmatter;

    #endregion


    #region UI triggered methods

    /// <summary>
    /// Removes a single unit of metals from cargo and marks it to be dumped.
    /// </summary>
    public void MoveSingleMetal()
    {
        // This button is disabled at zero cargo, so the UI cannot drive the count negative.
        _cargoMetals--;
        _jettisonMetals++;

        RefreshVisuals();
    }

    /// <summary>
    /// Moves half of the current metal holds to the jettison holds.
    /// </summary>
    public void MoveHalfMetals()
    {
        // Half rounds down. For 7 in cargo, 3 move and 4 stay. For 1, nothing would move, which is
        // why Half is enabled only above 1.
        var healf = (int)(_cargoMetals / 2f);
        if (healf <= _cargoMetals)
        {
            _cargoMetals -= healf;
            _jettisonMetals += healf;
        }

        RefreshVisuals();
    }

    /// <summary>
    /// Moves all metal resources from cargo to the jettison holds.
    /// </summary>
    public void MoveAllMetals()
    {
        // Jettison is set to the ship total, not added to. With 10 on the ship and 3 already
        // marked, jettison becomes 10 and cargo 0.
        _jettisonMetals = TibProxy.gameState.MyShip.Metals;

        _cargoMetals = 0;

        RefreshVisuals();
    }

    /// <summary>
    /// Removes a single unit of organic resources from cargo and marks it to be jettisoned.
    /// </summary>
    public void MoveSingleOrganic()
    {
        _cargoOrganics--;
        _jettisonOrganics++;

        RefreshVisuals();
    }

    /// <summary>
    /// Moves half of the current organic resources to the jettison holds.
    /// </summary>
    public void MoveHalfOrganics()
    {
        var healf = (int)(_cargoOrganics / 2f);
        if (healf <= _cargoOrganics)
        {
            _cargoOrganics -= healf;
            _jettisonOrganics += healf;
        }

        RefreshVisuals();
    }

    /// <summary>
    /// Moves all orgnac resources to the jettison holds.
    /// </summary>
    public void MoveAllOrganics()
    {
        _jettisonOrganics = TibProxy.gameState.MyShip.Organics;

        _cargoOrganics = 0;

        RefreshVisuals();
    }

    /// <summary>
    /// Removes a single unit of gas resources from cargo and marks it for jettison
    /// </summary>
    public void MoveSingleGas()
    {
        _cargoGas--;
        _jettisonGas++;

        RefreshVisuals();
    }

    /// <summary>
    /// Moves half of the current units of gas resources from cargo to jettison
    /// </summary>
    public void MoveHalfGas()
    {
        var healf = (int)(_cargoGas / 2f);

        if (healf <= _cargoGas)
        {
            _cargoGas -= healf;
            _jettisonGas += healf;
        }

        RefreshVisuals();
    }

    /// <summary>
    /// Moves all gas resources from cargo to the jettison holds to be dumped.
    /// </summary>
    public void MoveAllGas()
    {
        _jettisonGas = TibProxy.gameState.MyShip.Gas;

        _cargoGas = 0;

        RefreshVisuals();
    }

    /// <summary>
    /// Moves a single unit of radioactive resources from cargo to the jettison holds to be dumped.
    /// </summary>
    public void MoveSingleRadioactive()
    {
        _cargoRadioactives--;
        _jettisonRadioactives++;

        RefreshVisuals();
    }

    /// <summary>
    /// Removes half of the current volume of radioactive resources from cargo and marks it to be dumped.
    /// </summary>
    public void MoveHalfRadioactives()
    {
        var healf = (int)(_cargoRadioactives / 2f);

        if (healf <= _cargoRadioactives)
        {
            _cargoRadioactives -= healf;
            _jettisonRadioactives += healf;
        }

        RefreshVisuals();
    }

    /// <summary>
    /// Moves all radioactive resources from cargo to be jettisoned.
    /// </summary>
    public void MoveAllRadioactives()
    {
        _jettisonRadioactives = TibProxy.gameState.MyShip.Radioactives;

        _cargoRadioactives = 0;

        RefreshVisuals();
    }

    /// <summary>
    /// Removes a single unit of darkmatter resources from cargo and marks it to be dumped.
    /// </summary>
    public void MoveSingleDarkmatter()
    {
        _cargoDarkmatter--;
        _jettisonDarkmatter++;

        RefreshVisuals();
    }

    /// <summary>
    /// Moves half of the current volume of darkmatter resources to be dumped.
    /// </summary>
    public void MoveHalfDarkmatter()
    {
        var healf = (int)(_cargoDarkmatter / 2f);

        if (healf <= _cargoDarkmatter)
        {
            _cargoDarkmatter -= healf;
            _jettisonDarkmatter += healf;
        }

        RefreshVisuals();
    }

    /// <summary>
    /// Dumps all darkmatter resources from cargo.
    /// </summary>
    public void MoveAllDarkmatter()
    {
        _jettisonDarkmatter = TibProxy.gameState.MyShip.DarkMatter;

        _cargoDarkmatter = 0;

        RefreshVisuals();
    }

    /// <summary>
    /// Sends the request to proceed with the jettison operation
    /// </summary>
    public void AcceptJettisonRequest()
    {
        // The argument order is organics, gas, metals, radioactives, darkmatter, which differs
        // from the field order. Keep it aligned when editing.
        TibProxy.gameState.DoResourcesJettison(_jettisonOrganics, _jettisonGas, _jettisonMetals, _jettisonRadioactives, _jettisonDarkmatter);
        // Hiding runs OnHide, which zeroes every count.
        this.Hide();
    }

    /// <summary>
    /// Resets the pending jettison values.
    /// </summary>
    public void ClearJettisonRequest()
    {
        // This zeroes cargo too, but the next Update's RefreshState refills cargo to the ship
        // totals, so only the marks end up cleared.
        ResetState();
    }

    /// <summary>
    /// Cancels the pending jettison request and closes the dialog.
    /// </summary>
    public void CancelJettisonRequest()
    {
        this.Hide();
    }

    #endregion

    #region Private non-UI-triggered methods

    /// <summary>
    /// Refreshes the display values based upon the current field values.
    /// </summary>
    protected void RefreshVisuals()
    {
        metalsCargo.text = string.Format("{0}", _cargoMetals);
        organicsCargo.text = string.Format("{0}", _cargoOrganics);
        gasCargo.text = string.Format("{0}", _cargoGas);
        radioactivesCargo.text = string.Format("{0}", _cargoRadioactives);
        darkmatterCargo.text = string.Format("{0}", _cargoDarkmatter);

        metalsToJettison.text = string.Format("{0}", _jettisonMetals);
        organicsToJettison.text = string.Format("{0}", _jettisonOrganics);
        gasToJettison.text = string.Format("{0}", _jettisonGas);
        radioactivesToJettison.text = string.Format("{0}", _jettisonRadioactives);
        darkmatterToJettison.text = string.Format("{0}", _jettisonDarkmatter);

        // Buttons which move one resource depends upon there being at least one resource
        // Buttons which move more than one resource depends upon there being at least two resources
        metalsSingle.isEnabled = metalsAll.isEnabled = _cargoMetals > 0;
        metalsHalf.isEnabled = _cargoMetals > 1;
        organicsSingle.isEnabled = organicsAll.isEnabled = organicsHalf.isEnabled = _cargoOrganics > 0;
        organicsHalf.isEnabled = _cargoOrganics > 1;
        gasSingle.isEnabled = gasAll.isEnabled = _cargoGas > 0;
        gasHalf.isEnabled = _cargoGas > 1;
        radioactivesSingle.isEnabled = radioactivesAll.isEnabled = _cargoRadioactives > 0;
        radioactivesHalf.isEnabled = _cargoRadioactives > 1;
        darkmatterSingle.isEnabled = darkmatterAll.isEnabled = _cargoDarkmatter > 0;
        darkmatterHalf.isEnabled = _cargoDarkmatter > 1;
    }

    /// <summary>
    /// Refreshes the current state resource counters based upon the current ship state information.
    /// </summary>
    protected void RefreshState()
    {
        // Runs every frame so counts follow ship totals that change while the dialog is open.
        ClampResources(ref _cargoMetals, ref _jettisonMetals, TibProxy.gameState.MyShip.Metals);
        ClampResources(ref _cargoOrganics, ref _jettisonOrganics, TibProxy.gameState.MyShip.Organics);
        ClampResources(ref _cargoGas, ref _jettisonGas, TibProxy.gameState.MyShip.Gas);
        ClampResources(ref _cargoRadioactives, ref _jettisonRadioactives, TibProxy.gameState.MyShip.Radioactives);
        ClampResources(ref _cargoDarkmatter, ref _jettisonDarkmatter, TibProxy.gameState.MyShip.DarkMatter);
    }

    /// <summary>
    /// Resets the display values.
    /// </summary>
    protected void ResetVisuals()
    {
        metalsCargo.text = string.Empty;
        organicsCargo.text = string.Empty;
        gasCargo.text = string.Empty;
        radioactivesCargo.text = string.Empty;
        darkmatterCargo.text = string.Empty;

        metalsToJettison.text = string.Empty;
        organicsToJettison.text = string.Empty;
        gasToJettison.text = string.Empty;
        radioactivesToJettison.text = string.Empty;
        darkmatterToJettison.text = string.Empty;

        metalsSingle.isEnabled = metalsHalf.isEnabled = metalsAll.isEnabled = false;
        organicsSingle.isEnabled = organicsHalf.isEnabled = organicsAll.isEnabled = false;
        gasSingle.isEnabled = gasHalf.isEnabled = gasAll.isEnabled = false;
        radioactivesSingle.isEnabled = radioactivesHalf.isEnabled = radioactivesAll.isEnabled = false;
        darkmatterSingle.isEnabled = darkmatterHalf.isEnabled = darkmatterAll.isEnabled = false;
    }

    /// <summary>
    /// Resets all the state fields to zero.
    /// </summary>
    protected void ResetState()
    {
        _jettisonMetals = 0;
        _jettisonOrganics = 0;
        _jettisonGas = 0;
        _jettisonRadioactives = 0;
        _jettisonDarkmatter = 0;

        _cargoMetals = 0;
        _cargoOrganics = 0;
        _cargoGas = 0;
        _cargoRadioactives = 0;
        _cargoDarkmatter = 0;
    }

    /// <summary>
    /// Keeps cargo plus transfer equal to total. With total 10, 4 marked and 6 in cargo, a drop to
    /// 3 caps transfer at 3 with cargo 0. A rise to 12 gives cargo 8.
    /// </summary>
    private void ClampResources(ref int cargo, ref int transfer, int total)
    {
        if (cargo + transfer != total)
        {
            if (transfer <= total)
            {
                cargo = total - transfer;
            }
            else
            {
                cargo = 0;
                transfer = total;
            }
        }
    }

    #endregion

    #region Overrides of DialogBase

    protected override void OnShow()
    {
        base.OnShow();

        // Only the marks are zeroed here. RefreshState then sets each cargo count to the full ship
        // total.
        _jettisonMetals = 0;
        _jettisonOrganics = 0;
        _jettisonGas = 0;
        _jettisonRadioactives = 0;
        _jettisonDarkmatter = 0;

        RefreshState();
        RefreshVisuals();
    }

    #endregion

    #region Monobehavior Messages

    void Update()
    {
        RefreshState();
        RefreshVisuals();
    }

    protected override void OnHide()
    {
        // Blanks labels and disables buttons so nothing from this session is shown on the next
        // open.
        ResetVisuals();
        ResetState();
    }

    #endregion

    #region Implementation of DialogBase

    /// <summary>
    /// Registers event handlers
    /// </summary>
    protected override void OnRegisterEventHandlers()
    { }

    /// <summary>
    /// Unregisters event handlers
    /// </summary>
    protected override void OnUnRegisterEventHandlers()
    { }

    #endregion
}
