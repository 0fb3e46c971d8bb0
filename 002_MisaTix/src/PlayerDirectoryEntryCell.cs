/*
 * A pooled scroll-view button that shows one directory row: a label over a background, with
 * optional head background and decoration sprites switched on for a head row. All sprite depths
 * come from one base depth, so the layers stack in a fixed order. Click and long-press handlers
 * are cleared on reset and on despawn, so a reused cell keeps none from its previous binding.
 */
using UnityEngine;
using Spellbook.Unity.SBUI;

[RequireComponent(typeof (UIWidget))]
public class PlayerDirectoryEntryCell : SBUIButton, IScrollViewCell
{
    // ----------------------------------
    // Public types
    public enum BackgroundType
    {
        Default,
        ListHead,
        ListTail,
    }

    // ----------------------------------
    // Public variables
    public UILabel label;
    public UISprite background;
    public UISprite headBackground;
    public UISprite listHeadDecoration;

    // ----------------------------------
    // Private variables
    private bool _isHead;
    
    private UIWidget _widget;
    private SBUIButton _button;

    public bool isHead
    {
        get { return _isHead; }
        set
        {
            _isHead = value;
            // Example: a head cell with no head background sprite keeps the normal background
            // visible; with one, the normal background is hidden.
            background.enabled = !_isHead || !headBackground;
            if (headBackground)
            {
                headBackground.enabled = _isHead;
            }
            if (listHeadDecoration)
            {
                listHeadDecoration.enabled = _isHead;
            }
        }
    }

    public Vector3 extents
    {
        get
        {
            if (!_widget)
                _widget = GetComponent<UIWidget>();
            // Half the widget's size, e.g. a 200 by 40 widget gives 100, 20, 0.
            return new Vector3( _widget.width / 2f, _widget.height / 2f, 0 );
        }
    }

    public void SetSpriteDepth(int baseDepth)
    {
        if (headBackground)
        {
            // Layers from back to front: head background at base-1, background at base, decoration
            // at base+1, label at base+2.
            headBackground.depth = baseDepth - 1;
        }
        background.depth = baseDepth;
        if (listHeadDecoration)
        {
            listHeadDecoration.depth = baseDepth + 1;
        }
        label.depth = baseDepth + 2;
    }

    // ----------------------------------
    // View methods

    public void ResetVisuals()
    {
        label.text = string.Empty;
        isHead = false;
        onClick.Clear();
        onLongPress.Clear();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _widget = GetComponent<UIWidget>();
        _button = GetComponent<SBUIButton>();
    }

    protected virtual void OnDrag()
    {
        CancelPress();
    }

    void OnDespawned()
    {
        onClick.Clear();
        onLongPress.Clear();
        isHead = false;
    }
}
