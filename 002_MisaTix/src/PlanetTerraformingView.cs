/*
 * Shows a planet's research progress, what one research unit is worth, and the first ship class
 * the planet's class cannot yet build, along with that ship's profile. UpdateVisuals runs on Show
 * and again every frame. Hide clears the labels and unloads the profile.
 */
using System;
using UnityEngine;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Entities;

using Spellbook.Unity.SBUI;

/// <summary>
/// Planet dialog terraforming page view.
/// </summary>
public class PlanetTerraformingView : MonoBehaviour
{
	
	// Public Members

	#region Public Members
	
	public UILabel	researchProgressLabel;
	public UILabel	nextUnlockLabel;
	public UILabel  researchUnitValue;
	public ShipProfileTexture shipProfile;
	public string viewTitle;
	
	/// <summary>
	/// Gets or sets the dialog context.
	/// </summary>
	/// <value>The dialog context.</value>
	public PlanetDialogContext dialogContext { get; set; }
	#endregion
	
	
	// Private Members
	
	#region Private Members
	
	private void UpdateVisuals()
	{
		if (dialogContext == null || dialogContext.planet == null) return;
		
		// Shows at least one and up to six decimals; for example, 0.25 shows as "0.25" and 1 as
		// "1.0".
		researchProgressLabel.text = string.Format("{0:0.0#####}", dialogContext.planet.Progress);
		researchUnitValue.text = string.Format("1 Research Unit (RU) = {0}", dialogContext.planet.Class.ResearchUnitProgressValue());

		// Int32.MinValue marks that no class from 0 to 17 was found unbuildable. For example, if
		// classes 0 to 4 are buildable and 5 is not, the label shows class 5.
		int nextUnlockId = Int32.MinValue;
		for(int ShipClassId = 0; ShipClassId < 18; ShipClassId++) if (!dialogContext.planet.Class.CanBuildShip((ShipClass)ShipClassId)) { nextUnlockId = ShipClassId; break; }

		if (nextUnlockId == Int32.MinValue) {
			nextUnlockLabel.text = "-= All Unlocked =-";
			shipProfile.Hide();
			return;
		}
		ShipClass sc = (ShipClass) nextUnlockId;
		nextUnlockLabel.text = sc.ToString ();
		shipProfile.Show (sc);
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
	
	#endregion
	
}
