/*
 * Card for one TechnologyType inside the garrison dialog. Assigning techType fills the title and
 * description labels and renames the GameObject after the enum value. A click asks the game state
 * to research that technology while the shared context's garrison does not have it yet. Update
 * tints the heading and cell backgrounds with the active colors once the garrison's Tech lookup
 * reports the type as researched.
 */
using UnityEngine;
using MisaTix.Unity;
using MisaTix.Library;
using MisaTix.Library.Entities;

public class GarrisonTechCard : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel descriptionLabel;
	public UISprite headingBackground;
	public UISprite cellBackground;
	
	// Colors
	public Color normalHeadingColor;
	public Color normalCellColor;
	public Color activeHeadingColor;
	public Color activeCellColor;
	
	TechnologyType _techType;
	public GarrisonDialogContext context;
	
	/// <summary>
	/// These label-backed properties read as empty and ignore writes when the label is unassigned.
	/// </summary>
	public string title {
		get{
			if(titleLabel)
				return titleLabel.text;
			return string.Empty;
		}
		set{
			if(titleLabel)
				titleLabel.text = value;
		}
	}

	public string description {
		get{
			if(descriptionLabel)
				return descriptionLabel.text;
			return string.Empty;
		}
		set{
			if(descriptionLabel)
				descriptionLabel.text = value;
		}
	}
	
	public TechnologyType techType {
		get{
			return _techType;
		}
		set{
			_techType = value;
			title = _techType.Name();
			description = _techType.Description();
			name = _techType.ToString();
		}
	}
	
	void OnClick()
	{
		ResearchTech();
	}
	
	void ResearchTech()
	{
		if(context != null && context.garrison != null && !context.garrison.Tech[techType] && !context.garrison.Tech[techType])
		{
			TibProxy.gameState.DoResearch(techType);
		}
	}

	void Update()
	{
		if(context != null && context.garrison != null)
		{
			bool result = context.garrison.Tech[techType];
			headingBackground.color = !result ? normalHeadingColor : activeHeadingColor;
			cellBackground.color = !result ? normalCellColor : activeCellColor;
		}
	}
}
