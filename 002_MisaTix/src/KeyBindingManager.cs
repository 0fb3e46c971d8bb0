using UnityEngine;
using MisaTix.Unity;
using MisaTix.Unity.UI;

/// <summary>
/// Keyboard shortcuts for the system menu. They act only while logged in.
/// </summary>
public class KeyBindingManager : PreInstantiatedSingleton<KeyBindingManager>
{
    void OnEnable()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // A disabled behaviour gets no Update, so shortcuts never run on the iOS player.
            this.enabled = false;
        }
    }

    void Update()
    {
        // No shortcut acts until the proxy exists and the player is logged in.
        if (TibProxy.Instance == null || TibProxy.gameState == null || !TibProxy.gameState.IsLoggedIn)
        {
            return;
        }

        // Home is read before the Escape branch, so both keys are seen in the same frame.
        bool homePress = Input.GetKeyDown(KeyCode.Home);

        // if escape pressed
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Escape pressed");

            // if escape was pressed while a UI element was focused, remove focus
            // this is required because the focused element consumes all input events
            if (UIInput.selection != null)
            {
                // Escape only drops input focus here. A further press is needed to reach the
                // dialog handling below.
                UIInput.selection.isSelected = false;
            }
            else if (TibProxy.gameState != null && TibProxy.gameState.IsLoggedIn)
            {
                // if there is no active dialog, open systemdialog
                if (DialogManager.Instance.ad == null)
                {
                    // Map zoom is ended before the system dialog opens.
                    KeyboardMapController.Instance.MapZoomEnd();
                    DialogManager.ShowDialog<SystemDialog>(true);
                }
                else
                {
                    if (UICamera.selectedObject != null)
                    {
                        UICamera.selectedObject = null;
                    }
                    // Escape with any dialog active closes all of them, including the system
                    // dialog.
                    DialogManager.CloseAllDialogs();
                }
            }
        }

        // Home is ignored while a text input has focus.
        if (homePress && UIInput.selection == null)
        {
            // Home toggles the system menu. It opens when no dialog or another dialog is active,
            // and closes all dialogs when the system dialog is the active one.
            var activeDialog = DialogManager.Instance.ad;

            // if the active dialog is not the SystemDialog, open the SystemDialog
            if (activeDialog == null || activeDialog != DialogManager.GetDialog<SystemDialog>())
            {
                if (TibProxy.gameState != null && TibProxy.gameState.IsLoggedIn)
                {
                    DialogManager.ShowDialog<SystemDialog>(true);
                    return;
                }
            }

            // if the active dialog is the SystemDialog, clear the selected object and close all dialogs
            if (activeDialog == DialogManager.GetDialog<SystemDialog>())
            {
                if (UICamera.selectedObject != null)
                {
                    UICamera.selectedObject = null;
                }
                DialogManager.CloseAllDialogs();
            }
        }
    }
}
