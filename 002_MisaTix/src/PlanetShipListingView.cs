/*
 * Builds one selectable card for each ship class under the card grid. When a card is toggled on,
 * its class and name are written into the dialog context and its profile is shown. Show opens on
 * the card for the player's current ship.
 */
using UnityEngine;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Entities;
using MisaTix.Unity;

/// <summary>
/// Planet dialog ship listing view.
/// </summary>
public class PlanetShipListingView
	: MonoBehaviour
{
	
	// Public Members

	#region Public Members

	public string				resourcePath		= "profile";
	public ShipFactoryShipCard	prefShipCard;
	public ShipProfileTexture	shipProfile;
	public UIScrollView			cardScrollView;
	public UIGrid				cardGrid;


	/// <summary>
	/// Gets or sets the dialog context.
	/// </summary>
	/// <value>The dialog context.</value>
	public PlanetDialogContext dialogContext { get; set; }

	#endregion


	// Private Members

	#region Private Members

	private ShipFactoryShipCard[] _cards;

	private void Awake()
	{
		CreateShipCards();
	}

	public void Show()
	{
		gameObject.SetActive(true);
		// The class's numeric value is used as the card index, because the cards are created in
		// class order from 0. A toggle that is already on would not fire onChange, so in that case
		// the selection is applied directly.
		int shipIndex = (int)TibProxy.gameState.MyShip.Class;
		if(_cards[shipIndex].toggle.value)
		{
			SetSelectedCard(_cards[shipIndex]);
		}
		else
		{
			_cards[shipIndex].toggle.value = true;
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	private void SetSelectedCard(ShipFactoryShipCard card)
	{
		dialogContext.selectedShipClass = card.shipClass;
		dialogContext.dialogSubtitleText = card.shipClass.Name();
		shipProfile.Show(dialogContext.selectedShipClass);
	}

	private void CreateShipCards()
	{
		// The cards cover class values 0 to 18. Each lambda captures its own loop-local card, so
		// each toggle selects its own class.
		_cards = new ShipFactoryShipCard[19];
		for(int shipClassId = 0; shipClassId < _cards.Length; shipClassId++)
		{
			ShipFactoryShipCard card = NGUITools.AddChild(cardGrid.gameObject, prefShipCard.gameObject).GetComponent<ShipFactoryShipCard>();
			card.shipClass = (ShipClass)shipClassId;
			EventDelegate.Add(card.toggle.onChange, () => { if(card.toggle.value) { SetSelectedCard(card); } });
			_cards[shipClassId] = card;
		}
	}

	#endregion

}
