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

		// Targets are matched by ID, not by reference.
		bool isAttackTarget = TibProxy.gameState != null &&
			TibProxy.gameState.MyAttackTarget != null &&
			TibProxy.gameState.MyAttackTarget.ID == mCellData.ID;
		cellInstance.isAttackTarget = isAttackTarget;

        bool isFollowTarget = TibProxy.gameState != null &&
			TibProxy.gameState.MyFollowTarget != null &&
			TibProxy.gameState.MyFollowTarget.ID == mCellData.ID;
		cellInstance.isFollowTarget = isFollowTarget;

		bool isGrappled = mCellData.Grappled;
		cellInstance.isGrappled = isGrappled;

		bool isStunned = mCellData.Stunned;
		cellInstance.isStunned = isStunned;

		RelationType relationType = mCellData.Relation;
		cellInstance.relationType = relationType;

		float hull = mCellData.Hull;
        cellInstance.hull = hull;

		float maxHull = mCellData.MaxHull;
		cellInstance.maxHull = maxHull;

		// The cooldown is only written for the attack target. The cell hides the timer otherwise,
		// so a stale value is never shown.
		if (isAttackTarget)
		{
			float cdrem = TibProxy.gameState != null ? TibProxy.gameState.AttackCooldown.RemainingSeconds : 0f;
			cellInstance.cooldownRemaining = cdrem;
		}
	}
}
