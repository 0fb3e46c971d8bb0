/*
 * Wraps the label of one chat paragraph, exposing its half-size and font size, and clears its text
 * on Awake.
 */
using UnityEngine;

public class ChatParagraphCell : MonoBehaviour, IScrollViewCell
{
    public UILabel paragraph;
    public int xPadding = 4;

    public Vector3 extents
    {
        get
        {
            // Half the label's size, so a 200 by 40 label gives (100, 20, 0).
            return new Vector3((paragraph.width / 2.0f), paragraph.height / 2.0f, 0);
        }
    }

    public int fontSize
    {
        get
        {
            return paragraph.fontSize;
        }
        set
        {
            paragraph.fontSize = value;
        }
    }

    public void ResetVisuals()
    {
        paragraph.text = string.Empty;
    }

    void Awake()
    {
        if (!paragraph)
        {
            // Without an assigned label, a UILabel on the same GameObject is used.
            paragraph = GetComponent<UILabel>();
        }

        ResetVisuals();
    }
}
