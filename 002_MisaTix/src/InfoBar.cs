/*
 * Refreshes a HUD strip every frame from the game state: bank credits and black dollars, the
 * ship's cargo counts and its hull, whose label colour moves from white through yellow and orange
 * to red as the hull falls. Update skips drawing while no game state or ship exists.
 */
using MisaTix.Unity;
using UnityEngine;

/// <summary>
/// Provides information pertaining to the player's credit and ship information to a HUD for actionbar
/// </summary>
public class InfoBar : MonoBehaviour
{
    public UILabel creditsLabel;
    public UILabel blackDollarsLabel;
    public UILabel metalsLabel;
    public UILabel organicsLabel;
    public UILabel gasLabel;
    public UILabel raidoactivesLabel;
    public UILabel darkMatterLabel;
    public UILabel hullLabel;

	private void UpdateVisuals ()
	{
		// n0 adds group separators and no decimals, so 1234567 shows as 1,234,567 in an en-US
		// culture.
		creditsLabel.text = string.Format("{0:n0}", TibProxy.gameState.Bank.Credits);
		blackDollarsLabel.text = string.Format("{0:n0}", TibProxy.gameState.Bank.BlackDollars);
		metalsLabel.text = string.Format("{0}", TibProxy.gameState.MyShip.Metals);
		organicsLabel.text = string.Format("{0}", TibProxy.gameState.MyShip.Organics);
		gasLabel.text = string.Format("{0}", TibProxy.gameState.MyShip.Gas);
		raidoactivesLabel.text = string.Format("{0}", TibProxy.gameState.MyShip.Radioactives);
		darkMatterLabel.text = string.Format("{0}", TibProxy.gameState.MyShip.DarkMatter);
		float hullFloat = TibProxy.gameState.MyShip.Hull;
		float maxHullFloat = TibProxy.gameState.MyShip.MaxHull;
		// Example: Hull 450 of MaxHull 1000 gives 45, below 50 but at least 20, so the label turns
		// orange; 90 and above stays white.
		float hullPercent = 100.0f * (hullFloat/maxHullFloat);
		if (hullPercent >= 90.0f)
		{
			hullLabel.color = Color.white;
		}
		else
		if (hullPercent >= 50.0f)
		{
			hullLabel.color = _hullYellow;
		}
		else
		if (hullPercent >= 20.0f)
		{
			hullLabel.color = _hullOrange;
		}
		else
		{
			hullLabel.color = _hullRed;
		}
		hullLabel.text = string.Format("{0:n0}", hullFloat);
	}
    private readonly Color _hullYellow = new Color(1.0f, 1.0f, 0.0f);
    private readonly Color _hullOrange = new Color(1.0f, 0.68f, 0.0f);
    private readonly Color _hullRed = new Color(1.0f, 0.0f, 0.0f);
	private void Start ()
	{
	
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if (TibProxy.gameState != null && TibProxy.gameState.MyShip != null)
		{
		    UpdateVisuals();
		}
	}
}
