/// <summary>
/// State a dialog shares with its views; reset each time the dialog hides.
/// </summary>
public abstract class DialogContextBase
{
	public abstract void Reset();
}

public abstract class DialogContextBase<TDialog> : DialogContextBase
{
	public TDialog dialog { get; private set; }

	protected DialogContextBase(TDialog dialog)
	{
		this.dialog = dialog;
	}
}
