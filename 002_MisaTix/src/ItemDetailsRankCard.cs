/*
 * One entry in the rank list, labelled from Util.NUMERALS. A click writes its rank into the shared
 * ItemDetailsContext. Each Update compares the context's selectedRank with the card's own rank to
 * set the border colour. When the card becomes selected, it scrolls the parent scroll view once so
 * the card comes into view. ScrollToSelected chooses between springing the panel by the constrain
 * offset and centering the panel on the card.
 */
using MisaTix.Library;
using MisaTix.Unity;

using UnityEngine;

public class ItemDetailsRankCard : MonoBehaviour
{
    public UILabel label;
    public UISprite borderSprite;
    public Color normalBorderColor;
    public Color selectedBorderColor;

    private UIScrollView _scrollView;
    private sbyte _rank;
    /// <summary>
    /// The value is narrowed to sbyte and then used as an index into NUMERALS, so it must be a
    /// valid index.
    /// </summary>
    public int rank {
        get {
            return _rank;
        }
        set {
            _rank = (sbyte)value;
            label.text = Util.NUMERALS[_rank];
            // For example, rank 3 is named "03-" followed by NUMERALS[3].
            name = string.Format("{0:D2}-{1}", (int)_rank, Util.NUMERALS[_rank]);
        }
    }

    public ItemDetailsContext dialogContext { get; set; }
    
    /// <summary>
    /// Measures this card relative to the scroll view and gets the offset that would bring it
    /// inside the panel. springUp and springDown are the panel's base clip y plus the rounded top
    /// or bottom of the scroll bounds, widened by the clip softness.
    /// </summary>
    void ScrollToSelected() {
        var localBounds = NGUIMath.CalculateRelativeWidgetBounds(_scrollView.transform, transform);
        var constraintOffset = _scrollView.panel.CalculateConstrainOffset((Vector2)localBounds.min, (Vector2)localBounds.max);
        var backup = _scrollView.panel.baseClipRegion.y;
        var springUp = backup + Mathf.Round(_scrollView.bounds.max.y) + _scrollView.panel.clipSoftness.y;
        var springDown = backup + Mathf.Round(_scrollView.bounds.min.y) - _scrollView.panel.clipSoftness.y;

        // A card centre more than one unit above the panel's clip centre takes this branch. The
        // next test catches any difference below one, so a difference of exactly one takes
        // neither.
        if (1.0f < localBounds.center.y - _scrollView.panel.finalClipRegion.y) {
            this.LogD(string.Format("---ABOVE CENTER--- constraint:{0} magnitude: {1}", constraintOffset, constraintOffset.sqrMagnitude));
            this.LogD(string.Format("spring panel test: {0}", springUp));
            // Beyond springUp the panel springs by the constrain offset, but only when its y
            // rounds to non-zero. Otherwise the panel is centred on the card.
            if (localBounds.center.y > springUp) {
                if (Mathf.RoundToInt(constraintOffset.y) != 0) {
                    this.LogD("-- SPRING PANEL --");
                    var test = _scrollView.transform.localPosition + constraintOffset + localBounds.center;
                    // The target is rounded to whole units.
                    test.x = Mathf.Round(test.x);
                    test.y = Mathf.Round(test.y);
                    SpringPanel.Begin(_scrollView.panel.gameObject, test, 16.0f);
                }
            } else {
                this.LogD("-- center on child --");
                var panelTransform = _scrollView.panel.cachedTransform;
                var panelCorners = _scrollView.panel.worldCorners;

                // Uses the panel's world-space centre (midpoint of corners 0 and 2) and this
                // card's position, both in panel-local space. Their difference is the offset,
                // zeroed on any axis the scroll view cannot move along.
                Vector3 panelCenter = (panelCorners[2] + panelCorners[0]) * 0.5f;
                Vector3 worldCenter = panelTransform.InverseTransformPoint(this.transform.position);
                Vector3 myCenter = panelTransform.InverseTransformPoint(panelCenter);
                Vector3 totalOffset = worldCenter - myCenter;

                if (!_scrollView.canMoveHorizontally) totalOffset.x = 0f;
                if (!_scrollView.canMoveVertically) totalOffset.y = 0f;
                totalOffset.z = 0f;
                SpringPanel.Begin(_scrollView.panel.cachedGameObject, panelTransform.localPosition - totalOffset, 16.0f);
            }
        } else if (1.0f > localBounds.center.y - _scrollView.panel.finalClipRegion.y) {
            this.LogD("---BELOW CENTER---");
            if (localBounds.center.y < springDown) {
                if (Mathf.RoundToInt(constraintOffset.y) != 0) {
                    this.LogD("-- SPRING PANEL --");
                    // Here the target is built from the card centre minus the scroll view
                    // position, and x is forced to zero.
                    var test = localBounds.center - _scrollView.transform.localPosition + constraintOffset;
                    test.x = 0.0f;
                    test.x = Mathf.Round(test.x);
                    test.y = Mathf.Round(test.y);
                    SpringPanel.Begin(_scrollView.panel.gameObject, test, 16.0f);
                }
            } else {
                this.LogD("-- center on child --");
                var panelTransform = _scrollView.panel.cachedTransform;
                var panelCorners = _scrollView.panel.worldCorners;

                Vector3 panelCenter = (panelCorners[2] + panelCorners[0]) * 0.5f;
                Vector3 worldCenter = panelTransform.InverseTransformPoint(this.transform.position);
                Vector3 myCenter = panelTransform.InverseTransformPoint(panelCenter);
                Vector3 totalOffset = worldCenter - myCenter;

                if (!_scrollView.canMoveHorizontally) totalOffset.x = 0f;
                if (!_scrollView.canMoveVertically) totalOffset.y = 0f;
                totalOffset.z = 0f;
                SpringPanel.Begin(_scrollView.panel.cachedGameObject, panelTransform.localPosition - totalOffset, 16.0f);
            }
        }
    }

    private bool _isSelected;
    private bool _centerOnSelected;

    /// <summary>
    /// Setting both flags here makes the next Update scroll to this card without waiting for its
    /// transition check.
    /// </summary>
    void OnClick() {
        dialogContext.selectedRank = _rank;
        _centerOnSelected = true;
        _isSelected = true;
    }

    void Start() {
        // Start runs before the first Update, so the scroll view is known before ScrollToSelected
        // can run.
        _scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
    }

    void Update() {
        // Without a ranked item the card is plain and any pending scroll is dropped.
        if (!dialogContext.hasRank) {
            borderSprite.color = normalBorderColor;
            _isSelected = false;
            _centerOnSelected = false;
            return;
        }

        // Catches a selection made elsewhere, such as a new base item whose derived rank equals
        // this card's rank, and queues one scroll for it.
        if (!_isSelected && dialogContext.selectedRank == rank) {
            _centerOnSelected = true;
            _isSelected = true;
        } else if (_isSelected && dialogContext.selectedRank != rank) {
            _isSelected = false;
            _centerOnSelected = false;
        }

        borderSprite.color = !_isSelected ? normalBorderColor : selectedBorderColor;

        if (_centerOnSelected) {
            // The flag is cleared first, so each selection scrolls only once.
            _centerOnSelected = false;
            ScrollToSelected();
        }
    }
}
