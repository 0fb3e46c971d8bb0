/*
 * Shows a planet's research progress, the value of one research unit, and the first ship class its
 * planet class can't yet build, refreshing on every frame while active. Show sets the dialog
 * subtitle and fills the labels at once; Hide clears them and unloads the profile texture.
 */
using UnityEngine;
using MisaTix.Library.Entities;

public class PlanetTerraformingView : MonoBehaviour
{
    public PlanetDialogContext dialogContext { get; set; }

    public UILabel researchProgressLabel;
    public UILabel nextUnlockLabel;
    public UILabel researchUnitValue;
    public ShipProfileTexture shipProfile;
    public string viewTitle;

    private void UpdateVisuals()
    {
        if (dialogContext == null || dialogContext.planet == null) return;

        // Example: a progress of 0.25 shows "0.25" and a progress of 1 shows "1.0", with at most
        // six decimals.
        researchProgressLabel.text = string.Format("{0:0.0#####}", dialogContext.planet.Progress);
        researchUnitValue.text = string.Format("1 Research Unit (RU) = {0}",
                                               dialogContext.planet.Class.ResearchUnitProgressValue());

        int nextUnlockId = int.MinValue;

        // Checks class values 0 through 17 in order and stops at the first one the planet class
        // can't build. If every one is buildable, int.MinValue stays as the marker.
        for (int i = 0; i < 18; i++)
        {
            if (!dialogContext.planet.Class.CanBuildShip((ShipClass) i))
            {
                nextUnlockId = i;
                break;
            }
        }

        // No unbuyable ships left
        if (nextUnlockId == int.MinValue)
        {
            nextUnlockLabel.text = "-= All Unlocked =-";
            shipProfile.Hide();
            return;
        }

        var shipClass = (ShipClass) nextUnlockId;

        nextUnlockLabel.text = shipClass.ToString();
        shipProfile.Show(shipClass);
    }

    private void ResetVisuals()
    {
        researchProgressLabel.text = string.Empty;
        nextUnlockLabel.text = string.Empty;
        researchUnitValue.text = string.Empty;
        shipProfile.Unload();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        dialogContext.dialogSubtitleText = viewTitle;
        UpdateVisuals();
    }

    public void Hide()
    {
        ResetVisuals();
        gameObject.SetActive(false);
    }

    private void Update()
    {
        UpdateVisuals();
    }
}
