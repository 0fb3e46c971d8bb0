/*
 * Drives four entity-card scroll lists from the game state and the user's settings. Once the
 * proxy, game state and settings exist, each list gets its own data collection carrying the shared
 * card prefabs. From then on, Update copies each column's Enabled setting into the list's active
 * flag and combines the lists' scrolling into the static isScrolling. It also refreshes the active
 * lists from the matching local columns every second frame. Login and location-change events only
 * raise a flag, so the next refresh resets scroll positions. Handlers are attached in OnEnable and
 * detached in OnDestroy.
 */
using System;
using UnityEngine;
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;
using MisaTix.Library.Entities;
using MisaTix.Unity;
using MisaTix.Unity.Map;
using MisaTix.Unity.SettingsUI;
using MisaTix.Unity.UI;

public class PooledEntityListManager : MonoBehaviour
{
	#region Fields

	/// <summary>
	/// Shared by all instances and recomputed each Update: true when any enabled list reports
	/// scrolling; listIsScrolling mirrors it per instance.
	/// </summary>
	public static bool isScrolling;
	public bool listIsScrolling;

	// instance

	private static PooledEntityListManager _instance;

	// scroll lists

	public UnitCardCellPooledScrollView listA;
	public UnitCardCellPooledScrollView listB;
	public UnitCardCellPooledScrollView listC;
	public UnitCardCellPooledScrollView listD;

	// scaling component

	public EntityListScaler entityListScaler;

	// enabled states

	private bool _isActiveListA;
	private bool _isActiveListB;
	private bool _isActiveListC;
	private bool _isActiveListD;

	// data sources

	private UnitCardCellInfoCollection _listA_Data;
	private UnitCardCellInfoCollection _listB_Data;
	private UnitCardCellInfoCollection _listC_Data;
	private UnitCardCellInfoCollection _listD_Data;

	#region Prefab references

	/// <summary>
	/// BindList copies these into every list's collection, so all four lists share one prefab set.
	/// </summary>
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

	#endregion Prefab references


	/// <summary>
	/// Set only by a successful TryInitialize; until then Update does nothing but retry it.
	/// </summary>
	private bool _isInitialized;

	/// <summary>
	/// Consumed and cleared by the next throttled refresh.
	/// </summary>
	private bool _resetScrollPosition;

	/// <summary>
	/// Starts at 0, so the first refresh after initialization happens at once.
	/// </summary>
	private int _nextUpdateFrame;

	#endregion Fields

	#region Properties

	public PooledEntityListManager Instance
	{ get { return _instance; }  private set { _instance = value; } }

	/// <summary>
	/// Update assigns this every frame, so SetActive is called only when the GameObject's state
	/// differs. Only lists whose flag is true are refreshed.
	/// </summary>
	public bool isActiveListA
	{
		get { return _isActiveListA; }
		set
		{
			_isActiveListA = value;
			if (listA.gameObject.activeSelf != _isActiveListA)
			{
				listA.gameObject.SetActive(_isActiveListA);
			}
		}
	}

	public bool isActiveListB
	{
		get { return _isActiveListB; }
		set
		{
			_isActiveListB = value;
			if (listB.gameObject.activeSelf != _isActiveListB)
			{
				listB.gameObject.SetActive(_isActiveListB);
			}
		}
	}

	public bool isActiveListC
	{
		get { return _isActiveListC; }
		set
		{
			_isActiveListC = value;
			if (listC.gameObject.activeSelf != _isActiveListC)
			{
				listC.gameObject.SetActive(_isActiveListC);
			}
		}
	}

	public bool isActiveListD
	{
		get { return _isActiveListD; }
		set
		{
			_isActiveListD = value;
			if (listD.gameObject.activeSelf != _isActiveListD)
			{
				listD.gameObject.SetActive(_isActiveListD);
			}
		}
	}

	#endregion Properties

	#region Methods

