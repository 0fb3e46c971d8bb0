/*
 * Fills an item details panel from an ItemDetailsContext: icon, name, rarity-marked subtitle,
 * description, equip points, durability, credit value and a pros and cons list. Update redraws
 * whenever the context's lastUpdateFrame is not older than the last redraw, and enabling or
 * disabling the card blanks every field.
 */
using System.Text;
using MisaTix.Library;
using MisaTix.Library.Items;
using MisaTix.Unity;
using UnityEngine;

/// <summary>
/// Provides details about a particular item.
/// </summary>
public class ItemDetailsCard : MonoBehaviour
{
    public string resourcePath = "items";
    public UITexture icon;
    public UILabel title;
    public UILabel subTitle;
    public UILabel description;
    public UILabel equipPoints;
    public UILabel durability;
    public UILabel creditValue;
    public UITextList detailsTextList;
    public ItemDetailsContext dialogContext { get; set; }

    private void UpdateVisuals()
    {
        // Without a context or an engineered item the fields keep what they showed, which is blank
        // after OnEnable.
        if (dialogContext != null && dialogContext.engineeredItem != null)
        {
            var item = dialogContext.engineeredItem;
            LoadItemTexture(item.Icon);
            var sbTitle = new StringBuilder(100);
            var sbSubTitle = new StringBuilder(100);
            var sbDescription = new StringBuilder(500);
            item.AppendName(sbTitle);
            Markup.GetNGUI(sbTitle);
            title.text = sbTitle.ToString();
            sbSubTitle.Append(item.Rarity.GetMarkup());
            item.AppendSubTitle(sbSubTitle);
            Markup.GetNGUI(sbSubTitle);
            subTitle.text = sbSubTitle.ToString();
            item.AppendDescription(sbDescription);
            Markup.GetNGUI(sbDescription);
            description.text = sbDescription.ToString();
            equipPoints.text = string.Format("{0}", item.EPCost);
            durability.text = string.Format("{0}%", item.Durability);
            // Example: 1234567 becomes $1,234,567 with en-US separators.
            creditValue.text = string.Format("{0:$###,###,###}", item.ActualCreditValue);
            var prosBuilder = new StringBuilder();
            prosBuilder.AppendFormat("{0}", "[g]");
            var c = "\n[g]";
            // Every line of Pros gets a [g] prefix and every Cons line an [r] prefix, so two Pros
            // lines Fast and Light become [g]Fast and [g]Light, before the whole text goes through
            // Markup.GetNGUI.
            prosBuilder.AppendLine(item.Pros.Replace("\n", c));
            prosBuilder.AppendFormat("{0}", "[r]");
            c = "\n[r]";
            prosBuilder.AppendLine(item.Cons.Replace("\n", c));
            Markup.GetNGUI(prosBuilder);
            // ReSharper disable once PossibleNullReferenceException
            if (detailsTextList.scrollBar.barSize < 1.0f)
            {
                // The bar is shown only when the content it measured didn't fit (barSize below 1);
                // this check runs before the list is cleared and refilled below.
                NGUITools.SetActiveSelf(detailsTextList.scrollBar.gameObject, true);
            }
            else
            {
                NGUITools.SetActiveSelf(detailsTextList.scrollBar.gameObject, false);
            }
            // ReSharper restore PossibleNullReferenceException
            detailsTextList.Clear(); // Clear text.
            detailsTextList.Add(prosBuilder.ToString());
            // Scrolls the new text back to its start.
            detailsTextList.scrollValue = 0;
        }
    }

    private void ResetVisuals()
    {
        // Unity's object test, false when the list is unassigned or destroyed.
        if (detailsTextList)
        {
            detailsTextList.Clear();
        }
        title.text = string.Empty;
        subTitle.text = string.Empty;
        description.text = string.Empty;
        equipPoints.text = string.Empty;
        durability.text = string.Empty;
        creditValue.text = string.Empty;

        icon.mainTexture = null;
    }

    private void LoadItemTexture(ItemIcon itemIcon)
    {
        // Example: resourcePath items and an icon whose string form is Sword load items/Sword from
        // Resources; a miss is logged and the icon keeps its previous texture.
        string path = string.Format("{0}/{1}", resourcePath, itemIcon);
        var texture = Resources.Load<Texture2D>(path);
        if (texture == null)
        {
            this.LogD("did not load " + path);
            return;
        }
        icon.mainTexture = texture;
    }

    protected void OnEnable()
    {
        ResetVisuals();
        // Zero makes the first Update redraw, since the context frame is never below zero; after a
        // redraw at frame 125, a context still at frame 120 is not drawn again.
        _lastUpdateFrame = 0;
    }

    private int _lastUpdateFrame;

    // Update is called once per frame
    protected void Update()
    {
        // Redraws when the context changed in or after the frame of the last redraw, then records
        // the current frame.
        if (dialogContext != null && _lastUpdateFrame <= dialogContext.lastUpdateFrame)
        {
            UpdateVisuals();
            _lastUpdateFrame = Time.frameCount;
        }
    }

    protected void OnDisable()
    {
        ResetVisuals();
    }
}
