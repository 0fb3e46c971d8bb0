/*
 * Measures NGUI label text and turns item text into layout extents for pooled item cells.
 * CalculateTextSize drives NGUIText's shared static state directly from a label's settings,
 * lifting size limits for the resize modes and shrinking the font scale for ShrinkContent until
 * the text fits. CalculateTextSize2 measures by giving the label the text, processing it and
 * reading printedSize. The two CalculateExtents overloads build an item's texts into
 * StringBuilders that are handed back to the caller, measure each label with CalculateTextSize2,
 * and return half the cell width and half the summed height.
 */
using System.Text;
using MisaTix.Library.Items;
using MisaTix.Library.Client;
using UnityEngine;

public static class PooledScrollViewExtensions
{
    /// <summary>
    /// Writes NGUIText's static fields, so it must not interleave with other NGUIText work; returns
    /// zero when the computed region width is below 1.
    /// </summary>
    public static Vector2 CalculateTextSize(this UILabel label, string text)
    {
        var clipRegion = label.drawRegion;
        // A full draw region (0,0,1,1) gives scale 1 and the region equals the widget rect;
        // smaller regions scale the rect down.
        var scaleX = clipRegion.z - clipRegion.x;
        var scaleY = clipRegion.w - clipRegion.y;

        NGUIText.rectWidth = label.width;
        NGUIText.rectHeight = label.height;

        NGUIText.regionWidth = (scaleX == 1f) ? NGUIText.rectWidth : Mathf.RoundToInt(NGUIText.rectWidth * scaleX);
        NGUIText.regionHeight = (scaleY == 1f) ? NGUIText.rectHeight : Mathf.RoundToInt(NGUIText.rectHeight * scaleY);

        var fontSize = Mathf.Abs(label.defaultFontSize);
        float fontScale = 1f;

        if (NGUIText.regionWidth < 1 || NGUIText.regionHeight < 0)
        {
            Debug.Log("CalculateTextSize() - regionWidth < 1 || regionHeight < 0");
            return Vector2.zero;
        }

        label.UpdateNGUIText();

        // The huge limits mean wrapping is never cut short in the directions the label is allowed
        // to grow.
        if (label.overflowMethod == UILabel.Overflow.ResizeFreely)
        {
            NGUIText.rectWidth = 1000000;
            NGUIText.regionWidth = 1000000;
        }
        if (label.overflowMethod == UILabel.Overflow.ResizeFreely || label.overflowMethod == UILabel.Overflow.ResizeHeight)
        {
            NGUIText.rectHeight = 1000000;
            NGUIText.regionHeight = 1000000;
        }

        bool keepCrisp = (label.keepCrispWhenShrunk != UILabel.Crispness.Never);
        keepCrisp = false;
        var ret = Vector2.zero;
        int width = 0, height = 0;
        var size = fontSize;
        while (size > 0)
        {
            if (keepCrisp)
            {
                fontSize = NGUIText.fontSize = size;
            }
            else
            {
                // fontScale is the trial size over the starting size, for example 16 over 20 gives
                // 0.8, then multiplied by the label's fontSize/defaultFontSize ratio.
                fontScale = size/(float) fontSize;
                NGUIText.fontScale = ((float) label.fontSize/label.defaultFontSize)*fontScale;
            }
            NGUIText.Update(false);


            string wrapped;
            // For ShrinkContent a failed fit shrinks the trial size and retries; every other
            // outcome measures once and leaves the loop.
            bool fits = NGUIText.WrapText(text, out wrapped, true);

            if (label.overflowMethod == UILabel.Overflow.ShrinkContent && !fits)
            {
                if (--size <= 1) break;
                --size;
                continue;
            }
            if (label.overflowMethod == UILabel.Overflow.ResizeFreely)
            {
                ret = NGUIText.CalculatePrintedSize(wrapped);

                width = Mathf.Max(label.minWidth, Mathf.RoundToInt(ret.x));
                if (scaleX != 1f) width = Mathf.RoundToInt(width/scaleX);

                height = Mathf.Max(label.minHeight, Mathf.RoundToInt(ret.y));
                if (scaleY != 1f) height = Mathf.RoundToInt(height/scaleY);


                if ((width & 1) == 1) ++width;
                if ((height & 1) == 1) ++height;
            }
            else if (label.overflowMethod == UILabel.Overflow.ResizeHeight)
            {
                ret = NGUIText.CalculatePrintedSize(wrapped);
                height = Mathf.Max(label.minHeight, Mathf.RoundToInt(ret.y));
                if (scaleY != 1f) height = Mathf.RoundToInt(height/scaleY);
                if ((height & 1) == 1) ++height;
            }
            else
            {
                ret = NGUIText.CalculatePrintedSize(wrapped);
            }

            break;
        }


        Debug.Log(string.Format("{0} - CalculateTextSize: {1}", label.name, ret));
        return ret;
    }