	/// <summary>
	/// Builds a fresh collection holding all thirteen prefab references and makes it the view's
	/// data. The out parameter keeps the manager's own reference, which RefreshActiveLists fills
	/// later.
	/// </summary>
	private void BindList(UnitCardCellPooledScrollView view, out UnitCardCellInfoCollection data)
	{
		data = new UnitCardCellInfoCollection()
		{
			prefAsteroidCard = this.prefAsteroidCard,
			prefCapturePointCard = this.prefCapturePointCard,
			prefCargoCard = this.prefCargoCard,
			prefDefensePlatformCard = this.prefDefensePlatformCard,
			prefFighterCard = this.prefFighterCard,
			prefGarrisonCard = this.prefGarrisonCard,
			prefIntradictorCard = this.prefIntradictorCard,
			prefMinesCard = this.prefMinesCard,
			prefNpcCard = this.prefNpcCard,
			prefPlanetCard = this.prefPlanetCard,
			prefRepairDroneCard = this.prefRepairDroneCard,
			prefShipCard = this.prefShipCard,
			prefStarPortCard = this.prefStarPortCard
		};

		view.data = data;
	}

	/// <summary>
	/// Does nothing until the proxy instance, game state and settings all exist. It then binds all
	/// four lists, refreshes with a position reset and never runs its body again.
	/// </summary>
	private void TryInitialize()
	{
		if (_isInitialized == false && TibProxy.Instance != null && TibProxy.gameState != null && TibProxy.mySettings != null)
		{
			BindList(listA, out _listA_Data);
			BindList(listB, out _listB_Data);
			BindList(listC, out _listC_Data);
			BindList(listD, out _listD_Data);

			// Flags start false, so a fresh manager fills nothing here. The next Update copies the
			// settings and refreshes at once, because _nextUpdateFrame is still 0.
			RefreshActiveLists(TibProxy.gameState, true);

			_isInitialized = true;
		}
	}

	/// <summary>
	/// Removing each handler before adding it keeps one subscription when OnEnable runs more than
	/// once. An unassigned scaler is skipped.
	/// </summary>
	private void RegisterEventHandlers()
	{
		if (entityListScaler != null)
		{
			entityListScaler.onUpdateScale -= EntityListScaler_OnScaleChanged;
			entityListScaler.onUpdateScale += EntityListScaler_OnScaleChanged;
		}

		TibProxy.Instance.onLoginSuccessEvent -= TibProxy_OnLoginSuccessEventHandler;
		TibProxy.Instance.onLoginSuccessEvent += TibProxy_OnLoginSuccessEventHandler;

		TibProxy.Instance.onLocationChangedEvent -= TibProxy_OnLocationChangedEventHandler;
		TibProxy.Instance.onLocationChangedEvent += TibProxy_OnLocationChangedEventHandler;

		TibProxy.Instance.onDisconnectEvent -= TibProxy_OnDisconnectEventHandler;
		TibProxy.Instance.onDisconnectEvent += TibProxy_OnDisconnectEventHandler;

		PreInstantiatedSingleton<SectorMap>.Instance.controller.onScrollBegin -= SectorMap_OnScrollBeginEventHandler;
		PreInstantiatedSingleton<SectorMap>.Instance.controller.onScrollBegin += SectorMap_OnScrollBeginEventHandler;

		PreInstantiatedSingleton<SectorMap>.Instance.controller.onScrollEnd -= SectorMap_OnScrollEndEventHandler;
		PreInstantiatedSingleton<SectorMap>.Instance.controller.onScrollEnd += SectorMap_OnScrollEndEventHandler;
	}

