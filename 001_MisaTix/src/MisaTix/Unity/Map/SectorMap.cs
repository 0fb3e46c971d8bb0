/*
 * Builds a tiled sector map and keeps its sections updated. On Start it can build an 8x8 grid of
 * map sections, each 10x10 sectors, one section per frame, reporting loadProgress, and then
 * switches to the login scene. While the component is enabled, a coroutine runs once per frame and
 * calls OnUpdate on every section with the rift flag, but only when the player is logged in, the
 * map is initialized and the map camera is enabled. TibProxy events drive the state: the first
 * location change initializes the map and snaps the camera to the player, and a disconnect clears
 * that state and resets every section. Helper methods convert between world and sector coordinates
 * and place pooled player lists and countdown timers over sectors.
 */
using System.Collections;
using UnityEngine;
using MisaTix.Library;
using System.Collections.Generic;
using PathologicalGames;
using MisaTix.Unity.UI;
using MisaTix.Library.Client.Events;

namespace MisaTix.Unity.Map
{
	/// <summary>
	/// Start fetches this required component and overwrites any reference assigned in the
	/// inspector.
	/// </summary>
	[RequireComponent (typeof (SectorMapController))]
	[AdvancedInspector.AdvancedInspector]
	public class SectorMap : PreInstantiatedSingleton<SectorMap>
	{		
		[AdvancedInspector.Inspect(0)]
		[AdvancedInspector.Group("Map Config", Priority = 10, Expandable = false)]
		public SectorMapController controller;

		[AdvancedInspector.Group("Map Config")]
		[AdvancedInspector.Inspect(1)]
		public GameObject mapRoot;

		[AdvancedInspector.Group("Map Config")]
		[AdvancedInspector.Inspect(2)]
		public int spriteSize;

		[AdvancedInspector.Group("Map Config")]
		[AdvancedInspector.Inspect(3)]
		public float tileSize = 0f;

		[AdvancedInspector.Group("Map Config")]
		[AdvancedInspector.Inspect(4)]
		public float tileZ = 1.0f;

		[AdvancedInspector.Group("Map Config")]
		[AdvancedInspector.Inspect(5)]
		public UIAtlas tileAtlas;

		[AdvancedInspector.Group("Map Config")]
		[AdvancedInspector.Inspect(6)]
		public string[] mapLayers;

		[AdvancedInspector.Group("Player List Config", Priority = 20, Expandable = false)]
		[AdvancedInspector.Inspect(0)]
		public Transform playerListPrefab;

		[AdvancedInspector.Group("Player List Config")]
		[AdvancedInspector.Inspect(1)]
		public SpawnPool playerListPool;

		[AdvancedInspector.Group("Player List Config")]
		[AdvancedInspector.Inspect(3)]
		public Vector3 playerListOffset;

		[AdvancedInspector.Group("Player List Config")]
		[AdvancedInspector.Inspect(2)]
		public float playerListScale = 0.005f;

		[AdvancedInspector.Group("Timer Config", Priority = 30, Expandable = false)]
		[AdvancedInspector.Inspect(0)]
		public Transform countdownTimerPrefab;
		
		[AdvancedInspector.Group("Timer Config")]
		[AdvancedInspector.Inspect(1)]
		public SpawnPool countdownTimerPool;
		
		[AdvancedInspector.Group("Timer Config")]
		[AdvancedInspector.Inspect(3)]
		public Vector3 countdownTimerOffset;
		
		[AdvancedInspector.Group("Timer Config")]
		[AdvancedInspector.Inspect(2)]
		public float countdownTimerScale = 0.005f;
		
		[AdvancedInspector.Group("Map Config")]
		[AdvancedInspector.Inspect(7)]
		public bool initializeSectorsOnStart = true;
		
		[HideInInspector]
		public float totalLoadTime;
		
		[HideInInspector]
		public float loadProgress;

		/// <summary>
		/// Filled in row-major order, so a section's index is y*8+x; the capacity of 64 matches the
		/// 8x8 grid.
		/// </summary>
		private readonly List<MapSection> _sections = new List<MapSection> (64);
		private bool _riftSpace;
		private bool _isMapInitialized;
		private bool _isBuildingMap;
		private bool _mapupdateIsRunning;

		public bool riftSpace
		{
			get { return _riftSpace; }
			// SkyboxManager is notified only when the value actually changes.
			set
			{
				if (value != _riftSpace)
				{
					_riftSpace = value;
	
					if (SkyboxManager.Instance != null)
						SkyboxManager.Instance.UpdateUniverseBackground(_riftSpace);
				}
			}
		}
		
		public bool isInitialized
		{
			get { return _isMapInitialized; }
		}
		
		public void ToggleUniverseView()
		{
			riftSpace = !_riftSpace;
		}
		
