/*
 * Keeps the scroll-view entries for a changing set of entities, keyed by entity ID, plus a list in
 * the caller's display order. RefreshList takes the new entity sequence, drops entries whose IDs
 * disappeared, builds entries for new IDs through CreateInfo, which picks a prefab and entry class
 * by entity type, and rebuilds the ordered list. Kept entries are reused, so their bound cards
 * stay bound across refreshes. Clear unbinds bound entries and empties both structures.
 * dataWasReset and dataWasModified record a frame number and report true only during that frame,
 * so readers must check them in the same frame as the change.
 */
using System.Collections.Generic;
using System.Linq;
using MisaTix.Library.Entities;
using UnityEngine;

public class UnitCardCellInfoCollection : IPooledScrollViewCellInifoCollection<UnitCardCellInfoBase> {
    public Transform prefAsteroidCard;
    public Transform prefCapturePointCard;
    public Transform prefCargoCard;
    public Transform prefDefensePlatformCard;
    public Transform prefFighterCard;
    public Transform prefGarrisonCard;
    public Transform prefIntradictorCard;
    public Transform prefMinesCard;
    public Transform prefNpcCard;
    public Transform prefPlanetCard;
    public Transform prefRepairDroneCard;
    public Transform prefShipCard;
    public Transform prefStarPortCard;

    /// <summary>
    /// Entries in display order, rebuilt by each RefreshList; Count, values, first and last read
    /// this list rather than the lookup.
    /// </summary>
    private readonly List<UnitCardCellInfoBase> _sortedCellInfos = new List<UnitCardCellInfoBase>(1000);
    private readonly Dictionary<int, UnitCardCellInfoBase> _cellInfoLookup = new Dictionary<int, UnitCardCellInfoBase>();

    /// <summary>
    /// Scratch buffers reused by RefreshList and emptied both before and after use, so they hold
    /// nothing between calls.
    /// </summary>
    private readonly List<Entity> _newSortedEntities = new List<Entity>(1000);
    private readonly Dictionary<int, Entity> _newSortedEntitiesLookup = new Dictionary<int, Entity>(1000);

    private int _dataResetFrame;
    private int _dataModifiedFrame;

    #region IPooledScrollViewCellInifoCollection Members

    public int Count { get { return _sortedCellInfos.Count; } }

    public IEnumerable<UnitCardCellInfoBase> values { get { return _sortedCellInfos; } }
    public UnitCardCellInfoBase first { get { return _sortedCellInfos.FirstOrDefault(); } }
    public UnitCardCellInfoBase last { get { return _sortedCellInfos.LastOrDefault(); } }

    public bool dataWasReset {
        // After a Clear in frame 120 this is true throughout frame 120 and false from frame 121
        // on.
        get { return _dataResetFrame == Time.frameCount; }
        private set {
            if (value) {
                _dataResetFrame = Time.frameCount;
            }
        }
    }

    public bool dataWasModified {
        get { return _dataModifiedFrame == Time.frameCount; }
        private set {
            if (value) {
                _dataModifiedFrame = Time.frameCount;
            }
        }
    }

    public void UpdateInfoState() {
        // Every entry is asked, but only bound ones redraw.
        foreach (var cellInfo in _cellInfoLookup.Values) {
            cellInfo.UpdateCellVisuals();
        }
    }

    public void Add(UnitCardCellInfoBase cellInfo) {
        // An entry whose ID is already present is ignored and the modified flag is left unchanged.
        if (!_cellInfoLookup.ContainsKey(cellInfo.entityId)) {
            _cellInfoLookup.Add(cellInfo.entityId, cellInfo);

            dataWasModified = true;
        }
    }

    public void Remove(UnitCardCellInfoBase cellInfo) {
        if (_cellInfoLookup.ContainsKey(cellInfo.entityId)) {
            _cellInfoLookup.Remove(cellInfo.entityId);

            dataWasModified = true;
        }
    }

