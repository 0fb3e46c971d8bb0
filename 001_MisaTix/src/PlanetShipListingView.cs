/*
 * Builds the list of ship-class cards and turns a card's toggle into the dialog's current
 * selection. Awake creates 19 cards from prefShipCard under cardGrid, gives each one a fixed
 * ShipClass and a toggle handler, and stores them in _cards in creation order. When a toggle turns
 * on, SetSelectedCard writes that class and its name into dialogContext and shows the class's
 * profile. Code that reads dialogContext.selectedShipClass, such as the factory view's per-frame
 * refresh, picks up the change. Show preselects the card whose index equals the integer value of
 * the player's current ship class.
 */
using UnityEngine;
using MisaTix.Library.Entities;
using MisaTix.Unity;

public class PlanetShipListingView : MonoBehaviour
{
    /// <summary>
    /// Written by SetSelectedCard. It must be assigned before Show runs or any card toggle turns
    /// on, because neither path checks it for null.
    /// </summary>
    public PlanetDialogContext dialogContext { get; set; }

    /// <summary>
    /// Template cloned once per ship class by CreateShipCards. The clones receive the class and
    /// handlers; this prefab itself is never changed.
    /// </summary>
    public ShipFactoryShipCard prefShipCard;
    /// <summary>
    /// Displays the image for the selected class. SetSelectedCard calls it on every selection.
    /// </summary>
    public ShipProfileTexture shipProfile;
    public UIScrollView cardScrollView;
    public UIGrid cardGrid;
    public string resourcePath = "profile";

    /// <summary>
    /// Filled in Awake with 19 cards, where index i holds the i-th card created. Show indexes it by
    /// the integer value of a ShipClass.
    /// </summary>
    private ShipFactoryShipCard[] _cards;

    /// <summary>
    /// Monobehaviour Initializer
    /// </summary>
    void Awake()
    {
        // Awake runs once per component, so the cards are built a single time. Show and Hide only
        // switch the object on and off and never rebuild the list.
        CreateShipCards();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        // Example: a current class whose integer value is 3 selects _cards[3], the Destroyer card.
        // A value below 0 or above 18 throws IndexOutOfRangeException here.
        var shipClass = (int) TibProxy.gameState.MyShip.Class;
        // NGUI's UIToggle raises onChange only when its value changes, so a card that is already
        // on gets no event. Calling SetSelectedCard directly makes reopening the list still write
        // the selection back into the context.
        if (_cards[shipClass].toggle.value)
        {
            SetSelectedCard(_cards[shipClass]);
        }
        else
        {
            // Turning the toggle on raises onChange, and the card's handler then calls
            // SetSelectedCard.
            _cards[shipClass].toggle.value = true;
        }
    }

    /// <summary>
    /// Leaves the selection and the toggle states as they are, so the next Show can find the
    /// current ship's card still on.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }


    /// <summary>
    /// The only place the selection is written: first the class, then the subtitle, then the
    /// profile image. shipProfile.Show reads the class back from the context, so the class has to
    /// be set first.
    /// </summary>
    private void SetSelectedCard(ShipFactoryShipCard card)
    {
        dialogContext.selectedShipClass = card.shipClass;
        // The subtitle comes from the class's Name(), not from the enum identifier.
        dialogContext.dialogSubtitleText = card.shipClass.Name();
        shipProfile.Show(dialogContext.selectedShipClass);
    }

