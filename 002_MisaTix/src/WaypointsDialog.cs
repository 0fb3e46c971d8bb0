/*
 * Dialog for entering an X/Y course target, each value from 1 to 80, and passing it to the game
 * state. Keypad buttons and Backspace/Delete go through OnKeyClicked, which edits whichever of the
 * X or Y toggles is on and keeps the label text and the cached _x/_y in step. Update moves focus
 * from X to Y to the set-course button on Tab, Enter or Return. OnAwake must cache the toggles
 * before OnShow or Update use them.
 */
using AdvancedInspector;
using Spellbook.Unity.SBUI;
using MisaTix.Unity;
using UnityEngine;
using MisaTix.Unity.UI;

[AdvancedInspector(InspectDefaultItems = true)]
public class WaypointsDialog : DialogBase
{
  #region Variables

  [Inspect(0)]
  public UILabel inputX;

  [Inspect(1)]
  public UILabel inputY;

  [Inspect(2)]
  public SBUIButton setCourseBtn;

  /// <summary>
  /// Parsed coordinates that mirror the label text; 0 means the field is empty or not yet valid.
  /// </summary>
  private int _x;
  private int _y;

  /// <summary>
  /// Label that the current keypress edits, chosen at the start of OnKeyClicked.
  /// </summary>
  private UILabel _selectedInput = null;
  private UIToggle _toggleX = null;
  private UIToggle _toggleY = null;
  private UIToggle _toggleSetCourse = null;

  /// <summary>
  /// Set-course button while the keyboard has reached it. Update keeps NGUI's hovered object
  /// pointing at it, and Enter presses the button only while this still matches.
  /// </summary>
  private GameObject _hovered;

  #endregion

  #region BaseDialog

  protected override void OnRegisterEventHandlers()
  {
  }

  protected override void OnUnRegisterEventHandlers()
  {
  }

  #endregion

  #region UI EVENTS

  public void DoSetCourse()
  {
    this.LogD("Int values: [" + _x.ToString() + "," + _y.ToString() + "]");
    // If either coordinate is 0 (an empty field) or there is no game state, the dialog stays open
    // and nothing is set.
    if (TibProxy.gameState != null && _x > 0 && _x <= 80 && _y > 0 && _y <= 80)
    {
      TibProxy.gameState.Course.Set(_x, _y);
      Hide();
    }
  }

  public void DoCancel()
  {
    if (TibProxy.gameState != null)
      Hide();
  }

  public void OnSelectedInputChanged() 
  {
    // Only a change coming from an input toggle drops the keyboard hover on the button.
    if (UIToggle.current != _toggleSetCourse)
    {
      _hovered = null;
    }
    this.LogD(UIToggle.current.name + " " + UIToggle.current.value.ToString());
  }

  public void OnKeypad_0()
  {
    OnKeyClicked(KeyCode.Keypad0);
  }

  public void OnKeypad_1()
  {
    OnKeyClicked(KeyCode.Keypad1);
  }

  public void OnKeypad_2()
  {
    OnKeyClicked(KeyCode.Keypad2);
  }

  public void OnKeypad_3()
  {
    OnKeyClicked(KeyCode.Keypad3);
  }

  public void OnKeypad_4()
  {
    OnKeyClicked(KeyCode.Keypad4);
  }

  public void OnKeypad_5()
  {
    OnKeyClicked(KeyCode.Keypad5);
  }

  public void OnKeypad_6()
  {
    OnKeyClicked(KeyCode.Keypad6);
  }

  public void OnKeypad_7()
  {
    OnKeyClicked(KeyCode.Keypad7);
  }

  public void OnKeypad_8()
  {
    OnKeyClicked(KeyCode.Keypad8);
  }

  public void OnKeypad_9()
  {
    OnKeyClicked(KeyCode.Keypad9);
  }

  #endregion

  #region MonoBehaviour

  protected override void OnAwake()
  {
    base.OnAwake();

    // The toggles live on the same objects as the labels and button, and Update and OnShow read
    // them every frame or showing.
    _toggleX = inputX.GetComponent<UIToggle>();
    _toggleY = inputY.GetComponent<UIToggle>();
    _toggleSetCourse = setCourseBtn.GetComponent<UIToggle>();
  }