    public void RefreshList(IEnumerable<Entity> entities) {
        _newSortedEntities.Clear();

        _newSortedEntitiesLookup.Clear();

        _newSortedEntities.AddRange(entities);
        for (int i = 0; i < _newSortedEntities.Count; i++) {
            // Entity IDs in the input must be distinct, since Dictionary.Add throws on a repeated
            // key.
            _newSortedEntitiesLookup.Add(_newSortedEntities[i].ID, _newSortedEntities[i]);
        }

        // Keys are copied to arrays because Remove and Add change _cellInfoLookup, which cannot be
        // altered while its key collection is being enumerated.
        var newCellInfoLookups = _newSortedEntitiesLookup.Keys.ToArray();

        var cellInfoKeys = _cellInfoLookup.Keys.ToArray();

        foreach (var cellInfoKey in cellInfoKeys) {
            if (!_newSortedEntitiesLookup.ContainsKey(cellInfoKey)) {
                // Remove cellInfo
                Remove(_cellInfoLookup[cellInfoKey]);
            }
        }

        for (int i = 0; i < newCellInfoLookups.Length; i++) {
            var key = newCellInfoLookups[i];

            if (!_cellInfoLookup.ContainsKey(key)) {
                // Add cellInfo
                var entity = _newSortedEntitiesLookup[key];
                // Entity types without a case get null and no entry, so they are also left out of
                // the ordered list below.
                var info = CreateInfo(entity);
                if (info != null) {
                    Add(info);
                }
            }
        }

        // Old IDs {1, 2, 3} and new sequence [3, 5, 1]: entry 2 is removed, entry 5 is created,
        // and the list becomes the entries for 3, 5, 1 in that order.
        _sortedCellInfos.Clear();
        for (int i = 0; i < _newSortedEntities.Count; i++) {
            UnitCardCellInfoBase sortedInfo;
            if (_cellInfoLookup.TryGetValue(_newSortedEntities[i].ID, out sortedInfo)) {
                _sortedCellInfos.Add(sortedInfo);
            }
        }

        _newSortedEntities.Clear();
        _newSortedEntitiesLookup.Clear();

        // Set on every refresh, even when the entity set is unchanged.
        dataWasModified = true;
    }

    public void Clear() {
        for (int i = 0; i < _cellInfoLookup.Count; i++) {
            var cellInfo = _cellInfoLookup.Values.ElementAt(i);

            // Unbinding first removes the entries' handlers from their cards and resets the card
            // visuals before the entries are dropped.
            if (cellInfo.isBound) {
                cellInfo.Unbind();
            }
        }

        _sortedCellInfos.Clear();
        _cellInfoLookup.Clear();

        dataWasReset = true;
    }

    #endregion

    #region Private Members

    private UnitCardCellInfoBase CreateInfo(Entity entity) {
        // The three cargo types share one prefab and entry class; each cast relies on the entity's
        // Type matching its runtime class.
        switch (entity.Type) {
            case EntityType.ASTEROID: return new AsteroidUnitCardCellInfo(prefAsteroidCard, (Asteroid)entity);
            case EntityType.CARGO_ITEM:
            case EntityType.CARGO_MONEY:
            case EntityType.CARGO_RESOURCE: return new CargoUnitCardCellInfo(prefCargoCard, (CargoEntity)entity);
            case EntityType.DEFENSE_PLATFORM: return new DefensePlatformUnitCardCellInfo(prefDefensePlatformCard, (DefensePlatform)entity);
            case EntityType.FIGHTER: return new FighterUnitCardCellInfo(prefFighterCard, (Fighter)entity);
            case EntityType.GARRISON: return new GarrisonUnitCardCellInfo(prefGarrisonCard, (Garrison)entity);
            case EntityType.INTRADICTOR: return new IntradictorUnitCardCellInfo(prefIntradictorCard, (Intradictor)entity);
            case EntityType.MINES: return new MinesUnitCardCellInfo(prefMinesCard, (Mines)entity);
            case EntityType.NPC: return new NpcUnitCardCellInfo(prefNpcCard, (Npc)entity);
            case EntityType.PLANET: return new PlanetUnitCardCellInfo(prefPlanetCard, (Planet)entity);
            case EntityType.REPAIR_DRONE: return new RepairDroneUnitCardCellInfo(prefRepairDroneCard, (RepairDrone)entity);
            case EntityType.SHIP: return new PlayerShipUnitCardCellInfo(prefShipCard, (Ship)entity);
            case EntityType.STARPORT: return new StarPortUnitCardCellInfo(prefStarPortCard, (StarPort)entity);
            default: return null;
        }
    }

    #endregion
}
