/*
 * Scroll-view card that shows one equipment item on the engineering screen. It renders the item's
 * name, subtitle, description, pros and cons as NGUI colour-markup text and stretches its widget
 * to fit the labels. It finds its EngineeringItemListingViewContext by searching its parents for
 * an EngineeringItemScrollView, both in Start and on spawn. SelectForEngineering passes this
 * card's item to that context, and ShowItemProgress opens an ItemDetailsPopup for the same item.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Spellbook.Unity.SBUI;
using MisaTix.Library;
using MisaTix.Library.Items;
using MisaTix.Unity.UI;

public class EngineeringItemCard : EquipmentItemCardBase
{
    public UILabel title;
    public UILabel subTitle;
    public UILabel description;
    public UILabel itemPros;
    public UILabel itemCons;
    public UILabel equipPoints;
    public UILabel durability;
    public UILabel creditValue;
    public SBUIButton itemEngineering;
    public SBUIButton itemDetails;

    /// <summary>
    /// Lower bound for the card height, in widget units. A freshly spawned card also resets to this
    /// height.
    /// </summary>
    public int minHeight;
    
    private EngineeringItemListingViewContext _viewContext;

    public void SelectForEngineering() {
        _viewContext.SelectItemToEngineer( this.item );
    }

    public void ShowItemProgress() {
        DialogManager.ShowDialog<ItemDetailsPopup>( new object[] { this.item } );
    }

    /// <summary>
    /// Start looks up the context once. OnSpawned repeats the lookup for pooled cards that still
    /// have none.
    /// </summary>
    private void Start() {
        var itemScrollView = NGUITools.FindInParents<EngineeringItemScrollView>( gameObject );
        if ( itemScrollView != null ) {
            _viewContext = itemScrollView.context;
        }
    }

    protected override void UpdateVisuals() {
        base.UpdateVisuals();

        StringBuilder titleSb = new StringBuilder( 500 );
        StringBuilder subTitleSb = new StringBuilder( 500 );
        StringBuilder descSb = new StringBuilder( 500 );
        StringBuilder prosSb = new StringBuilder( 500 );
        StringBuilder consSb = new StringBuilder( 500 );

        item.AppendName( titleSb );
        titleSb.GetNGUI();
        title.text = titleSb.ToString();

        // The rarity markup opens a colour that the appended [-] closes, so only the subtitle text
        // is tinted by rarity.
        subTitleSb.Append( item.Rarity.GetMarkup() );
        item.AppendSubTitle( subTitleSb );
        subTitleSb.Append( "[-] " );
        subTitleSb.GetNGUI();
        subTitle.text = subTitleSb.ToString();

        descSb.Append( "[d1f1ff]" );
        item.AppendDescription( descSb );
        descSb.Append( "[-]" );
        description.text = descSb.ToString();

        item.AppendProsAndCons( prosSb, consSb );
        // The colour tags are inserted at index 0 after AppendProsAndCons has filled the builders,
        // so each list is wrapped in its own colour.
        prosSb.Insert( 0, "[00ff00]" );
        consSb.Insert( 0, "[ff4400]" );
        prosSb.Append( "[-]" );
        consSb.Append( "[-]" );
        itemPros.text = prosSb.ToString();
        itemCons.text = consSb.ToString();

        // The labels sit below the card origin, so the negated local y is their distance down. The
        // deeper of the two, floored at minHeight, plus 12 becomes the height. For example, pros
        // at y=-80 and cons at y=-95 with minHeight 90 give max(90,95)+12=107.
        var consHeight = Mathf.RoundToInt( -itemCons.transform.localPosition.y );
        var prosHeight = Mathf.RoundToInt( -itemPros.transform.localPosition.y );
        prosHeight = Math.Max( prosHeight, consHeight );
        mWidget.height = Math.Max( minHeight, prosHeight ) + 12;

        equipPoints.text = string.Format( "{0}", item.EPCost );
        durability.text = string.Format( "{0}%", item.Durability );
    }

    protected override void OnSpawned() {
        base.OnSpawned();
        // Blanks every label and shrinks the card to minHeight, so a reused card shows nothing of
        // its previous item until UpdateVisuals runs.
        title.text = string.Empty;
        subTitle.text = string.Empty;
        description.text = string.Empty;
        itemPros.text = string.Empty;
        itemCons.text = string.Empty;
        equipPoints.text = string.Empty;
        durability.text = string.Empty;
        mWidget.height = minHeight;

        if ( _viewContext == null ) {
            var itemScrollView = NGUITools.FindInParents<EngineeringItemScrollView>( gameObject );
            if ( itemScrollView != null ) {
                _viewContext = itemScrollView.context;
            }
        }
    }

    protected override void OnDespawned() {
        base.OnDespawned();
    }
}
