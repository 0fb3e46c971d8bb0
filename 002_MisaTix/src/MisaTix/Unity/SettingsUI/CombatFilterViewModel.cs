/*
 * Binds a CombatFilter by handing its Units and Attacks parts to two child view models and
 * unbinding both together; it keeps no listeners of its own, so its delegate hooks are empty.
 */
using UnityEngine;
using MisaTix.Unity;
using MisaTix.Unity.UI;

using MisaTix.Library;
using MisaTix.Library.Client.Settings;

namespace MisaTix.Unity.SettingsUI
{
    public class CombatFilterViewModel : DataBindingBase<CombatFilter>
    {
    	public UnitFilterViewModel		unitFilters;
    	public AttackFilterViewModel	attackFilters;

    	protected override void BindData()
    	{
    		unitFilters.Bind(mData.Units);
    		attackFilters.Bind(mData.Attacks);
    	}

    	protected override void UnBindData()
    	{
    		unitFilters.UnBind();
    		attackFilters.UnBind();
    	}

    	protected override void AddDelegates()
    	{
    	}

    	protected override void RemoveDelegates()
    	{
    	}
    }
}
