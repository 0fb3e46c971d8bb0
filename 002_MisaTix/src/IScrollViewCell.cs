using UnityEngine;

/// <summary>A pooled list row's view.</summary>
public interface IScrollViewCell
{
	Vector3 extents { get; }

	void ResetVisuals();
}
