/*
 * Shows the title label of one item-type heading row in the pooled scroll view, filled in by the
 * heading cell info. After each spawn the row stays transparent for two frames, in step with the
 * item cells.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class GeneralEquipmentItemScrollGroupHeadingCell : MonoBehaviour, IScrollViewCell
{
    public UILabel title;

    private UIWidget _widget;
    private int _spawnedFrame;

    public Vector3 extents
    {
        get { return new Vector3(_widget.width * 0.05f, _widget.height * 0.5f, 0f); }
    }

    public int height
    {
        get
        {
            if (_widget == null)
            {
                _widget = GetComponent<UIWidget>();
            }

            return _widget.height;
        }
    }

    public int width
    {
        get
        {
            if (_widget == null) _widget = GetComponent<UIWidget>();

            return _widget.width;
        }
    }

    public virtual void ResetVisuals()
    {
      // Requires title to be assigned, since there is no null check here.
      title.text = string.Empty;
    }

    protected void OnSpawned()
    {
        _spawnedFrame = Time.frameCount;
		
		this.ResetVisuals();

        _widget.alpha = 0f;
    }

    protected void OnDespawned()
    {
        this.ResetVisuals();
        _widget.alpha = 0f;
    }

    void Awake()
    {
        this._widget = GetComponent<UIWidget>();
    }

    void Update()
    {
        // Alpha returns to 1 two frames after spawning; a row spawned on frame 20 is visible from
        // frame 22.
        if (Time.frameCount >= _spawnedFrame + 2) _widget.alpha = 1f;
    }
}