		/// <summary>
		/// Y is negated because sector rows run downward in local space. Example with tileSize 2:
		/// local point (5,-3) gives localX=RoundToInt(2.5)=2 and localY=RoundToInt(1.5)=2, since
		/// Mathf.RoundToInt rounds halves to even.
		/// </summary>
		public void WorldCoordsToSectorCoords (Vector3 worldCoords, out int localX, out int localY)
		{
			Vector3 position = transform.InverseTransformPoint (worldCoords);
			localX = (int) Mathf.RoundToInt (position.x / tileSize);
			localY = (int) Mathf.RoundToInt (-position.y / tileSize);
		}

		/// <summary>
		/// This inverts WorldCoordsToSectorCoords. Example with tileSize 2: sector (3,4) gives map
		/// coords (6,8,0), and the point transformed to world space is local (6,-8,0).
		/// </summary>
		public Vector3 SectorCoordsToWorldCoords (int sectorX, int sectorY)
		{
			Vector3 local = SectorCoordsToMapCoords (sectorX, sectorY);
			return transform.TransformPoint (local.x, -local.y, local.z);
		}

		/// <summary>
		/// Map coordinates keep Y positive downward, and z is always 0.
		/// </summary>
		public Vector3 SectorCoordsToMapCoords (int sectorX, int sectorY)
		{
			float x = sectorX * tileSize;
			float y = sectorY * tileSize;
			return new Vector3 (x, y);
		}
		
		public void ReleasePlayerList(SectorPlayerList list)
		{
			playerListPool.Despawn(list.transform);
		}
		
		/// <summary>
		/// The list is spawned at the sector's world position and parented to the pool. The offset
		/// is then added in the parent's local space, and the scale is uniform. Return the list
		/// with ReleasePlayerList so it goes back to the same pool.
		/// </summary>
		public SectorPlayerList BuildPlayerList(MapSector sector)
		{
			Vector3 worldCoords = SectorCoordsToWorldCoords(sector.x, sector.y);

			Transform obj = playerListPool.Spawn(playerListPrefab, worldCoords, Quaternion.identity, playerListPool.transform);
			obj.localPosition += playerListOffset;
			obj.localScale = new Vector3(playerListScale, playerListScale, playerListScale);

			return obj.GetComponent<SectorPlayerList>();
		}
		
		/// <summary>
		/// Uses the same placement steps as BuildPlayerList, with the timer pool, offset and scale;
		/// pair each call with ReleaseCountdownTimer.
		/// </summary>
		public SectorCountdownTimer AcquireCountdownTimer(MapSector sector)
		{
			Vector3 worldCoords = SectorCoordsToWorldCoords(sector.x, sector.y);

			Transform obj = countdownTimerPool.Spawn(countdownTimerPrefab, worldCoords, Quaternion.identity, countdownTimerPool.transform);
			obj.localPosition += countdownTimerOffset;
			obj.localScale = new Vector3(countdownTimerScale, countdownTimerScale, countdownTimerScale);

			return obj.GetComponent<SectorCountdownTimer>();
		}
		
		public void ReleaseCountdownTimer(SectorCountdownTimer countdownTimer)
		{
			countdownTimerPool.Despawn(countdownTimer.transform);
		}

		/// <summary>
		/// Removing each handler before adding it leaves exactly one subscription, even if OnEnable
		/// runs more than once.
		/// </summary>
		private void RegisterEventHandlers()
		{
			TibProxy.Instance.onLocationChangedEvent -= TibProxy_onLocationChangedEvent;
			TibProxy.Instance.onLocationChangedEvent += TibProxy_onLocationChangedEvent;
			
			TibProxy.Instance.onDisconnectEvent -= TibProxy_onDisconnectEvent;
			TibProxy.Instance.onDisconnectEvent += TibProxy_onDisconnectEvent;
		}

		private void UnregisterEventHandlers()
		{
			TibProxy.Instance.onLocationChangedEvent -= TibProxy_onLocationChangedEvent;
			TibProxy.Instance.onDisconnectEvent -= TibProxy_onDisconnectEvent;
		}

		/// <summary>
		/// Only the first location change after startup or a disconnect has any effect. It
		/// activates the camera, snaps to the player's location, copies the rift flag and moves the
		/// view to the player. Later events are ignored until a disconnect clears
		/// _isMapInitialized.
		/// </summary>
		private void TibProxy_onLocationChangedEvent(object sender, LocationChangedEventArgs e)
		{
			if (_sections != null && !_isMapInitialized)
			{		
				if (!_isMapInitialized)
				{
					if (!controller.isCameraActive)
						controller.isCameraActive = true;
					
					_isMapInitialized = true;
					controller.SnapToSector(TibProxy.gameState.MyLoc);
					_riftSpace = TibProxy.gameState.MyLoc.Rift;
				}
				
				controller.TranslateToPlayerSector(false);
			}
		}
		
