// Stand-in for NGUI: UIInput, an editable text field shown through its label; typing arrives through
// UICamera.SimulateType (or Input.inputString while selected), Return submits.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum Validation
    {
        None,
        Integer,
        Float,
        Alphanumeric,
        Username,
        Name,
    }

    /// <summary>The input whose onChange or onSubmit is running.</summary>
    public static UIInput current;

    /// <summary>The input that has the focus.</summary>
    public static UIInput selection;

    public UILabel label;
    public Validation validation = Validation.None;
    public int characterLimit = 0;
    public bool selectAllTextOnFocus = true;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected string mValue = "";
    protected string mDefaultText;
    protected int mSelectionStart;
    protected int mSelectionEnd;

    /// <summary>Shown by the label while the field is empty and not selected; the label's own text when not set.</summary>
    public string defaultText
    {
        get
        {
            if (mDefaultText == null && label != null) mDefaultText = label.text;
            return mDefaultText ?? "";
        }
        set
        {
            mDefaultText = value;
            UpdateLabel();
        }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            if (value == null) value = "";
            if (mValue == value) return;
            if (mDefaultText == null && label != null) mDefaultText = label.text;
            mValue = value;
            if (characterLimit > 0 && mValue.Length > characterLimit) mValue = mValue.Substring(0, characterLimit);
            mSelectionStart = mSelectionEnd = mValue.Length;
            UpdateLabel();
            ExecuteOnChange();
        }
    }

    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (!value)
            {
                if (isSelected) UICamera.selectedObject = null;
            }
            else UICamera.selectedObject = gameObject;
        }
    }

    public int cursorPosition
    {
        get { return isSelected ? mSelectionEnd : mValue.Length; }
        set
        {
            if (!isSelected) return;
            mSelectionStart = mSelectionEnd = Mathf.Clamp(value, 0, mValue.Length);
        }
    }

    public int selectionStart
    {
        get { return isSelected ? mSelectionStart : mValue.Length; }
        set
        {
            if (isSelected) mSelectionStart = Mathf.Clamp(value, 0, mValue.Length);
        }
    }

    public int selectionEnd
    {
        get { return isSelected ? mSelectionEnd : mValue.Length; }
        set
        {
            if (isSelected) mSelectionEnd = Mathf.Clamp(value, 0, mValue.Length);
        }
    }

    void Start()
    {
        UpdateLabel();
    }

    void OnDisable()
    {
        if (isSelected) isSelected = false;
    }

    /// <summary>Gaining focus selects the whole text (selectAllTextOnFocus) or puts the cursor at its end.</summary>
    protected virtual void OnSelect(bool isSelected)
    {
        if (isSelected)
        {
            selection = this;
            mSelectionStart = selectAllTextOnFocus ? 0 : mValue.Length;
            mSelectionEnd = mValue.Length;
        }
        else if (selection == this)
        {
            selection = null;
        }
        UpdateLabel();
    }

    /// <summary>A press on the focused field drops the selection and puts the cursor at the end.</summary>
    protected virtual void OnPress(bool isPressed)
    {
        if (isPressed && isSelected) mSelectionStart = mSelectionEnd = mValue.Length;
    }

    /// <summary>While focused, characters the host typed this frame go in.</summary>
    protected virtual void Update()
    {
        if (isSelected && !string.IsNullOrEmpty(Input.inputString)) Insert(Input.inputString);
    }

    void OnKey(KeyCode key)
    {
        if (!isSelected) return;
        switch (key)
        {
            case KeyCode.Return:
            case KeyCode.KeypadEnter:
                Submit();
                break;
            case KeyCode.Backspace:
                Insert("\b");
                break;
        }
    }

    /// <summary>Types text at the cursor, replacing the selected part: '\b' deletes, '\n' or '\r' submits, other characters pass validation and the limit.</summary>
    public void Insert(string text)
    {
        if (string.IsNullOrEmpty(text) || !enabled) return;
        if (mDefaultText == null && label != null) mDefaultText = label.text;
        int start = Mathf.Clamp(Mathf.Min(mSelectionStart, mSelectionEnd), 0, mValue.Length);
        int end = Mathf.Clamp(Mathf.Max(mSelectionStart, mSelectionEnd), 0, mValue.Length);
        var sb = new StringBuilder(mValue.Substring(0, start));
        string tail = mValue.Substring(end);
        bool submit = false;
        foreach (char c in text)
        {
            if (c == '\b')
            {
                if (start == end && sb.Length > 0) sb.Length--;
                end = start = sb.Length;
                continue;
            }
            if (c == '\n' || c == '\r')
            {
                submit = true;
                break;
            }
            if (characterLimit > 0 && sb.Length + tail.Length >= characterLimit) break;
            char v = Validate(sb.ToString(), c);
            if (v != 0) sb.Append(v);
        }
        int cursor = sb.Length;
        string newValue = sb.Append(tail).ToString();
        if (newValue != mValue)
        {
            mValue = newValue;
            UpdateLabel();
            ExecuteOnChange();
        }
        mSelectionStart = mSelectionEnd = Mathf.Min(cursor, mValue.Length);
        if (submit) Submit();
    }

    /// <summary>Runs onSubmit with current set to this input.</summary>
    public void Submit()
    {
        if (current != null) return;
        current = this;
        EventDelegate.Execute(onSubmit);
        current = null;
    }

    /// <summary>The character as the validation lets it in, or 0 when refused.</summary>
    protected char Validate(string before, char ch)
    {
        switch (validation)
        {
            case Validation.Integer:
                if (ch >= '0' && ch <= '9') return ch;
                return ch == '-' && before.Length == 0 ? ch : (char)0;
            case Validation.Float:
                if (ch >= '0' && ch <= '9') return ch;
                if (ch == '-' && before.Length == 0) return ch;
                return ch == '.' && before.IndexOf('.') < 0 ? ch : (char)0;
            case Validation.Alphanumeric:
                return char.IsLetterOrDigit(ch) ? ch : (char)0;
            case Validation.Username:
                if (char.IsLetterOrDigit(ch)) return char.ToLowerInvariant(ch);
                return ch == '_' || ch == '-' ? ch : (char)0;
            case Validation.Name:
                if (char.IsLetter(ch))
                {
                    bool wordStart = before.Length == 0 || before[before.Length - 1] == ' ';
                    return wordStart ? char.ToUpperInvariant(ch) : char.ToLowerInvariant(ch);
                }
                return ch == ' ' && before.Length > 0 && before[before.Length - 1] != ' ' ? ch : (char)0;
            default:
                return ch;
        }
    }

    void ExecuteOnChange()
    {
        if (current != null) return;
        current = this;
        EventDelegate.Execute(onChange);
        current = null;
    }

    /// <summary>The label shows the value, or the default text while the field is empty and not selected.</summary>
    protected void UpdateLabel()
    {
        if (label == null) return;
        if (mDefaultText == null) mDefaultText = label.text;
        label.text = string.IsNullOrEmpty(mValue) && !isSelected ? mDefaultText : mValue;
    }
}
