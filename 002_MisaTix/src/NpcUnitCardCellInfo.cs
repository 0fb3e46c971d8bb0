using MisaTix.Library.Entities;
using UnityEngine;

/// <summary>
/// Cell info pairing an Npc with NpcUnitCardCell; logic lives in the base.
/// </summary>
public class NpcUnitCardCellInfo : CombatUnitCardCellInfoBase<Npc, NpcUnitCardCell>
{
    public NpcUnitCardCellInfo(Transform prefab, Npc data) : base(prefab, data)
    {
    }
}
