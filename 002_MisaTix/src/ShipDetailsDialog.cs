using System;
using MisaTix.Library.Entities;
using MisaTix.Unity.UI;

/// <summary>
/// A ship's owner, corporation, class and stats. Opened with ShowDialog(ship).
/// </summary>
public class ShipDetailsDialog : DialogBase
{
    public UILabel title;
    public UILabel subtitle;
    public UILabel shipClass;
    public ShipStats shipStats;

    private Ship _ship;

    /// <summary>
    /// args[0] must be the Ship.
    /// </summary>
    protected override bool ProcessArgs(object[] args)
    {
        if (args.Length != 1)
        {
            throw new ArgumentException("Expected args length is 1");
        }
        _ship = (Ship)args[0];
        return true;
    }

    protected override void OnShow()
    {
        base.OnShow();
        title.text = _ship.Title ?? string.Empty;
        subtitle.text = _ship.SubTitle;
        shipClass.text = _ship.Class.Name();
        shipStats.UpdateVisuals(_ship);
    }

    protected override void OnHide()
    {
        base.OnHide();
        _ship = null;
        title.text = string.Empty;
        subtitle.text = string.Empty;
        shipClass.text = string.Empty;
    }

    /// <summary>
    /// The stats follow the ship while the dialog is open.
    /// </summary>
    void Update()
    {
        if (_ship != null)
        {
            shipStats.UpdateVisuals(_ship);
        }
    }

    protected override void OnRegisterEventHandlers()
    { }

    protected override void OnUnRegisterEventHandlers()
    { }
}
