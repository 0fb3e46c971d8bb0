using MisaTix.Library.Client.Events;
using MisaTix.Library.Entities;
using MisaTix.Unity;
using MisaTix.Unity.UI;

/// <summary>
/// A starport's dialog, opened by the starport's entity detail. It shows either the resource
/// market or the starport's item stock.
/// </summary>
public class StarportDialog : DialogBase<StarportDialogContext>
{
    public UILabel title;
    public UILabel subtitle;

    public ResourceMarketView resourceMarketView;
    public ItemMarketView itemMarketView;

    public void ShowResourceMarketView()
    {
        itemMarketView.Hide();
        NGUITools.SetActiveSelf(resourceMarketView.gameObject, true);
        // The view redraws itself only on resource changes, so it is drawn once here.
        resourceMarketView.UpdateVisuals();
    }

    public void ShowItemMarketView()
    {
        NGUITools.SetActiveSelf(resourceMarketView.gameObject, false);
        itemMarketView.Show();
    }

    protected override StarportDialogContext CreateContext()
    {
        return new StarportDialogContext(this);
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        resourceMarketView.context = context;
        itemMarketView.context = context;

        title.text = string.Empty;
        subtitle.text = string.Empty;

        // Removing before adding keeps the handler from being attached twice.
        TibProxy.Instance.onShowEntityDetailEvent -= TibProxy_onShowEntityDetailEvent;
        TibProxy.Instance.onShowEntityDetailEvent += TibProxy_onShowEntityDetailEvent;
    }

    private void TibProxy_onShowEntityDetailEvent(object sender, ShowEntityDetailEventArgs e)
    {
        if (e.Source.Type == EntityType.Starport)
        {
            // Show first: it closes the open dialogs, and hiding this one resets the context.
            Show();
            StarPort starport = (StarPort)e.Source;
            context.ship = TibProxy.gameState.MyShip;
            context.starport = starport;
            title.text = starport.Title;
            subtitle.text = starport.SubTitle;
            ShowResourceMarketView();
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        title.text = string.Empty;
        subtitle.text = string.Empty;
    }

    protected override void OnUnRegisterEventHandlers()
    {
        TibProxy.Instance.onShowEntityDetailEvent -= TibProxy_onShowEntityDetailEvent;
    }
}