  protected override void OnShow()
  {
    base.OnShow();

    _x = 0;
    _y = 0;

    _hovered = null;

    inputX.text = string.Empty;
    inputY.text = string.Empty;

    // Each showing starts with the X field active for keypad entry.
    _toggleX.value = true;
  }

  protected override void OnHide()
  {
    base.OnHide();
    _x = 0;
    _y = 0;
  }

  #endregion

  #region Input

  private void Update()
  {
    if (Input.GetKeyUp(KeyCode.Tab) || Input.GetKeyUp(KeyCode.KeypadEnter) || Input.GetKeyUp(KeyCode.Return))
    {
      // Checked in order X, then Y, then the button. Tab on the button wraps back to X, while
      // Enter or Return there runs DoSetCourse.
      if (_toggleX.value)
      {
        _toggleY.value = true;
      }
      else if (_toggleY.value)
      {
        _toggleSetCourse.value = true;
        _hovered = setCourseBtn.gameObject;
        UICamera.selectedObject = setCourseBtn.gameObject;
      }
      else if (Input.GetKeyUp(KeyCode.Tab))
      {
        _toggleX.value = true;
        _hovered = null;
      }
      else if (_hovered == setCourseBtn.gameObject)
      {
        DoSetCourse();
      }
    }
    else
    {
      // Hold the hover while the button toggle is on and still selected; any other selection
      // clears it.
      if (_toggleSetCourse.value && UICamera.selectedObject == _hovered)
      {
        UICamera.hoveredObject = _hovered;
      }
      else
      {
        _hovered = null;
      }

      if (true == Input.GetKeyDown(KeyCode.Backspace) || true == Input.GetKeyDown(KeyCode.Delete))
      {
        OnKeyClicked(KeyCode.Backspace);
      }
    }
  }

  private void OnKeyClicked(KeyCode keyCode)
  {
    // When neither field is active (the button has focus), keys are ignored.
    if (_toggleX.value)
    {
      _selectedInput = inputX;
    }
    else if (_toggleY.value)
    {
      _selectedInput = inputY;
    }
    else
    {
      return;
    }

    string text = string.Empty;
    int val = 0;

    switch (keyCode)
    {
      case KeyCode.Backspace:
      case KeyCode.Delete:
        // Values have at most two digits, so keeping the first character drops the last digit:
        // "75" becomes "7" and the coordinate becomes 7.
        if (1 < _selectedInput.text.Length)
        {
          _selectedInput.text = _selectedInput.text[0].ToString().Trim();

          if (false == int.TryParse(_selectedInput.text, out val))
            val = 0;
        }
        else
        {
          _selectedInput.text = string.Empty;
          val = 0;
        }

        if (_selectedInput == inputX)
          _x = val;
        else
          _y = val;

        return;

      case KeyCode.Keypad1:
        text = "1";
        break;
      case KeyCode.Keypad2:
        text = "2";
        break;
      case KeyCode.Keypad3:
        text = "3";
        break;
      case KeyCode.Keypad4:
        text = "4";
        break;
      case KeyCode.Keypad5:
        text = "5";
        break;
      case KeyCode.Keypad6:
        text = "6";
        break;
      case KeyCode.Keypad7:
        text = "7";
        break;
      case KeyCode.Keypad8:
        text = "8";
        break;
      case KeyCode.Keypad9:
        text = "9";
        break;
      case KeyCode.Keypad0:
        text = "0";
        break;
    }

    // The digit is appended to the existing text and kept if the result is 1..80. For example, "8"
    // then "5" gives 85, which is out of range, so the field restarts as "5". A lone "0" parses to
    // 0 and falls through to show "0" with value 0.
    if (int.TryParse(_selectedInput.text.Trim() + text, out val))
    {
      if (0 < val && val <= 80)
      {
        //we at least have a valid input text
        _selectedInput.text = val.ToString();
      }
      //did the old value plus this key make it illegal? 
      else if (int.TryParse(text, out val))
      {
        _selectedInput.text = val.ToString();
      }
      else
      {
        val = 0;
        _selectedInput.text = "0";
      }

      if (_selectedInput == inputX)
        _x = val;
      else
        _y = val;
    }
  }
  #endregion

}
