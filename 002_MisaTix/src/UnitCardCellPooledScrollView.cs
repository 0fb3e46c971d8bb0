/// <summary>
/// One entity-list column: a pooled scroll view of unit cards. PooledEntityListManager gives it a
/// UnitCardCellInfoCollection and asks it to scroll back to the top after a login or a jump. Every
/// frame the bound cards repaint from their entities (title, hull, relation, timers).
/// </summary>
public class UnitCardCellPooledScrollView : PooledScrollViewBase<UnitCardCellInfoBase>
{
    private bool _resetPosition;

    /// <summary>
    /// True in a frame in which the content has already moved (a drag or a spring). Momentum is
    /// spent after Update, so a list that only coasts reads false here and a card press can stop it
    /// (UnitCardCellBase.OnPress).
    /// </summary>
    public bool isScrolling
    {
        get { return isMoving; }
    }

    /// <summary>
    /// True asks the next layout pass to return the view to its start position; false leaves a
    /// pending request in place.
    /// </summary>
    public bool resetPosition
    {
        set
        {
            if (value)
            {
                _resetPosition = true;
            }
        }
    }

    private void Update()
    {
        var cardInfos = data as UnitCardCellInfoCollection;
        if (cardInfos != null)
        {
            cardInfos.UpdateInfoState();
        }
    }

    protected override void OnUpdateCellPositions()
    {
        base.OnUpdateCellPositions();
        if (_resetPosition)
        {
            _resetPosition = false;
            ResetPosition();
            UpdateVisibleCellData();
        }
    }

    protected override void OnResetCellPositions()
    {
        // A full reset already ends at the start position.
        _resetPosition = false;
        base.OnResetCellPositions();
    }
}
