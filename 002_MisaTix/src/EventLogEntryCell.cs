/*
 * Pooled row component wrapping a UILabel. Its extents are half the label's pixel size, font size
 * is passed through to the label, and its text is blanked on Awake and on reset.
 */
using MisaTix.Library;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class EventLogEntryCell : MonoBehaviour, IScrollViewCell
{
    public UILabel entry;
    public int xPadding = 4;

    public Vector3 extents { get { return new Vector3(entry.width / 2f, entry.height / 2f, 0); } }
    public int fontSize { get { return entry.fontSize; } set { entry.fontSize = value; } }

    public void ResetVisuals()
    {
        entry.text = string.Empty;
    }


    private void Awake()
    {
        entry.text = string.Empty;
    }
}
