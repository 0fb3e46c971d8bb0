/*
 * Connects a SocialSettings object to the social settings panel. Seven GameEventsFilterViewModel
 * children are each bound to one chat window's filter sub-object, and three switches mirror the
 * profanity filter, invite rejection and trade rejection flags. Switch changes reach the model
 * through callbacks installed by AddDelegates. UnBindData removes those callbacks before unbinding
 * the children.
 */
using UnityEngine;
using MisaTix.Unity.UI;
using MisaTix.Unity;
using MisaTix.Library.Client.Settings;

namespace MisaTix.Unity.SettingsUI
{
	public class SocialSettingsViewModel : DataBindingBase<SocialSettings>
	{
		#region GameEventsFilter View Objects
		public GameEventsFilterViewModel universeChatWindowFilters;
		public GameEventsFilterViewModel serverChatWindowFilters;
		public GameEventsFilterViewModel sectorChatWindowFilters;
		public GameEventsFilterViewModel corpChatWindowFilters;
		public GameEventsFilterViewModel allianceChatWindowFilters;
		public GameEventsFilterViewModel marketChatWindowFilters;
		public GameEventsFilterViewModel eventsChatWindowFilters;
		#endregion
		
		#region Bool Filter View Objects
		/// <summary>
		/// Each switch maps to one boolean on mData and one callback field below.
		/// </summary>
		public UISwitchControl profanityFilterSwitch;
		public UISwitchControl rejectInvitesSwitch;
		public UISwitchControl rejectTradesSwitch;
		#endregion
		
		#region EventDelegate.Callback Variables
		private EventDelegate.Callback _profanityFilterCallback;
		private EventDelegate.Callback _rejectInvitesCallback;
		private EventDelegate.Callback _rejectTradesCallback;
		#endregion
		
		#region Overrides
		/// <summary>
		/// Every line dereferences mData, so a model must be bound before this runs; the children
		/// receive sub-objects of it rather than copies made here.
		/// </summary>
		protected override void BindData()
		{
			universeChatWindowFilters.Bind(mData.UniverseChat);
			serverChatWindowFilters.Bind(mData.ServerChat);
			sectorChatWindowFilters.Bind(mData.SectorChat);
			corpChatWindowFilters.Bind(mData.CorpChat);
			allianceChatWindowFilters.Bind(mData.AllianceChat);
			marketChatWindowFilters.Bind(mData.MarketChat);
			eventsChatWindowFilters.Bind(mData.EventsChat);
			
			profanityFilterSwitch.value = mData.FilterProfanity;
			rejectInvitesSwitch.value = mData.RejectInvites;
			rejectTradesSwitch.value = mData.RejectTrades;
		}
		
		protected override void UnBindData()
		{
			RemoveDelegates();
			
			universeChatWindowFilters.UnBind();
			serverChatWindowFilters.UnBind();
			sectorChatWindowFilters.UnBind();
			corpChatWindowFilters.UnBind();
			allianceChatWindowFilters.UnBind();
			marketChatWindowFilters.UnBind();
			eventsChatWindowFilters.UnBind();
		}
		
		/// <summary>
		/// Each callback reads mData when it fires, so a change writes into whichever
		/// SocialSettings is bound at that moment.
		/// </summary>
		protected override void AddDelegates()
		{
			_profanityFilterCallback = () => { mData.FilterProfanity = profanityFilterSwitch.value; };
			_rejectInvitesCallback = () => { mData.RejectInvites = rejectInvitesSwitch.value; };
			_rejectTradesCallback = () => { mData.RejectTrades = rejectTradesSwitch.value; };
			
			EventDelegate.Add(profanityFilterSwitch.onChange, _profanityFilterCallback);
			EventDelegate.Add(rejectInvitesSwitch.onChange, _rejectInvitesCallback);
			EventDelegate.Add(rejectTradesSwitch.onChange, _rejectTradesCallback);
		}
		
		/// <summary>
		/// Each Remove is skipped when its field is null, that is, when AddDelegates has not run.
		/// </summary>
		protected override void RemoveDelegates()
		{
			if (_profanityFilterCallback != null)
				EventDelegate.Remove(profanityFilterSwitch.onChange, _profanityFilterCallback);
			if (_rejectInvitesCallback != null)
				EventDelegate.Remove(rejectInvitesSwitch.onChange, _rejectInvitesCallback);
			if (_rejectTradesCallback != null)
				EventDelegate.Remove(rejectTradesSwitch.onChange, _rejectTradesCallback);
		}
		#endregion
	}
}
