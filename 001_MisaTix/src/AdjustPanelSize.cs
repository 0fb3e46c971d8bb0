/*
 * Works in the editor and at runtime: when the execute flag is ticked, it measures the attached
 * grid's widget bounds and the container's bounds once, then stores the results and a height
 * estimate in public fields for inspection.
 */
using UnityEngine;
[ExecuteInEditMode]
[RequireComponent(typeof(UIGrid))]
public class AdjustPanelSize : MonoBehaviour {
    public UIWidget container;
    public UIGrid grid;
    public Bounds gridBounds;
    public int topPadding = 0;
    public int bottomPadding = 0;
    public int leftPadding = 0;
    public int rightPadding = 0;
    public int containerHeight;
    public int containerWidth;
    public Bounds computedBounds;
    public Bounds encapsulatedBounds;
    public float calch;
    public bool execute = false;
    protected void Start()
    {
    }

    protected void Update () 
    {
        if (execute)
        {
            // Cleared first so the measurement runs only once each time the flag is ticked.
            execute = false;
            gridBounds = NGUIMath.CalculateRelativeWidgetBounds(grid.transform, false);
            computedBounds = container.CalculateBounds();
            encapsulatedBounds = container.CalculateBounds();
            encapsulatedBounds.Encapsulate(gridBounds);
            // Adds the top padding to the full grid height, since extents are half-sizes;
            // extents.y of 150 with topPadding 10 gives 310.
            calch = topPadding + gridBounds.extents.y * 2;
        }
	}
}
