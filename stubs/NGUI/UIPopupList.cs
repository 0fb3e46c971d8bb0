// Stand-in for NGUI: UIPopupList, a choice among string items (the drop-down itself is not shown).
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    /// <summary>The list whose onChange is running.</summary>
    public static UIPopupList current;

    public List<string> items = new List<string>();

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] string mSelectedItem;

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            if (current == null)
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }

    public void Clear()
    {
        items.Clear();
    }

    /// <summary>A click picks the next item (there is no drop-down to choose from).</summary>
    void OnClick()
    {
        if (!enabled || items.Count == 0) return;
        int i = items.IndexOf(mSelectedItem);
        value = items[(i + 1) % items.Count];
    }
}
