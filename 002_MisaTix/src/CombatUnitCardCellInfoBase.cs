/*
 * Copies a combat entity's state into its card cell on each visual update. The attack and follow
 * target flags come from matching the entity's ID against the game state, and grapple, stun,
 * relation and hull values come from the entity itself.
 */
using MisaTix.Library.Entities;
using MisaTix.Unity;
using MisaTix.Library;

public abstract class CombatUnitCardCellInfoBase<TData,TCell> : UnitCardCellInfoBase<TData,TCell>
	where TData : CombatEntity
	where TCell : CombatUnitCardCell
{
	protected CombatUnitCardCellInfoBase(UnityEngine.Transform prefab, TData data) : base(prefab, data)
	{
	}

	protected override void OnUpdateCellVisuals()
	{
		base.OnUpdateCellVisuals();

		bool isAttackTarget = TibProxy.gameState != null &&
			TibProxy.gameState.MyAttackTarget != null &&
			TibProxy.gameState.MyAttackTarget.ID == mCellData.ID;
		mCellInstance.isAttackTarget = isAttackTarget;

        bool isFollowTarget = TibProxy.gameState != null &&
			TibProxy.gameState.MyFollowTarget != null &&
			TibProxy.gameState.MyFollowTarget.ID == mCellData.ID;
		mCellInstance.isFollowTarget = isFollowTarget;

		bool isGrappled = mCellData.Grappled;
		mCellInstance.isGrappled = isGrappled;

		bool isStunned = mCellData.Stunned;
		mCellInstance.isStunned = isStunned;

		RelationType relationType = mCellData.Relation;
		mCellInstance.relationType = relationType;

		float hull = mCellData.Hull;
        mCellInstance.hull = hull;

		float maxHull = mCellData.MaxHull;
		mCellInstance.maxHull = maxHull;

		// The cooldown is copied only for the attack target. Other cards keep an older value, but
		// the cell shows the timer only when isAttackTarget is set.
		if (isAttackTarget)
		{
			float cdrem = TibProxy.gameState != null ? TibProxy.gameState.AttackCooldown.RemainingSeconds : 0f;
			mCellInstance.cooldownRemaining = cdrem;
		}
	}
}
