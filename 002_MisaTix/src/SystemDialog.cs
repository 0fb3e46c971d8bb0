using MisaTix.Unity.UI;

/// <summary>
/// The system menu, toggled by KeyBindingManager's Escape and Home keys. Its settings button
/// opens the settings window.
/// </summary>
public class SystemDialog : DialogBase
{
    public void ShowSettingsWindow()
    {
        DialogManager.ShowDialog<SettingsWindow>(false);
    }

    protected override void OnRegisterEventHandlers()
    { }

    protected override void OnUnRegisterEventHandlers()
    { }
}