    private void CreateShipCards()
    {
        // AddChild clones the prefab under cardGrid's object, and GetComponent takes the card
        // script from the clone. The class is assigned before the handler is attached.
        var card0 = NGUITools.AddChild(cardGrid.gameObject, prefShipCard.gameObject).GetComponent<ShipFactoryShipCard>();
        card0.shipClass = ShipClass.Shuttle;
        // The delegate captures its own local card0, so it always selects this card. It acts only
        // when the toggle becomes on, so a card being switched off changes nothing and can't
        // overwrite a newer selection.
        EventDelegate.Add(card0.toggle.onChange, delegate
                                                     {
                                                         if (card0.toggle.value)
                                                         {
                                                             SetSelectedCard(card0);
                                                         }
                                                     });

        // The same steps repeat for every class: clone, assign the class, then attach an on-only
        // handler that captures that card's own variable.
        var card1 = NGUITools.AddChild(cardGrid.gameObject, prefShipCard.gameObject).GetComponent<ShipFactoryShipCard>();
        card1.shipClass = ShipClass.Corvette;
        EventDelegate.Add(card1.toggle.onChange, delegate
                                                     {
                                                         if (card1.toggle.value)
                                                         {
                                                             SetSelectedCard(card1);
                                                         }
                                                     });

        var card2 = NGUITools.AddChild(cardGrid.gameObject, prefShipCard.gameObject).GetComponent<ShipFactoryShipCard>();
        card2.shipClass = ShipClass.Frigate;
        EventDelegate.Add(card2.toggle.onChange, delegate
                                                     {
                                                         if (card2.toggle.value)
                                                         {
                                                             SetSelectedCard(card2);
                                                         }
                                                     });

        var card3 = NGUITools.AddChild(cardGrid.gameObject, prefShipCard.gameObject).GetComponent<ShipFactoryShipCard>();
        card3.shipClass = ShipClass.Destroyer;
        EventDelegate.Add(card3.toggle.onChange, delegate
                                                     {
                                                         if (card3.toggle.value)
                                                         {
                                                             SetSelectedCard(card3);
                                                         }
                                                     });

        var card4 = NGUITools.AddChild(cardGrid.gameObject, prefShipCard.gameObject).GetComponent<ShipFactoryShipCard>();
        card4.shipClass = ShipClass.Cruiser;
        EventDelegate.Add(card4.toggle.onChange, delegate
                                                     {
                                                         if (card4.toggle.value)
                                                         {
                                                             SetSelectedCard(card4);
                                                         }
                                                     });

        // Each card keeps its own local variable; sharing one variable across these delegates
        // would make every handler select whichever card was assigned last.
        var card5 = NGUITools.AddChild(cardGrid.gameObject, prefShipCard.gameObject).GetComponent<ShipFactoryShipCard>();
        card5.shipClass = ShipClass.Battleship;
        EventDelegate.Add(card5.toggle.onChange, delegate
                                                     {
                                                         if (card5.toggle.value)
                                                         {
                                                             SetSelectedCard(card5);
                                                         }
                                                     });

        var card6 = NGUITools.AddChild(cardGrid.gameObject, prefShipCard.gameObject).GetComponent<ShipFactoryShipCard>();
        card6.shipClass = ShipClass.Dreadnought;
        EventDelegate.Add(card6.toggle.onChange, delegate
                                                     {
                                                         if (card6.toggle.value)
                                                         {
                                                             SetSelectedCard(card6);
                                                         }
                                                     });

        var card7 = NGUITools.AddChild(cardGrid.gameObject, prefShipCard.gameObject).GetComponent<ShipFactoryShipCard>();
        card7.shipClass = ShipClass.Titan;
        EventDelegate.Add(card7.toggle.onChange, delegate
                                                     {
                                                         if (card7.toggle.value)
                                                         {
                                                             SetSelectedCard(card7);
                                                         }
                                                     });

        var card8 = NGUITools.AddChild(cardGrid.gameObject, prefShipCard.gameObject).GetComponent<ShipFactoryShipCard>();
        card8.shipClass = ShipClass.Flagship;
        EventDelegate.Add(card8.toggle.onChange, delegate
                                                     {
                                                         if (card8.toggle.value)
                                                         {
                                                             SetSelectedCard(card8);
                                                         }
                                                     });

        var card9 = NGUITools.AddChild(cardGrid.gameObject, prefShipCard.gameObject).GetComponent<ShipFactoryShipCard>();
        card9.shipClass = ShipClass.Carrier;
        EventDelegate.Add(card9.toggle.onChange, delegate
                                                     {
                                                         if (card9.toggle.value)
                                                         {
                                                             SetSelectedCard(card9);
                                                         }
                                                     });

        // From card10 on, the locals have two-digit numbers; each still lands in the _cards slot
        // with the same number below.
        var card10 = NGUITools.AddChild(cardGrid.gameObject, prefShipCard.gameObject).GetComponent<ShipFactoryShipCard>();
        card10.shipClass = ShipClass.Flayer;
        EventDelegate.Add(card10.toggle.onChange, delegate
                                                      {
                                                          if (card10.toggle.value)
                                                          {
                                                              SetSelectedCard(card10);
                                                          }
                                                      });

        var card11 = NGUITools.AddChild(cardGrid.gameObject, prefShipCard.gameObject).GetComponent<ShipFactoryShipCard>();
        card11.shipClass = ShipClass.Executioner;
        EventDelegate.Add(card11.toggle.onChange, delegate
                                                      {
                                                          if (card11.toggle.value)
                                                          {
                                                              SetSelectedCard(card11);
                                                          }
                                                      });

        var card12 = NGUITools.AddChild(cardGrid.gameObject, prefShipCard.gameObject).GetComponent<ShipFactoryShipCard>();
        card12.shipClass = ShipClass.Devastator;
        EventDelegate.Add(card12.toggle.onChange, delegate
                                                      {
                                                          if (card12.toggle.value)
                                                          {
                                                              SetSelectedCard(card12);
                                                          }
                                                      });

        var card13 = NGUITools.AddChild(cardGrid.gameObject, prefShipCard.gameObject).GetComponent<ShipFactoryShipCard>();
        card13.shipClass = ShipClass.Despoiler;
        EventDelegate.Add(card13.toggle.onChange, delegate
                                                      {
                                                          if (card13.toggle.value)
                                                          {
                                                              SetSelectedCard(card13);
                                                          }
                                                      });

        var card14 = NGUITools.AddChild(cardGrid.gameObject, prefShipCard.gameObject).GetComponent<ShipFactoryShipCard>();
        card14.shipClass = ShipClass.Annihilator;
        EventDelegate.Add(card14.toggle.onChange, delegate
                                                      {
                                                          if (card14.toggle.value)
                                                          {
                                                              SetSelectedCard(card14);
                                                          }
                                                      });

        // The cards from card15 to card18 are created and stored in exactly the same way as the
        // earlier ones.
        var card15 = NGUITools.AddChild(cardGrid.gameObject, prefShipCard.gameObject).GetComponent<ShipFactoryShipCard>();
        card15.shipClass = ShipClass.WyrdInvader;
        EventDelegate.Add(card15.toggle.onChange, delegate
                                                      {
                                                          if (card15.toggle.value)
                                                          {
                                                              SetSelectedCard(card15);
                                                          }
                                                      });

        var card16 = NGUITools.AddChild(cardGrid.gameObject, prefShipCard.gameObject).GetComponent<ShipFactoryShipCard>();
        card16.shipClass = ShipClass.WyrdAssassin;
        EventDelegate.Add(card16.toggle.onChange, delegate
                                                      {
                                                          if (card16.toggle.value)
                                                          {
                                                              SetSelectedCard(card16);
                                                          }
                                                      });

        var card17 = NGUITools.AddChild(cardGrid.gameObject, prefShipCard.gameObject).GetComponent<ShipFactoryShipCard>();
        card17.shipClass = ShipClass.WyrdReaper;
        EventDelegate.Add(card17.toggle.onChange, delegate
        {
            if (card17.toggle.value)
            {
                SetSelectedCard(card17);
            }
        });

        // Last card created. Its class sits at index 18, the highest index Show can use without an
        // exception.
        var card18 = NGUITools.AddChild(cardGrid.gameObject, prefShipCard.gameObject).GetComponent<ShipFactoryShipCard>();
        card18.shipClass = ShipClass.WyrdTerminus;
        EventDelegate.Add(card18.toggle.onChange, delegate
        {
            if (card18.toggle.value)
            {
                SetSelectedCard(card18);
            }
        });

        // The length 19 matches the number of cards created above. Adding a class means creating
        // its card, raising this size and filling the new slot; otherwise Show's lookup for that
        // class fails.
        _cards = new ShipFactoryShipCard[19];
        // Slots are filled in creation order. Show treats a class's integer value as its slot, so
        // reordering either the cards or these assignments changes which card Show selects.
        _cards[0] = card0;
        _cards[1] = card1;
        _cards[2] = card2;
        _cards[3] = card3;
        _cards[4] = card4;
        _cards[5] = card5;
        _cards[6] = card6;
        _cards[7] = card7;
        _cards[8] = card8;
        _cards[9] = card9;
        _cards[10] = card10;
        _cards[11] = card11;
        _cards[12] = card12;
        _cards[13] = card13;
        _cards[14] = card14;
        _cards[15] = card15;
        _cards[16] = card16;
        _cards[17] = card17;
        _cards[18] = card18;
    }
}
