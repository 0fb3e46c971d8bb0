using MisaTix.Library.Client.Events;
using MisaTix.Library.Entities;
using MisaTix.Unity;
using MisaTix.Unity.UI;

/// <summary>
/// A planet's dialog, opened by the planet's entity detail. It shows either the ship factory
/// (class listing with prices and buy buttons) or the terraforming page.
/// </summary>
public class PlanetDialog : DialogBase<PlanetDialogContext>
{
    public UILabel title;
    public UILabel subtitle;

    public PlanetShipListingView shipListingView;
    public PlanetDialogShipFactoryView shipFactoryView;
    public PlanetTerraformingView terraformingView;

    public void ShowShipFactoryView()
    {
        terraformingView.Hide();
        shipFactoryView.Show();
        shipListingView.Show();
    }

    public void ShowTerraformingView()
    {
        shipListingView.Hide();
        shipFactoryView.Hide();
        terraformingView.Show();
    }

    protected override PlanetDialogContext CreateContext()
    {
        return new PlanetDialogContext(this);
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        // The views are children, so they get the context before their own Awake runs.
        shipListingView.dialogContext = context;
        shipFactoryView.dialogContext = context;
        terraformingView.dialogContext = context;

        title.text = string.Empty;
        subtitle.text = string.Empty;

        // Removing before adding keeps the handler from being attached twice.
        TibProxy.Instance.onShowEntityDetailEvent -= TibProxy_onShowEntityDetailEvent;
        TibProxy.Instance.onShowEntityDetailEvent += TibProxy_onShowEntityDetailEvent;
    }

    private void TibProxy_onShowEntityDetailEvent(object sender, ShowEntityDetailEventArgs e)
    {
        if (e.Source.Type == EntityType.Planet)
        {
            // Show first: it closes the open dialogs, and hiding this one resets the context.
            Show();
            Planet planet = (Planet)e.Source;
            context.planet = planet;
            title.text = planet.Title;
            ShowShipFactoryView();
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
