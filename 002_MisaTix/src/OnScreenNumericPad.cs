using System;
using MisaTix.Unity.UI;

/// <summary>
/// Keypad popup for a whole number. ShowDialog passes the accept callback, the cancel callback and
/// the format the typed value is shown with, e.g. "{0:#,###0}" shows 12500 as "12,500".
/// </summary>
public class OnScreenNumericPad : DialogBase
{
    public UILabel valueLabel;

    private Action<string, int> _onAccept;
    private Action _onCancel;
    private string _format;
    private int _value;

    /// <summary>
    /// args[0] is the Action&lt;string, int&gt; accept callback, args[1] the Action cancel callback and
    /// args[2] the format string. The value starts at 0.
    /// </summary>
    protected override bool ProcessArgs(object[] args)
    {
        if (args.Length != 3)
        {
            throw new ArgumentException("Expected args length is 3");
        }
        _onAccept = (Action<string, int>)args[0];
        _onCancel = (Action)args[1];
        _format = (string)args[2];
        _value = 0;
        RefreshVisuals();
        // The pad opens over the dialog that asked for it.
        return false;
    }

    /// <summary>
    /// Appends a digit 0-9. A digit that would take the value past int.MaxValue is ignored.
    /// </summary>
    public void PressDigit(int digit)
    {
        if (_value > (int.MaxValue - digit) / 10)
        {
            return;
        }
        _value = _value * 10 + digit;
        RefreshVisuals();
    }

    public void Backspace()
    {
        _value /= 10;
        RefreshVisuals();
    }

    public void Clear()
    {
        _value = 0;
        RefreshVisuals();
    }

    /// <summary>
    /// Hands the shown text and the value to the accept callback, then closes.
    /// </summary>
    public void Accept()
    {
        if (_onAccept != null)
        {
            _onAccept.Invoke(valueLabel.text, _value);
        }
        Hide();
    }

    public void Cancel()
    {
        if (_onCancel != null)
        {
            _onCancel.Invoke();
        }
        Hide();
    }

    private void RefreshVisuals()
    {
        valueLabel.text = string.Format(_format, _value);
    }

    protected override void OnHide()
    {
        base.OnHide();
        _onAccept = null;
        _onCancel = null;
        _value = 0;
        valueLabel.text = string.Empty;
    }

    protected override void OnRegisterEventHandlers()
    { }

    protected override void OnUnRegisterEventHandlers()
    { }
}
