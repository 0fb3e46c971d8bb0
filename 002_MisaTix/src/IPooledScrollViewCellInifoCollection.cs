using System.Collections.Generic;

/// <summary>The rows of a pooled scroll view, in order, with what changed since the view last laid them out.</summary>
public interface IPooledScrollViewCellInifoCollection<T> where T : class, IScrollViewCellInfo
{
	int Count { get; }

	IEnumerable<T> values { get; }

	T first { get; }

	T last { get; }

	bool dataWasReset { get; }

	bool dataWasModified { get; }

	void Add(T cellInfo);

	void Remove(T cellInfo);

	void Clear();
}
