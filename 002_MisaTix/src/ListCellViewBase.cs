/*
 * Base for list cells that show one data object and belong to a BoundListControllerBase. A change
 * to hasFocus runs OnGotFocus or OnLostFocus; these toggle the collider and the listed
 * GameObjects, then run the focus event delegates. SetMode swaps between the content view and the
 * delete view. The two-parameter subclass reads its data through a DataBindingBase component on
 * the cell instead of storing it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ListCellViewBase<T> : MonoBehaviour where T : class, new()
{
	public enum CellViewMode
	{
		Content,
		Delete
	}

	public GameObject deleteView;

	public GameObject contentView;

	[HideInInspector]
	public List<EventDelegate> onGotFocus;

	[HideInInspector]
	public List<EventDelegate> onLostFocus;

	public List<GameObject> activateOnGotFocus;

	public List<GameObject> activateOnLostFocus;

	protected BoundListControllerBase<T> mController;

	private bool _hasFocus;

	private bool _isDirty;

	public virtual T data { get; protected set; }

	public CellViewMode mode { get; protected set; }

	/// <summary>
	/// The setter runs the focus callbacks only when the value changes; SetFocus writes the field
	/// without them.
	/// </summary>
	public bool hasFocus
	{
		get
		{
			return _hasFocus;
		}
		set
		{
			if (_hasFocus != value)
			{
				_hasFocus = value;
				OnFocusChanged();
			}
		}
	}

	public virtual bool isDirty
	{
		get
		{
			return _isDirty;
		}
	}

	public virtual void Initialize(T obj, BoundListControllerBase<T> controller)
	{
		data = obj;
		mController = controller;
		OnInitialize();
	}

	public virtual void SetDirty()
	{
		_isDirty = true;
	}

	protected virtual void OnClearDirty()
	{
		_isDirty = false;
	}

	protected abstract void OnInitialize();

	public virtual void OnFocusChanged()
	{
		if (_hasFocus)
		{
			OnGotFocus();
		}
		else
		{
			OnLostFocus();
		}
	}

	public virtual void OnGotFocus()
	{
		Debug.Log("ListCellViewBase.OnGotFocus");
		// The collider is off while the cell has focus and is turned back on in OnLostFocus.
		if ((bool)GetComponent<Collider>())
		{
			GetComponent<Collider>().enabled = false;
		}
		SetFocus(true);
		if (EventDelegate.IsValid(onGotFocus))
		{
			EventDelegate.Execute(onGotFocus);
		}
	}

	public virtual void OnLostFocus()
	{
		Debug.Log("ListCellViewBase.OnLostFocus");
		if (GetComponent<Collider>() != null)
		{
			GetComponent<Collider>().enabled = true;
		}
		SetFocus(false);
		if (EventDelegate.IsValid(onLostFocus))
		{
			EventDelegate.Execute(onLostFocus);
		}
	}

	public virtual void Delete()
	{
		// The data is read before the controller check, and the cell's GameObject and data go to
		// the controller's Remove together.
		T data = this.data;
		if (mController == null)
		{
			Debug.Log("ListCellViewBase<T, TD>.Delete(): mController is null");
			throw new NullReferenceException("mController is null");
		}
		mController.Remove(base.gameObject, data);
	}

	public virtual void OnClick()
	{
		Debug.Log("ListCellViewBase.OnClick");
		// Only asks the controller to focus this cell; whether hasFocus changes is up to
		// mController.SetFocused.
		if (!hasFocus && mController != null)
		{
			mController.SetFocused(this);
		}
	}

	public void ShowContentView()
	{
		Debug.Log("ListCellViewBase.ShowContentView");
		SetMode(CellViewMode.Content);
	}

	public void ShowDeleteView()
	{
		Debug.Log("ListCellViewBase.ShowDeleteView");
		SetMode(CellViewMode.Delete);
	}

	public void SetMode(CellViewMode cellMode)
	{
		switch (cellMode)
		{
		case CellViewMode.Content:
			NGUITools.SetActiveSelf(deleteView, false);
			NGUITools.SetActiveSelf(contentView, true);
			break;
		case CellViewMode.Delete:
			NGUITools.SetActiveSelf(contentView, false);
			NGUITools.SetActiveSelf(deleteView, true);
			break;
		}
		mode = cellMode;
	}

	/// <summary>
	/// Each object in activateOnGotFocus is shown while focused and each in activateOnLostFocus
	/// while unfocused. A null list makes foreach throw.
	/// </summary>
	public void SetFocus(bool focus)
	{
		_hasFocus = focus;
		foreach (GameObject item in activateOnGotFocus)
		{
			item.SetActive(focus);
		}
		foreach (GameObject item2 in activateOnLostFocus)
		{
			item2.SetActive(!focus);
		}
	}
}
/// <summary>
/// Here data and isDirty come from dataBinding, and Initialize binds the object rather than storing
/// it.
/// </summary>
public abstract class ListCellViewBase<T, TD> : ListCellViewBase<T> where T : class, new() where TD : DataBindingBase<T>
{
	public TD dataBinding;

	public override T data
	{
		get
		{
			if (dataBinding == null)
			{
				return (T)null;
			}
			return dataBinding.data;
		}
	}

	public override bool isDirty
	{
		get
		{
			return dataBinding.isDirty;
		}
	}

	public override void Initialize(T dataObj, BoundListControllerBase<T> controller)
	{
		// Uses the inspector-assigned binding if set; otherwise looks for TD on the same
		// GameObject.
		if (!dataBinding)
		{
			dataBinding = GetComponent<TD>();
		}
		dataBinding.Bind(dataObj);
		mController = controller;
		OnInitialize();
	}

	public override void SetDirty()
	{
		base.SetDirty();
		dataBinding.SetDirty();
	}

	protected virtual void Disable()
	{
		dataBinding.UpdateDataSource();
	}

	public override void Delete()
	{
		// The data is captured before UnBind so the controller still receives the removed object.
		T data = this.data;
		dataBinding.UnBind();
		if (mController == null)
		{
			throw new NullReferenceException("mController is null");
		}
		mController.Remove(base.gameObject, data);
	}
}
