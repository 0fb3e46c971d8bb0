/*
 * Panel of the garrison dialog that shows research status. Awake creates one GarrisonTechCard
 * child per TechnologyType value and gives each the context held at that moment; later assignments
 * to dialogContext do not reach cards already created. Once the ship and the context's garrison
 * both exist, each Update writes the title, points, progress and research unit value from the
 * garrison, and the ship's resource amounts, into labels. OnEnable blanks them, as does assigning
 * a context with no garrison.
 */
using System;
using MisaTix.Library;
using MisaTix.Library.Entities;
using MisaTix.Unity;
using UnityEngine;

public class GarrisonTechView : MonoBehaviour
{
	public GarrisonTechCard prefTechCard;
	public UILabel titleLabel;
	public UILabel researchPointsLabel;
	public UILabel researchProgressLabel;
	public UILabel researchUnitValue;
	public UILabel shipMetals;
	public UILabel shipOrganics;
	public UILabel shipGas;
	public UILabel shipRadioactives;
	public UILabel shipDarkMatter;
	public UIScrollView techScrollView;
	public GameObject techListingRoot;
	public UIGrid researchButtonRoot;

	GarrisonDialogContext _dialogContext;

	public GarrisonDialogContext dialogContext {
		get{
			return _dialogContext;
		}
		set{
			_dialogContext = value;
			if(_dialogContext.garrison == null) 
			{
				ResetVisualState();
			}
		}
	}

	void InitializeCards()
	{
		// Enum.GetValues returns values in ascending numeric order, so cards are added in that
		// order, one per value.
		Array allTechnology = Enum.GetValues(typeof(TechnologyType));
		for(int i =0; i < allTechnology.Length; i++)
		{
			var obj = NGUITools.AddChild(techListingRoot.gameObject, prefTechCard.gameObject);
			var comp = obj.GetComponent<GarrisonTechCard>();
			comp.techType = (TechnologyType)allTechnology.GetValue(i);
			comp.context = dialogContext;
		}
	}

	void ResetVisualState()
	{
		titleLabel.text = string.Empty;
		researchPointsLabel.text = string.Empty;
		researchProgressLabel.text = string.Empty;
		researchUnitValue.text = string.Empty;
		shipMetals.text = string.Empty;
		shipOrganics.text = string.Empty;
		shipGas.text = string.Empty;
		shipRadioactives.text = string.Empty;
		shipDarkMatter.text = string.Empty;
		techScrollView.ResetPosition();
	}
	
	void Awake()
	{
		// Without a context from outside, a fresh one with no garrison is created, which also
		// blanks the labels through the setter.
		if(dialogContext == null)
		{
			dialogContext = new GarrisonDialogContext();
		}
		InitializeCards();
	}

	void OnEnable()
	{
		ResetVisualState();
		techScrollView.ResetPosition();
	}

	void Update()
	{
		if(TibProxy.gameState == null || TibProxy.gameState.MyShip == null)
			return;

		if(_dialogContext == null || _dialogContext.garrison == null)
			return;

		titleLabel.text = this._dialogContext.FormattedTitleText;
		// E.g. PointsUsed 2 at Level 4 reads "2 / 4 Points Used".
		researchPointsLabel.text = string.Format("{0} / {1} Points Used", _dialogContext.garrison.Tech.PointsUsed, _dialogContext.garrison.Level);
		// Shows at least one and at most five decimals: 1 shows "1.0", 0.1234567 shows "0.12346".
		researchProgressLabel.text = string.Format("{0:0.0####}", _dialogContext.garrison.Progress);
		researchUnitValue.text = string.Format("1 Research Unit (RU) = {0}", ((PlanetClass)_dialogContext.garrison.Level).ResearchUnitProgressValue());
		shipMetals.text = string.Format("{0}", TibProxy.gameState.MyShip.Metals);
		shipOrganics.text = string.Format("{0}", TibProxy.gameState.MyShip.Organics);
		shipGas.text = string.Format("{0}", TibProxy.gameState.MyShip.Gas);
		shipRadioactives.text = string.Format("{0}", TibProxy.gameState.MyShip.Radioactives);
		shipDarkMatter.text = string.Format("{0}", TibProxy.gameState.MyShip.DarkMatter);
	}
}
