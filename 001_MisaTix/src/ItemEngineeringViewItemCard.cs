/*
 * Renders one equipment item as a card with its icon, name, subtitle, description, equip points,
 * durability, credit value and a scrolling pros and cons list. Show activates the card and starts
 * a coroutine that spreads the redraw over several frames. The _isUpdating flag keeps a second
 * coroutine from drawing while one is in progress. The card redraws only when given a different
 * item than the one it last drew. Disabling the card forgets that item and blanks every field, so
 * the next Show redraws in full.
 */
using System;
using System.Collections;
using System.Text;
using AdvancedInspector;
using MisaTix.Library;
using MisaTix.Library.Items;
using MisaTix.Unity;
using UnityEngine;

[AdvancedInspector]
public class ItemEngineeringViewItemCard : MonoBehaviour
{
    [Inspect(1)] public string resourcePath = "items";
    [Inspect(0)] public UITexture icon;
    [Inspect(2)] [Expandable(false)] public UILabel title;
    [Inspect(3)] [Expandable(false)] public UILabel subTitle;
    [Expandable(false)] [Inspect(4)] public UILabel description;
    [Inspect(5)] [Expandable(false)] public UILabel equipPoints;
    [Expandable(false)] [Inspect(6)] public UILabel durability;
    [Expandable(false)] [Inspect(7)] public UILabel creditValue;
    [Inspect(8)] [Expandable(false)] public UITextList detailsTextList;

    private bool _isUpdating = false;
    private EquipmentItem _myItem;

    public void Show(EquipmentItem item)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // Cleared so the new coroutine passes its guard even if an earlier one is still marked as
        // running.
        _isUpdating = false;
        StartCoroutine(UpdateVisualsCoroutine(item));
    }

    public void Hide()
    {
        NGUITools.SetActiveSelf(gameObject, false);
    }

    private IEnumerator UpdateVisualsCoroutine(EquipmentItem item)
    {
        if (_isUpdating)
        {
            yield break;
        }

        _isUpdating = true;

        // A null item hides the card rather than drawing an empty one.
        if (item == null)
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }

            _isUpdating = false;
            yield break;
        }

        if (item != _myItem)
        {
            _myItem = item;

            // Yielding a plain value waits one frame in Unity; the card is activated again after
            // it, and fields are reset one frame later.
            yield return 1;

            gameObject.SetActive(true);

            yield return 1;

            ResetVisuals();
            yield return new WaitForEndOfFrame();

            LoadItemTexture(_myItem.Icon);

            StringBuilder name = new StringBuilder(100);
            StringBuilder subtitle = new StringBuilder(100);
            StringBuilder desc = new StringBuilder(500);

            _myItem.AppendName(name);
            name.GetNGUI();
            title.text = name.ToString();

            subtitle.Append(_myItem.Rarity.GetMarkup());
            _myItem.AppendSubTitle(subtitle);
            subtitle.GetNGUI();
            subTitle.text = subtitle.ToString();

            _myItem.AppendDescription(desc);
            desc.GetNGUI();
            description.text = desc.ToString();

            equipPoints.text = string.Format("{0}", _myItem.EPCost);
            durability.text = string.Format("{0}%", _myItem.Durability);
            creditValue.text = string.Format("{0:$###,###,###}", _myItem.ActualCreditValue);

            // Every line of Pros is prefixed with [g] and every line of Cons with [r]. The first
            // tag is written directly and each newline is replaced by a newline plus the tag, so
            // "A\nB" becomes "[g]A" and "[g]B" on separate lines.
            var pcString = new StringBuilder();
            pcString.AppendFormat("{0}", "[g]");
            pcString.AppendLine(item.Pros.Replace("\n", "\n[g]"));
            pcString.AppendFormat("{0}", "[r]");
            pcString.AppendLine(item.Cons.Replace("\n", "\n[r]"));
            pcString.GetNGUI();

            NGUITools.SetActiveSelf(detailsTextList.scrollBar.gameObject, true);
            detailsTextList.Add(pcString.ToString());

            // Waits a frame so the list has laid out the new text before the bar is measured. A
            // bar size below 1 means the content is taller than the view, so the scroll bar stays
            // visible; otherwise it is hidden.
            yield return 1;
            detailsTextList.scrollValue = 0.0f;

            if (((UIScrollBar)detailsTextList.scrollBar).barSize < 1.0f)
            {
                NGUITools.SetActiveSelf(detailsTextList.scrollBar.gameObject, true);
            }
            else
            {
                NGUITools.SetActiveSelf(detailsTextList.scrollBar.gameObject, false);
            }

            _isUpdating = false;
        }

        yield break;
    }

    private void LoadItemTexture(ItemIcon itemIcon)
    {
        // Joins resourcePath with the icon's string form, for example "items/" followed by the
        // icon name, and loads it from Resources. A missing texture is only logged, and the icon
        // stays blank because ResetVisuals has already cleared it.
        string path = string.Format("{0}/{1}", resourcePath, itemIcon);
        Texture2D tex = Resources.Load<Texture2D>(path);

        if (tex == null)
        {
            this.LogD("did not load " + path);
            return;
        }

        this.icon.mainTexture = tex;
    }

    private void ResetVisuals()
    {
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

        if (icon.mainTexture != null)
        {
            icon.mainTexture = null;
        }
    }

    private void OnDisable()
    {
        _isUpdating = false;
        this.LogD("ItemEngineeringViewItemCard.OnDisable() Called on - " + gameObject.name);
        // Forgetting the item makes the next Show redraw even when it passes the same item again.
        _myItem = null;
        ResetVisuals();
    }
}
