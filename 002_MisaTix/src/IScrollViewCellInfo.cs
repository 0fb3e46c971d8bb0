using System;
using UnityEngine;

/// <summary>A list row's data and place; bound to a pooled cell only while it is in view.</summary>
public interface IScrollViewCellInfo
{
	Vector3 extents { get; }

	Vector3 localPosition { get; set; }

	bool isBound { get; }

	Transform cellTransform { get; }

	Transform cellPrefab { get; }

	Type cellType { get; }

	object cellData { get; }

	bool IsContainedIn(Bounds bounds);

	void BindCell(Transform cellTrans);

	void Unbind();
}
