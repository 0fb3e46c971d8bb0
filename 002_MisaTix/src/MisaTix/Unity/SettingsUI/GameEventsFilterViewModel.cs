/*
 * Binds a GameEventsFilter by passing its Combat, Chat and Misc parts to three child view models
 * and unbinding them together. It registers no listeners itself, so its delegate hooks stay empty
 * and the children do all the switch work.
 */
using UnityEngine;
using MisaTix.Unity;
using MisaTix.Unity.UI;

using MisaTix.Library;
using MisaTix.Library.Client.Settings;

namespace MisaTix.Unity.SettingsUI
{
    public class GameEventsFilterViewModel : DataBindingBase<GameEventsFilter>
    {
    	public CombatFilterViewModel	combatFilters;
    	public ChatFilterViewModel		chatFilters;
    	public MiscFilterViewModel		miscFilters;

    	protected override void BindData()
    	{
    		combatFilters.Bind(mData.Combat);
    		chatFilters.Bind(mData.Chat);
    		miscFilters.Bind(mData.Misc);
    	}

    	protected override void UnBindData()
    	{
    		combatFilters.UnBind();
    		chatFilters.UnBind();
    		miscFilters.UnBind();
    	}

    	protected override void AddDelegates()
    	{
    	}

    	protected override void RemoveDelegates()
    	{
    	}
    }
}
