/*
 * Dialog that opens when TibProxy reports entity details for a Garrison, and switches between a
 * technology view and an item bank view. OnAwake creates one GarrisonDialogContext and hands it to
 * both views, so the garrison stored in OnShow and cleared in OnHide is what both of them read.
 * Update closes the dialog whenever the game state or local garrison disappears or is no longer
 * the object being shown.
 */
using System;
using MisaTix.Library.Client.Events;
using MisaTix.Library.Entities;
using MisaTix.Unity;
using MisaTix.Unity.UI;

public class GarrisonDialog : DialogBase
{
	public GarrisonTechView technologyView;
	public GarrisonBankView itemBankView;
	GarrisonDialogContext _dialogContext;

	public void ShowTechnologyView()
	{
		NGUITools.SetActiveSelf(itemBankView.gameObject, false);
		NGUITools.SetActiveSelf(technologyView.gameObject, true);
	}

	public void ShowItemBankView()
	{
		NGUITools.SetActiveSelf(technologyView.gameObject, false);
		NGUITools.SetActiveSelf(itemBankView.gameObject, true);
	}

	protected override void OnAwake()
	{
		base.OnAwake();
		_dialogContext = new GarrisonDialogContext();
		technologyView.dialogContext = _dialogContext;
		itemBankView.dialogContext = _dialogContext;
		// Removing before adding keeps a single subscription; OnCleanup and
		// OnUnRegisterEventHandlers both take it off again.
		TibProxy.Instance.onShowEntityDetailEvent -= TibProxy_onShowEntityDetailEvent;
		TibProxy.Instance.onShowEntityDetailEvent += TibProxy_onShowEntityDetailEvent;
	}

	void TibProxy_onShowEntityDetailEvent (object sender, ShowEntityDetailEventArgs e)
	{
		if(e.Source.Type == EntityType.Garrison)
		{
			Show();
		}
	}

	protected override void OnShow()
	{
		base.OnShow();
		
		_dialogContext.garrison = TibProxy.gameState.Local.Garrison;
		ShowTechnologyView();
	}
	
	protected override void OnHide()
	{
		base.OnHide();
		_dialogContext.garrison = null;
	}

	protected override void OnCleanup()
	{
		base.OnCleanup();
		TibProxy.Instance.onShowEntityDetailEvent -= TibProxy_onShowEntityDetailEvent;
	}

	protected override void OnRegisterEventHandlers()
	{
	}

	protected override void OnUnRegisterEventHandlers()
	{
		TibProxy.Instance.onShowEntityDetailEvent -= TibProxy_onShowEntityDetailEvent;
	}

	void Update()
	{
		if(TibProxy.gameState == null 
		   || TibProxy.gameState.Local.Garrison == null
		   || TibProxy.gameState.Local.Garrison != _dialogContext.garrison)
		{
			Hide();
		}
	}
}
