/*
 * Builds an 8 by 8 grid of map sections over many frames and then refreshes them once per frame
 * while the player is logged in and the map is initialized. Start launches the build coroutine,
 * and OnEnable subscribes to TibProxy location and disconnect events and starts the update loop.
 * The first location change after startup or a disconnect marks the map initialized, turns the
 * camera on and moves it to the player's sector; a disconnect clears that flag and resets every
 * section. It also spawns pooled player lists and countdown timers at sector positions and
 * converts between world and sector coordinates, with sector Y growing downward.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using MisaTix.Library.Client.Events;
using MisaTix.Unity.UI;
using UnityEngine;

namespace MisaTix.Unity.Map
{
  [RequireComponent(typeof(SectorMapController))]
  [AdvancedInspector.AdvancedInspector]
  public class SectorMap : PreInstantiatedSingleton<SectorMap>
  {
    #region Spawn Settings

    [AdvancedInspector.Inspect(0), AdvancedInspector.Group("Map Config", Priority = 10, Expandable = false)]
    public SectorMapController controller;

    [AdvancedInspector.Group("Map Config"), AdvancedInspector.Inspect(1)]
    public GameObject mapRoot;
    [AdvancedInspector.Group("Map Config"), AdvancedInspector.Inspect(2)]
    public int spriteSize;
    [AdvancedInspector.Group("Map Config"), AdvancedInspector.Inspect(3)]
    public float tileSize;
    [AdvancedInspector.Inspect(4), AdvancedInspector.Group("Map Config")]
    public float tileZ = 1.0f;
    [AdvancedInspector.Group("Map Config"), AdvancedInspector.Inspect(5)]
    public UIAtlas tileAtlas;
    [AdvancedInspector.Group("Map Config"), AdvancedInspector.Inspect(6)]
    public string[] mapLayers;
    [AdvancedInspector.Group("Map Config"), AdvancedInspector.Inspect(7)]
    public bool initializeSectorsOnStart = true;

    [AdvancedInspector.Inspect(0), AdvancedInspector.Group("Player List Config", Priority = 20, Expandable = false)]
    public Transform playerListPrefab;
    [AdvancedInspector.Group("Player List Config"), AdvancedInspector.Inspect(1)]
    public SpawnPool playerListPool;
    [AdvancedInspector.Group("Player List Config"), AdvancedInspector.Inspect(2)]
    public float playerListScale = 0.005f;
    [AdvancedInspector.Group("Player List Config"), AdvancedInspector.Inspect(3)]
    public Vector3 playerListOffset = Vector3.zero;

    [AdvancedInspector.Inspect(0), AdvancedInspector.Group("Timer Config", Priority = 30, Expandable = false)]
    public Transform countdownTimerPrefab;
    [AdvancedInspector.Group("Timer Config"), AdvancedInspector.Inspect(1)]
    public SpawnPool countdownTimerPool;
    [AdvancedInspector.Group("Timer Config"), AdvancedInspector.Inspect(2)]
    public float countdownTimerScale = 0.005f;
    [AdvancedInspector.Group("Timer Config"), AdvancedInspector.Inspect(3)]
    public Vector3 countdownTimerOffset = Vector3.zero;

    #endregion
    [HideInInspector]
    public float totalLoadTime;
    [HideInInspector]
    public float loadProgress; //The progress of the loading bar, from 0 to 1.
    /// <summary>
    /// Backing field for riftSpace; the build and update code read the property, not this field.
    /// </summary>
    private bool _riftSpace = false;
    /// <summary>
    /// A capacity of 64 matches the 8 by 8 sections that BuildSectorsCoroutine adds.
    /// </summary>
    private readonly List<MapSection> _sections = new List<MapSection>(64);
    /// <summary>
    /// Set by the first location-changed event and cleared on disconnect; the update loop skips all
    /// sections while it is false.
    /// </summary>
    private bool _isMapInitialized = false;
    /// <summary>
    /// Set when a build starts and not cleared in this class, so later build calls return at once.
    /// </summary>
    private bool _isBuildingMap = false;
    /// <summary>
    /// Keeps a second update loop from starting; OnDisable and disconnect clear it so a later
    /// OnEnable can start the loop again.
    /// </summary>
    private bool _mapupdateIsRunning = false;


    /// <summary>
    /// if true, rift space will be displayed on the map instead of normal sectors
    /// </summary>
    public bool riftSpace
    {
      get { return _riftSpace; }
      set
      {
        // The skybox is only told about real changes, so setting the same value twice costs
        // nothing.
        if (value != _riftSpace)
        {
          _riftSpace = value;

          if (SkyboxManager.Instance != null)
          {
            SkyboxManager.Instance.UpdateUniverseBackground(_riftSpace);
          }
        }
      }
    }

    /// <summary>
    /// Switch between viewing tile data in normal space, or rift space.
    /// </summary>
    public void ToggleUniverseView()
    {
      riftSpace = !_riftSpace;
    }

    public bool isInitialized { get { return this._isMapInitialized; } }

    public void WorldCoordsToSectorCoords(Vector3 worldCoords, out int localX, out int localY)
    {
      // The map's local Y axis points up while sector rows count downward, so Y is negated. With
      // tileSize 2, local (4, -6) rounds to sector (2, 3).
      var localCoords = this.transform.InverseTransformPoint(worldCoords);
      localX = Mathf.RoundToInt(localCoords.x / tileSize);
      localY = Mathf.RoundToInt(-localCoords.y / tileSize);
    }

    public Vector3 SectorCoordsToWorldCoords(int sectorX, int sectorY)
    {
      // Map coordinates keep Y positive; the sign flip to the downward layout happens here in
      // TransformPoint.
      var mapCoords = SectorCoordsToMapCoords(sectorX, sectorY);
      return transform.TransformPoint(mapCoords.x, -mapCoords.y, mapCoords.z);
    }

    public Vector3 SectorCoordsToMapCoords(int sectorX, int sectorY)
    {
      // The result's Z is 0. For example, sector (3, 2) with tileSize 0.5 gives (1.5, 1, 0).
      var localX = sectorX * tileSize;
      var localY = sectorY * tileSize;
      return new Vector3(localX, localY);
    }

    public void ReleasePlayerList(SectorPlayerList list)
    {
      playerListPool.Despawn(list.transform);
    }

    public SectorPlayerList BuildPlayerList(MapSector sector)
    {
      var worldPos = SectorCoordsToWorldCoords(sector.x, sector.y);

      // Spawned at the sector's world position under the pool's transform, so the offset below is
      // applied in the pool's local space.
      var plTransform = this.playerListPool.Spawn(playerListPrefab, worldPos, Quaternion.identity, playerListPool.transform);

      plTransform.localPosition += this.playerListOffset;
      // Scale is set on every spawn because pooled instances are reused and may keep earlier
      // values.
      plTransform.localScale = new Vector3(this.playerListScale, this.playerListScale, this.playerListScale);

      return plTransform.GetComponent<SectorPlayerList>();
    }

    public SectorCountdownTimer AcquireCountdownTimer(MapSector sector)
    {
      var worldPos = SectorCoordsToWorldCoords(sector.x, sector.y);

      var ctTransform = this.countdownTimerPool.Spawn(countdownTimerPrefab, worldPos, Quaternion.identity, countdownTimerPool.transform);



      // The offset is added after parenting, so it is measured in the pool's local space, not in
      // world units.
      ctTransform.localPosition += this.countdownTimerOffset;
      ctTransform.localScale = new Vector3(this.countdownTimerScale, this.countdownTimerScale, this.countdownTimerScale);

      return ctTransform.GetComponent<SectorCountdownTimer>();

    }

    public void ReleaseCountdownTimer(SectorCountdownTimer countdownTimer)
    {
      countdownTimerPool.Despawn(countdownTimer.transform);
    }



    #region UNITY METHODS

    private void RegisterEventHandlers()
    {
      // Removing before adding keeps a single subscription even if this runs more than once,
      // because delegates for the same method and target compare equal.
      TibProxy.Instance.onLocationChangedEvent -= new System.EventHandler<MisaTix.Library.Client.Events.LocationChangedEventArgs>(TibProxy_onLocationChangedEvent);
      TibProxy.Instance.onLocationChangedEvent += new System.EventHandler<MisaTix.Library.Client.Events.LocationChangedEventArgs>(TibProxy_onLocationChangedEvent);

      TibProxy.Instance.onDisconnectEvent -= new System.EventHandler<DisconnectEventArgs>(TibProxy_onDisconnectEvent);
      TibProxy.Instance.onDisconnectEvent += new System.EventHandler<DisconnectEventArgs>(TibProxy_onDisconnectEvent);
    }

    private void UnregisterEventHandlers()
    {
      TibProxy.Instance.onLocationChangedEvent -= new System.EventHandler<MisaTix.Library.Client.Events.LocationChangedEventArgs>(TibProxy_onLocationChangedEvent);

      TibProxy.Instance.onDisconnectEvent -= new System.EventHandler<DisconnectEventArgs>(TibProxy_onDisconnectEvent);
    }

    void TibProxy_onLocationChangedEvent(object sender, LocationChangedEventArgs e)
    {
      // Only the first location event after Start or a disconnect does this setup; later moves are
      // ignored here.
      if (_sections != null && !_isMapInitialized)
      {
        if (!controller.isCameraActive)
        {
          controller.isCameraActive = true;
        }

        _isMapInitialized = true;

        // The camera snaps to the sector before rift mode is set and the camera is moved to the
        // player's sector.
        controller.SnapToSector(TibProxy.gameState.MyLoc);
        riftSpace = TibProxy.gameState.MyLoc.Rift;
        controller.TranslateToPlayerSector(false);
      }
    }

    void TibProxy_onDisconnectEvent(object sender, DisconnectEventArgs e)
    {
      // Clearing _isMapInitialized stops section updates until the next location event sets the
      // map up again.
      _mapupdateIsRunning = false;
      _isMapInitialized = false;
      controller.isCameraActive = false;
      //reset all the sections (i.e. clear rendered contents)
      if (_sections != null)
      {
        for (int i = 0; i < _sections.Count; i++)
        {
          _sections[i].ResetState();
        }
      }
    }

    void Start()
    {
      controller = this.GetComponent<SectorMapController>();

      _isMapInitialized = false;
      loadProgress = 0f;
      totalLoadTime = 0f;
      riftSpace = false;
      controller.isCameraActive = false;
      if (this.initializeSectorsOnStart)
      {
        StartCoroutine(BuildSectorsCoroutine());
      }


    }

    void OnEnable()
    {
      // Clears coroutines on this component before the update loop is started fresh.
      StopAllCoroutines();
      RegisterEventHandlers();
      StartCoroutine(UpdateMapSectionsCoroutine());
    }

    void OnDisable()
    {
      UnregisterEventHandlers();

      // Clearing the flag lets the next OnEnable start a new update loop.
      _mapupdateIsRunning = false;
    }

    #endregion

    #region METHODS

    private IEnumerator BuildSectorsCoroutine()
    {
      if (_isBuildingMap)
      {
        yield break;
      }
      _isBuildingMap = true;

      yield return new WaitForEndOfFrame();

      // Sixty-four sections are built, each a 10 by 10 grid of tiles, so totalSize is 64.
      var mapSize = 8;
      var sectionSize = 10;
      var sectorMargin = Vector3.zero;
      var totalSize = mapSize * mapSize;
      var loaded = 0f;

      float loadTime = 0.0f;
      //temporary place to generate all the atlas uvs
      var builder = new SectorGeometryBuilder(tileAtlas, mapLayers, tileSize, spriteSize);

      yield return new WaitForEndOfFrame();
      // Tile geometry and atlas data must be ready before any MapSection.Create call uses the
      // builder.
      yield return StartCoroutine(builder.CreateSectorGeometryCoroutine());

      // Each section moves right by sectionSize * tileSize, and each new row starts again at the
      // left, one section height lower. With tileSize 1, section (2, 1) sits at local offset (20,
      // -10).
      var sectionPos = this.transform.localPosition;
      var idx = 0;
      for (var y = 0; y < mapSize; y++)
      {
        for (var x = 0; x < mapSize; x++)
        {
          //create a sector containing 10x10 grid of tiles
          var section = MapSection.Create(mapRoot, builder, sectionPos, sectorMargin, sectionSize, x, y);
          section.name = idx + " - " + section.name;
          _sections.Add(section);
          var mw = sectionSize * tileSize;
          sectionPos += new Vector3(mw, 0, 0);
          loaded++;

          // After 16 sections, loadProgress is 16 / 64 = 0.25; the float counter keeps the
          // division from truncating to zero.
          loadProgress = loaded / totalSize;
          // Yielding after each section spreads the build over 64 or more frames.
          yield return new WaitForEndOfFrame();
          idx++;
        }
        var my = -(y + 1) * (sectionSize * tileSize);
        sectionPos = this.transform.localPosition
          + new Vector3(0, my, 0);

        loadProgress = loaded / totalSize;
        // RealTime.deltaTime is added once per row of eight sections, not once per frame.
        loadTime += RealTime.deltaTime;
      }

      yield return new WaitForEndOfFrame();

      this.totalLoadTime = loadTime;

      {
        // After the map is built, control moves to the login scene when a SceneManager instance
        // exists.
        if (PreInstantiatedSingleton<SceneManager>.Instance != null)
        {
          PreInstantiatedSingleton<SceneManager>.Instance.GotoLoginScene();
        }

      }
    }

    IEnumerator UpdateMapSectionsCoroutine()
    {
      if (_mapupdateIsRunning)
      {
        yield break;
      }

      _mapupdateIsRunning = true;

      // The loop does not end on its own; it stops only when the component's coroutines are
      // stopped.
      while (true)
      {
        yield return new WaitForEndOfFrame();

        if (TibProxy.gameState != null)
        {
          if (TibProxy.gameState.IsLoggedIn)
          {
            if (_isMapInitialized)
            {
              if (controller)
              {
                // Sections are only updated while the map camera is enabled, and each one gets the
                // current riftSpace value.
                if (controller.mapCamera.enabled)
                {
                  for (int i = 0; i < _sections.Count; i++)
                  {
                    _sections[i].OnUpdate(riftSpace);
                  }
                }
              }
            }
          }
        }
      }
    }

    #endregion
  }
}