	private void OnDestroy()
	{
		if (entityListScaler != null)
		{
			entityListScaler.onUpdateScale -= EntityListScaler_OnScaleChanged;
		}

		TibProxy.Instance.onLoginSuccessEvent -= TibProxy_OnLoginSuccessEventHandler;
		TibProxy.Instance.onLocationChangedEvent -= TibProxy_OnLocationChangedEventHandler;
		TibProxy.Instance.onDisconnectEvent -= TibProxy_OnDisconnectEventHandler;
		PreInstantiatedSingleton<SectorMap>.Instance.controller.onScrollBegin -= SectorMap_OnScrollBeginEventHandler;
		PreInstantiatedSingleton<SectorMap>.Instance.controller.onScrollEnd -= SectorMap_OnScrollEndEventHandler;
	}


	/// <summary>
	/// Only flags the reset; the refresh itself runs in Update.
	/// </summary>
	private void TibProxy_OnLoginSuccessEventHandler(object sender, LoginSuccessEventArgs e)
	{
		_resetScrollPosition = true;
	}

	private void TibProxy_OnLocationChangedEventHandler(object sender, LocationChangedEventArgs e)
	{
		_resetScrollPosition = true;
	}

	private void TibProxy_OnEntityArriveEventHandler(object sender, EntityArriveEventArgs e)
	{
	}

	private void TibProxy_OnEntityExitEventHandler(object sender, EntityExitEventArgs e)
	{
	}

	private void TibProxy_OnDisconnectEventHandler(object sender, DisconnectEventArgs e)
	{
	}

	private void SectorMap_OnScrollBeginEventHandler(object sender, EventArgs e)
	{
	}

	private void SectorMap_OnScrollEndEventHandler(object sender, EventArgs e)
	{
	}

	private void EntityListScaler_OnScaleChanged(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Column A feeds list A, B feeds B, and so on. Inactive lists keep their previous contents and
	/// resetPosition value.
	/// </summary>
	private void RefreshActiveLists(IGameState gameState, bool resetPosition)
	{
		if (isActiveListA)
		{
			_listA_Data.RefreshList(gameState.Local.ColumnA);
			listA.resetPosition = resetPosition;
		}

		if (isActiveListB)
		{
			_listB_Data.RefreshList(gameState.Local.ColumnB);
			listB.resetPosition = resetPosition;
		}

		if (isActiveListC)
		{
			_listC_Data.RefreshList(gameState.Local.ColumnC);
			listC.resetPosition = resetPosition;
		}

		if (isActiveListD)
		{
			_listD_Data.RefreshList(gameState.Local.ColumnD);
			listD.resetPosition = resetPosition;
		}
	}

	#endregion Methods

	#region Unity Event Functions

	private void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	private void Start()
	{
		if (_isInitialized == false) TryInitialize();
	}

	private void OnEnable()
	{
		RegisterEventHandlers();
	}

	// Update is called once per frame
	private void Update()
	{
		if (TibProxy.Instance == null || TibProxy.gameState == null) return;

		if (_isInitialized == false)
		{
			// The frame that initializes returns here, so flags and scrolling state first update
			// on the next frame.
			TryInitialize();
			return;
		}

		isActiveListA = TibProxy.mySettings.EntityList.ColumnA.Enabled;
		isActiveListB = TibProxy.mySettings.EntityList.ColumnB.Enabled;
		isActiveListC = TibProxy.mySettings.EntityList.ColumnC.Enabled;
		isActiveListD = TibProxy.mySettings.EntityList.ColumnD.Enabled;

		// && binds tighter than ||, so the unparenthesized last term still means list D is enabled
		// and scrolling.
		isScrolling = (isActiveListA && listA.isScrolling) || (isActiveListB && listB.isScrolling) || (isActiveListC && listC.isScrolling) || isActiveListD && listD.isScrolling;

		listIsScrolling = isScrolling;

		// A refresh at frame 10 schedules the next for frame 12. Frame 11 only updates flags and
		// scrolling state.
		if (_nextUpdateFrame <= Time.frameCount)
		{
			RefreshActiveLists(TibProxy.gameState, _resetScrollPosition);
			_resetScrollPosition = false;
			_nextUpdateFrame = Time.frameCount + 2;
		}
	}

	#endregion Unity Event Functions
}
