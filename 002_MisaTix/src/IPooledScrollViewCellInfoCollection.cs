/*
 * Mirrors the generic IPooledScrollViewCellInifoCollection with untyped row infos, so a view can
 * hold rows of any cell info type.
 */
using System.Collections.Generic;

/// <summary>The rows of the non-generic pooled scroll view.</summary>
public interface IPooledScrollViewCellInfoCollection
{
	int Count { get; }

	IEnumerable<IScrollViewCellInfo> values { get; }

	IScrollViewCellInfo first { get; }

	IScrollViewCellInfo last { get; }

	bool dataWasReset { get; }

	bool dataWasModified { get; }

	void Add(IScrollViewCellInfo cellInfo);

	void Remove(IScrollViewCellInfo cellInfo);

	void Clear();
}
