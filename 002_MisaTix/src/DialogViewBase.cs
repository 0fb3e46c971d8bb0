using UnityEngine;

/// <summary>
/// One view of a dialog; the dialog shows one at a time.
/// </summary>
public abstract class DialogViewBase : MonoBehaviour
{
	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}
}

/// <summary>
/// A view that works on its dialog's context; DialogBase&lt;T&gt; hands the context over in OnAwake.
/// </summary>
public abstract class DialogViewBase<T> : DialogViewBase where T : DialogContextBase
{
	protected T mDialogContext;

	public void SetDialogContext(T context)
	{
		mDialogContext = context;
	}
}
