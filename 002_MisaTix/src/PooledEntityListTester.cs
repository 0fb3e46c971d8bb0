/*
 * Inspector context-menu helpers for exercising the entity list manager. They toggle each list's
 * active flag, open the settings dialog, and add random asteroids, NPCs or player ships to the
 * mock proxy's local entities. Update mirrors each list's item count and active flag into public
 * fields so they can be watched in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

using MisaTix.Library.Entities;
using MisaTix.Unity;
using MisaTix.Unity.UI;

public class PooledEntityListTester : MonoBehaviour
{
    public PooledEntityListManager listManager;

    public int countA;
    public int countB;
    public int countC;
    public int countD;

    public bool isActiveListA;
    public bool isActiveListB;
    public bool isActiveListC;
    public bool isActiveListD;
    
    /// <summary>
    /// Flips the manager's flag directly. Once the manager is initialized, its Update reassigns the
    /// flags from settings every frame, so a toggle holds only until then.
    /// </summary>
    [ContextMenu("Toggle List A")]
    public void ToggleListA()
    {
        listManager.isActiveListA = !listManager.isActiveListA;
    }

    [ContextMenu("Toggle List B")]
    public void ToggleListB()
    {
        listManager.isActiveListB = !listManager.isActiveListB;
    }

    [ContextMenu("Toggle List C")]
    public void ToggleListC()
    {
        listManager.isActiveListC = !listManager.isActiveListC;
    }

    [ContextMenu("Toggle List D")]
    public void ToggleListD()
    {
        listManager.isActiveListD = !listManager.isActiveListD;
    }

	[ContextMenu("Open Settings Window")]
	public void OpenSettings()
	{
		DialogManager.GetDialog<SettingsWindow>().Show();
	}

	[ContextMenu("Add Local Asteroid")]
	public void AddLocalAsteroid()
	{
		var entity = CreateEntity(EntityType.Asteroid);
		MockTibProxy.MockInstance.localEntities.AddEntity(entity);
	}

	/// <summary>
	/// Calls AddLocalNpc fifty times, each generating a separate random NPC.
	/// </summary>
	[ContextMenu("Add 50 Local Npcs")]
	public void AddLocalNpc50()
	{
		for (int i = 0; i < 50; i++)
		{
			AddLocalNpc(); 
		}
	}

	[ContextMenu("Add Local Npc")]
	public void AddLocalNpc()
	{
		var entity = CreateEntity(EntityType.Npc);
		MockTibProxy.MockInstance.localEntities.AddEntity(entity);
	}

	[ContextMenu("Add Local Player Ship")]
	public void AddLocalPlayerShip()
    {
		var entity = CreateEntity(EntityType.Ship);
		MockTibProxy.MockInstance.localEntities.AddEntity(entity);
	}

	/// <summary>
	/// Generates a random entity of the given type from the current game state. A ship is also
	/// placed at the mock game state's own location, and other types return null.
	/// </summary>
	private MisaTix.Library.Entities.Entity CreateEntity(MisaTix.Library.Entities.EntityType eType)
	{
		switch (eType)
		{
			case EntityType.Asteroid:
				return global::MisaTix.Unity.MockAsteroid.GenerateRandom(global::MisaTix.Unity.TibProxy.gameState);

			case EntityType.Ship:
				var ship = global::MisaTix.Unity.MockShip.GenerateRandom(global::MisaTix.Unity.TibProxy.gameState);
				ship.SetLocation(MisaTix.Unity.MockTibProxy.MockInstance.moqGameState.moqMyLoc);
				return ship;

			case EntityType.Npc:
				return global::MisaTix.Unity.MockNpc.GenerateRandom(global::MisaTix.Unity.TibProxy.gameState);

			default:
				return null;
		}
	}

	// Update is called once per frame
	void Update ()
    {
        // A list's data stays null until the manager's BindList assigns it; until then the count
        // keeps its previous value.
        if (listManager.listA.data != null)
        {
            countA = listManager.listA.data.Count;
        }

        if (listManager.listB.data != null)
        {
            countB = listManager.listB.data.Count;
        }

        if (listManager.listC.data != null)
        {
            countC = listManager.listC.data.Count;
        }

        if (listManager.listD.data != null)
        {
            countD = listManager.listD.data.Count;
        }

        isActiveListA = listManager.isActiveListA;
        isActiveListB = listManager.isActiveListB;
        isActiveListC = listManager.isActiveListC;
        isActiveListD = listManager.isActiveListD;
    }
}
