/*
 * Runs in edit mode and at runtime; when the execute flag is ticked, it measures the grid's widget
 * bounds and the container's bounds once and stores the results in public fields for inspection.
 */
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
[ExecuteInEditMode]
public class AdjustPanelSize : MonoBehaviour
{
	public UIWidget container;

	public UIGrid grid;

	public Bounds gridBounds;

	public int topPadding;

	public int bottomPadding;

	public int leftPadding;

	public int rightPadding;

	public int containerHeight;

	public int containerWidth;

	public Bounds computedBounds;

	public Bounds encapsulatedBounds;

	public float calch;

	public bool execute;

	protected void Start()
	{
	}

	protected void Update()
	{
		if (execute)
		{
			// The flag is cleared first, so each tick of the checkbox triggers exactly one
			// measurement.
			execute = false;
			gridBounds = NGUIMath.CalculateRelativeWidgetBounds(grid.transform, false);
			computedBounds = container.CalculateBounds();
			encapsulatedBounds = container.CalculateBounds();
			encapsulatedBounds.Encapsulate(gridBounds);
			// Top padding plus the grid's full height; for example, padding 10 and extents.y 50
			// give 110.
			calch = topPadding + gridBounds.extents.y * 2f;
		}
	}
}
