/*
 * Base for cell records that feed a CombatEntity into a CombatUnitCardCell. On each visual update,
 * after the base class, it copies the entity's grapple, stun, relation and hull onto the cell. It
 * marks the cell as attack or follow target by comparing the entity's ID with the game state's
 * targets.
 */
using MisaTix.Library.Entities;
using MisaTix.Unity;

public abstract class CombatUnitCardCellInfoBase<TData, TCell> : UnitCardCellInfoBase<TData, TCell> where TData : CombatEntity where TCell: CombatUnitCardCell
{
    protected CombatUnitCardCellInfoBase(UnityEngine.Transform prefab, TData data) : base(prefab, data)
    {
    }

    protected override void OnUpdateCellVisuals()
    {
        base.OnUpdateCellVisuals();
        // With no game state or no target, the flag is false.
        mCellInstance.isAttackTarget = TibProxy.gameState != null && TibProxy.gameState.MyAttackTarget != null && TibProxy.gameState.MyAttackTarget.ID == mCellData.ID;
        mCellInstance.isFollowTarget = TibProxy.gameState != null && TibProxy.gameState.MyFollowTarget != null && TibProxy.gameState.MyFollowTarget.ID == mCellData.ID;
        mCellInstance.isGrappled = mCellData.Grappled;
        mCellInstance.isStunned = mCellData.Stunned;
        mCellInstance.relationType = mCellData.Relation;
        mCellInstance.hull = mCellData.Hull;
        mCellInstance.maxHull = mCellData.MaxHull;

        // The cooldown is written only for the attack target. Other cells keep their old value,
        // which the cell ignores because its timer also requires isAttackTarget.
        if(mCellInstance.isAttackTarget)
        {
            var cdRemaining = TibProxy.gameState == null ? 0.0f : TibProxy.gameState.AttackCooldown.RemainingSeconds;
            mCellInstance.cooldownRemaining = cdRemaining;
        }
    }
}
