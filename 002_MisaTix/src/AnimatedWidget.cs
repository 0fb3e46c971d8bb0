/*
 * Applies the float width and height fields to a UIWidget on the same object, rounding them to
 * whole units each LateUpdate.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimatedWidget : MonoBehaviour
{
	public float width = 1f;

	public float height = 1f;

	private UIWidget mWidget;

	private void OnEnable()
	{
		mWidget = GetComponent<UIWidget>();
		LateUpdate();
	}

	private void LateUpdate()
	{
		if (mWidget != null)
		{
			// Halfway values round to even: 10.5 gives 10 and 11.5 gives 12.
			mWidget.width = Mathf.RoundToInt(width);
			mWidget.height = Mathf.RoundToInt(height);
		}
	}
}