    /// <summary>
    /// Leaves label.text empty afterwards, so the label's displayed text has to be set again after
    /// measuring.
    /// </summary>
    public static Vector2 CalculateTextSize2(this UILabel label, string text)
    {
        label.text = text;
        label.ProcessText();
        var ret = label.printedSize;
        label.text = string.Empty;
        return ret;


    }
    /// <summary>
    /// The height is the title, subtitle and description heights plus the taller of pros and cons
    /// plus 36, floored at cell.minHeight. With 20, 18, 60 and max(40, 30) the sum is 174, so a
    /// minHeight of 200 wins and the returned y extent is 100.
    /// </summary>
    public static Vector3 CalculateExtents(this GeneralEquipmentItemCell cell, EquipmentItem item, out StringBuilder titleSb, out StringBuilder subtitleSb, out StringBuilder descriptionSb, out StringBuilder prosSb, out StringBuilder consSb)
    {
        titleSb = new StringBuilder(500);
        subtitleSb = new StringBuilder(500);
        descriptionSb= new StringBuilder(500);
        prosSb = new StringBuilder(500);
        consSb = new StringBuilder(500);

        item.AppendName(titleSb);
        // The rarity markup opens an NGUI colour tag that "[-]" closes after the subtitle.
        subtitleSb.Append(MisaTix.Library.Items.Extensions.GetMarkup(item.Rarity));
        item.AppendSubTitle(subtitleSb);
        subtitleSb.Append("[-] ");

        item.AppendDescription(descriptionSb);
        item.AppendProsAndCons(prosSb, consSb);
        
            var titleSize = cell.title.CalculateTextSize2(titleSb.ToString());
            var subTitleSize = cell.subTitle.CalculateTextSize2(subtitleSb.ToString());
            var descSize = cell.description.CalculateTextSize2(descriptionSb.ToString());
            var prosSize = cell.itemPros.CalculateTextSize2(prosSb.ToString());
            var consSize = cell.itemCons.CalculateTextSize2(consSb.ToString());

            var height = Mathf.Max(titleSize.y + subTitleSize.y + descSize.y + Mathf.Max(prosSize.y, consSize.y) + 36, cell.minHeight);

            return new Vector3(cell.width / 2f, height / 2);
    }
    /// <summary>
    /// Same as the equipment overload, but the margin is 10 and the auctionDetails label height is
    /// added; that text is passed in and not returned.
    /// </summary>
    public static Vector3 CalculateExtents(this AuctionHouseItemCell cell, ClientAuction auction, out StringBuilder titleSb, out StringBuilder subtitleSb, out StringBuilder descriptionSb, out StringBuilder prosSb, out StringBuilder consSb, string auctionDetails)
    {
        titleSb = new StringBuilder(500);
        subtitleSb = new StringBuilder(500);
        descriptionSb = new StringBuilder(500);
        prosSb = new StringBuilder(500);
        consSb = new StringBuilder(500);

        auction.Item.AppendName(titleSb);
        subtitleSb.Append(MisaTix.Library.Items.Extensions.GetMarkup(auction.Item.Rarity));
        auction.Item.AppendSubTitle(subtitleSb);
        subtitleSb.Append("[-] ");

        auction.Item.AppendDescription(descriptionSb);
        auction.Item.AppendProsAndCons(prosSb, consSb);

        var titleSize = cell.title.CalculateTextSize2(titleSb.ToString());
        var subTitleSize = cell.subTitle.CalculateTextSize2(subtitleSb.ToString());
        var descSize = cell.description.CalculateTextSize2(descriptionSb.ToString());
        var prosSize = cell.itemPros.CalculateTextSize2(prosSb.ToString());
        var consSize = cell.itemCons.CalculateTextSize2(consSb.ToString());
        var auctionDetailsSize = cell.auctionDetails.CalculateTextSize2(auctionDetails);

        var height = Mathf.Max(titleSize.y + subTitleSize.y + descSize.y + Mathf.Max(prosSize.y, consSize.y) + 10 + auctionDetailsSize.y, cell.minHeight);

        return new Vector3(cell.width / 2f, height / 2);
    }

}