		/// <summary>
		/// Clearing these flags lets the next location change initialize the map again, and lets
		/// the next OnEnable start a new update loop.
		/// </summary>
		private void TibProxy_onDisconnectEvent(object sender, DisconnectEventArgs e)
		{
			_mapupdateIsRunning = false;
			_isMapInitialized = false;
			controller.isCameraActive = false;
			
			if (_sections != null)
			{
				for (int i = 0; i < _sections.Count; i++)
				{
					_sections[i].ResetState();
				}
			}
		}

		/// <summary>
		/// Unity calls OnEnable before Start, so the update loop is already running here. Setting
		/// riftSpace to false reaches the skybox only if the flag was previously true.
		/// </summary>
		private void Start ()
		{
			controller = GetComponent<SectorMapController>();

			_isMapInitialized = false;
			loadProgress = 0f;
			totalLoadTime = 0f;
			riftSpace = false;
			controller.isCameraActive = false;
			
			if (initializeSectorsOnStart)
			{
				StartCoroutine (BuildSectorsCoroutine ());
			}
		}
		
		/// <summary>
		/// StopAllCoroutines also stops a build that is still in progress, not only an older update
		/// loop.
		/// </summary>
		private void OnEnable()
		{
			StopAllCoroutines();
			RegisterEventHandlers();
			StartCoroutine (UpdateMapSectionsCoroutine ());
		}
		
		private void OnDisable()
		{
			UnregisterEventHandlers();
			_mapupdateIsRunning = false;
		}

		/// <summary>
		/// A second call while a build is in progress exits at once; the guard flag is not cleared
		/// after a build completes.
		/// </summary>
		private IEnumerator BuildSectorsCoroutine()
		{
			if (_isBuildingMap)
				yield break;
			
			_isBuildingMap = true;

			yield return new WaitForEndOfFrame();

	        //size of map in sections (1 section = 100 sectors)
			int mapSize = 8;
			
			//size of section in sectors
			int sectionSize = 10;

			//extra space between tiles
			Vector3 sectorMargin = Vector3.zero;
			
			// The number of sections, 64, used as the denominator of loadProgress.
			int totalSize = (mapSize*mapSize);
			
			float loaded = 0f;
			float loadTime = 0f;

			//create the game objects from all sprites in the atlas
			SectorGeometryBuilder sectorGeometryBuilder = new SectorGeometryBuilder (
				atlas: tileAtlas,
				layers: mapLayers,
				tileSize: tileSize,
				tileZ: spriteSize);
			
			yield return new WaitForEndOfFrame();
			
			//compute them, but wait a frame here to prevent timeouts
			yield return StartCoroutine(sectorGeometryBuilder.CreateSectorGeometryCoroutine());
				
			// Sections are placed left to right from the map's local position, each one section
			// width apart.
			Vector3 sectionPos = transform.localPosition;
			int idx = 0;
			
			for (int y = 0; y < mapSize; y++)
			{
				for (int x = 0; x < mapSize; x++)
				{
					MapSection section = MapSection.Create(
						parent: mapRoot,
						builder: sectorGeometryBuilder,
						position: sectionPos,
						sectorMargin: sectorMargin,
						sectionSize: sectionSize,
						idxX: x,
						idxY: y);

					section.name = idx + " - " + section.name;
				
					_sections.Add (section);

					// Example with tileSize 2: each section is 10*2=20 units wide.
					float width = sectionSize*tileSize;
					sectionPos += new Vector3 (width, 0f);
				
					//wait a frame after every section instantiation to prevent long lags
					loaded += 1f;
					// Example: after ten sections, loadProgress is 10/64, about 0.156.
					loadProgress = loaded/totalSize;
					
					yield return new WaitForEndOfFrame();
					idx++;
				}

				// Moves to the start of the next row: after row 0 with tileSize 2, height is -20
				// and X returns to the transform's local x.
				float height = -(y+1)*(sectionSize*tileSize);
				sectionPos = transform.localPosition + new Vector3(0, height, 0f);

				loadProgress = loaded/totalSize;
				// Adds one frame's delta per finished row.
				loadTime += RealTime.deltaTime;
			}
			
			//wait another frame after all static sections are instantiated
			yield return new WaitForEndOfFrame();

			totalLoadTime = loadTime;
			
	        //PreInstantiatedSingleton objects hang in the persistent scene...
	        //set to login to switch the scene after loading is finished
			if (SceneManager.Instance != null)
			{
	            SceneManager.Instance.GotoLoginScene();
			}
	    }

		private IEnumerator UpdateMapSectionsCoroutine ()
		{
			if (_mapupdateIsRunning)
				yield break;

			_mapupdateIsRunning = true;
		
			// The loop never exits; it ends only when StopAllCoroutines runs or the object is
			// disabled.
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
								if (controller.mapCamera.enabled)
								{
									for (int i = 0; i < _sections.Count; i++)
									{
										// Every section receives the same rift flag on each frame.
										_sections[i].OnUpdate(riftSpace);
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
