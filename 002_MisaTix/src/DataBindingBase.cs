using UnityEngine;

/// <summary>
/// Ties a data object to the widgets of a view. Bind fills the widgets, then hooks their callbacks, so filling
/// them writes nothing back; UpdateDataSource writes back what a subclass defers to DoDataSourceUpdate.
/// </summary>
public abstract class DataBindingBase<T> : MonoBehaviour where T : class
{
	protected T mData;

	private bool _isDirty;

	public T data
	{
		get { return mData; }
	}

	public bool isDataBound
	{
		get { return mData != null; }
	}

	public bool isDirty
	{
		get { return _isDirty; }
	}

	public void Bind(T dataObj)
	{
		UnBind();
		mData = dataObj;
		BindData();
		AddDelegates();
	}

	public void UnBind()
	{
		if (!isDataBound)
			return;
		RemoveDelegates();
		UnBindData();
		mData = null;
		_isDirty = false;
	}

	public void SetDirty()
	{
		_isDirty = true;
	}

	public void UpdateDataSource()
	{
		if (!isDataBound)
			return;
		DoDataSourceUpdate();
		_isDirty = false;
	}

	protected abstract void BindData();

	protected abstract void UnBindData();

	protected abstract void AddDelegates();

	protected abstract void RemoveDelegates();

	/// <summary>Bindings that write every change at once have nothing left to write here.</summary>
	protected virtual void DoDataSourceUpdate()
	{
	}
}
