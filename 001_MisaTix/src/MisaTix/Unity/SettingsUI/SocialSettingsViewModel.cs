/*
 * Binds a SocialSettings object to seven chat-window filter view models and three switches. Each
 * filter view model receives its own chat-window part of the data. The switches are loaded in
 * BindData and write back through onChange callbacks added in AddDelegates. UnBindData removes
 * those callbacks before unbinding the seven filters.
 */
using MisaTix.Library.Client.Settings;
using MisaTix.Unity.UI;

namespace MisaTix.Unity.SettingsUI
{
	public class SocialSettingsViewModel : DataBindingBase<SocialSettings>
	{
		public GameEventsFilterViewModel universeChatWindowFilters;
		public GameEventsFilterViewModel serverChatWindowFilters;
		public GameEventsFilterViewModel sectorChatWindowFilters;
		public GameEventsFilterViewModel corpChatWindowFilters;
		public GameEventsFilterViewModel allianceChatWindowFilters;
		public GameEventsFilterViewModel marketChatWindowFilters;
		public GameEventsFilterViewModel eventsChatWindowFilters;

		public UISwitchControl profanityFilterSwitch;
		public UISwitchControl rejectInvitesSwitch;
		public UISwitchControl rejectTradesSwitch;

		protected override void BindData()
		{
			universeChatWindowFilters.Bind(this.mData.UniverseChat);
			serverChatWindowFilters.Bind(this.mData.ServerChat);
			sectorChatWindowFilters.Bind(this.mData.SectorChat);
			corpChatWindowFilters.Bind(this.mData.CorpChat);
			allianceChatWindowFilters.Bind(this.mData.AllianceChat);
			marketChatWindowFilters.Bind(this.mData.MarketChat);
			eventsChatWindowFilters.Bind(this.mData.EventsChat);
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
		/// Kept in fields so RemoveDelegates can hand EventDelegate.Remove the same delegates that
		/// AddDelegates attached.
		/// </summary>
		EventDelegate.Callback _profanityFilterCallback, _rejectInvitesCallback, _rejectTradesCallback;
		protected override void AddDelegates()
		{
			// Each closure reads its switch when onChange fires and writes to whatever mData holds
			// at that time.
			_profanityFilterCallback = delegate {
				mData.FilterProfanity = profanityFilterSwitch.value;
			};

			_rejectInvitesCallback = delegate {
				mData.RejectInvites = rejectInvitesSwitch.value;
			};

			_rejectTradesCallback = delegate {
				mData.RejectTrades = rejectTradesSwitch.value;
			};

			EventDelegate.Add(profanityFilterSwitch.onChange, _profanityFilterCallback);
			EventDelegate.Add(rejectInvitesSwitch.onChange, _rejectInvitesCallback);
			EventDelegate.Add(rejectTradesSwitch.onChange, _rejectTradesCallback);
		}

		/// <summary>
		/// The null checks cover a call made before AddDelegates. The fields are not cleared here,
		/// so a later call passes the same delegates to Remove again.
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
	}
}
