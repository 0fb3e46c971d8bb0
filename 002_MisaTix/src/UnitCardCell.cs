/*
 * Drives the cards of a pooled scroll view of game entities. UnitCardCellBase is the pooled
 * widget: it shows a title and subtitle, recolors its sprite groups, and turns presses into click
 * or long-press callbacks. Info objects hold one Entity each and attach to a spawned cell through
 * BindCell and Unbind, wiring the cell's callbacks to the entity. UnitCardCellInfoCollection keeps
 * one info per entity ID plus a list in display order, and RefreshList brings both in line with a
 * new entity sequence while keeping infos for IDs that are still present. Per-frame flags let the
 * scroll view see when data was modified or reset.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

using MisaTix.Library;
using MisaTix.Library.Entities;
using MisaTix.Unity;
using MisaTix.Unity.UI;

/// <summary>
/// Pooled card widget: the scroll view calls OnSpawned and OnDespawned as the cell enters and
/// leaves the pool, and a bound info fills its labels and subscribes to onClick and onLongPress.
/// </summary>
[RequireComponent( typeof(UIWidget) )]
[RequireComponent( typeof(UISpriteColorGroupController) )]
[RequireComponent( typeof(UIWidgetDepthGroupController) )]
public class UnitCardCellBase : MonoBehaviour, IScrollViewCell
{
	#region Fields
	/// <summary>
	/// Press length in seconds, measured with RealTime.time, that splits a click from a long press.
	/// </summary>
	private const float _longPressDelay = 0.5f;

	public UIWidget widget;
	public UILabel titleLabel;
	public UILabel subTitleLabel;
	public int borderColorGroup;
	public int backgroundColorGroup;
	/// <summary>
	/// Minimum scroll momentum magnitude at which a touch-down only stops the list and does not
	/// count as a press.
	/// </summary>
	public float scrollStopThreshold = 0.01f;
	/// <summary>
	/// Callback lists run by OnPress; OnDespawned empties both so a reused cell keeps no handlers
	/// from its previous info.
	/// </summary>
	public System.Collections.Generic.List<EventDelegate> onClick;
	public System.Collections.Generic.List<EventDelegate> onLongPress;
	
	// Performance
	protected int mLastChangedFrameId;
	
	/// <summary>
	/// Cached colors let the setters skip SetColor when the value is unchanged; setting black first
	/// does not call SetColor.
	/// </summary>
	Color _borderColor = Color.black;
	Color _backgroundColor = Color.black;

	/// <summary>
	/// Set by OnDragStart or by a touch that stopped momentum; the next OnPress consumes it and
	/// fires no callback.
	/// </summary>
	private bool _cancelPress;
	protected UISpriteColorGroupController mSpriteColorGroupController;
	protected UIWidgetDepthGroupController mDepthGroupController;
	private bool _isPressed;
	private float _pressStart;
	private float _pressDelta;
	private Vector2 _dragDistance;
	/// <summary>
	/// Frame of the last OnSpawned; Update uses it to reveal the cell in that frame or the next.
	/// </summary>
	private int _spawnFrame;
	private UnitCardCellPooledScrollView _scrollView;
	#endregion

	#region Properties
	/// <summary>
	/// Label-backed text; reading without a label gives an empty string, and writing without a
	/// label is ignored.
	/// </summary>
	public string titleText
	{
		get
		{
			if (titleLabel != null)
				return titleLabel.text;
			return string.Empty;
		}
		set
		{
			if (titleLabel)
				titleLabel.text = value;
		}
	}

	public string subTitleText
	{
		get
		{
			if (subTitleLabel != null)
				return subTitleLabel.text;
			return string.Empty;
		}
		
		set
		{
			if (subTitleLabel)
				subTitleLabel.text = value;
		}
	}

	/// <summary>
	/// Half-size of the widget with zero depth, e.g. a 200x100 widget gives (100, 50, 0); infos use
	/// it for visibility tests.
	/// </summary>
	public Vector3 extents
	{
		get { return new Vector3(widget.width / 2f, widget.height / 2f, 0f); }
	}

	/// <summary>
	/// Write-only setter that pushes the color to the sprites in borderColorGroup through the color
	/// group controller.
	/// </summary>
	public Color borderColor
	{
		set
		{
			if (!(_borderColor == value))
			{
				_borderColor = value;

				mSpriteColorGroupController.SetColor(borderColorGroup, _borderColor);
			}
		}
	}

	public Color backgroundColor
	{
		set
		{
			if (!(_backgroundColor == value))
			{
				_backgroundColor = value;
				mSpriteColorGroupController.SetColor(backgroundColorGroup, _backgroundColor);
			}
		}
	}
	#endregion

	#region IScrollViewCell implementation
	public int orderId { get; set; }

	public int width
	{
		get { return widget.width; }
		set { widget.width = value;	}
	}

	public int height
	{
		get { return widget.height;	}
		set { widget.height = value; }
	}
	#endregion

	#region Virtual methods
	/// <summary>
	/// Clears both labels; called on spawn and when an info unbinds so stale text never shows on a
	/// reused cell.
	/// </summary>
	public virtual void ResetVisuals()
	{
		titleLabel.text = string.Empty;
		subTitleLabel.text = string.Empty;
	}

	/// <summary>
	/// Hook run every frame from Update; empty here so subclasses can animate or refresh per frame.
	/// </summary>
	public virtual void UpdateVisuals()
	{

	}
	#endregion

	#region MonoBehaviour implementation
	protected virtual void Awake()
	{
		mSpriteColorGroupController = GetComponent<UISpriteColorGroupController>();
		mDepthGroupController = GetComponent<UIWidgetDepthGroupController>();
	}

	/// <summary>
	/// Besides the per-frame hook, this polls an active press so a long press fires while the
	/// finger is still down, not only on release.
	/// </summary>
	void Update()
	{
		// OnSpawned sets alpha to 0, and the cell becomes visible again only in the spawn frame or
		// the one after.
		if (Time.frameCount <= _spawnFrame + 1)
			widget.alpha = 1f;
		
		UpdateVisuals();

		if (_isPressed)
		{
			_pressDelta = RealTime.time - _pressStart;

			// E.g. press at 10.0s, and at 10.6s the delta is 0.6 > 0.5, so OnPress(false) runs the
			// long-press branch and clears _isPressed; the real release later finds nothing
			// pressed and fires nothing.
			if (_pressDelta > _longPressDelay)
			{
				OnPress(false);
			}
		}
	}
	#endregion

	#region Private methods
	/// <summary>
	/// NGUI press handler, also called by Update for long presses. A touch-down while the list is
	/// still coasting stops the list and is then cancelled.
	/// </summary>
	void OnPress(bool isDown)
	{
		if (UICamera.currentTouch != null && UICamera.currentTouch.pressed != null)
			this.LogD("Current Touch Pressed: " + UICamera.currentTouch.pressed.name);
		this.LogD("UnitCardCellBase.OnPress - " + gameObject.name + " isDown: " + isDown);

		// Only a fresh touch-down on a list that is neither dragging nor scrolling is checked for
		// leftover momentum.
		if (isDown && (_cancelPress == false) && (_scrollView.isDragging == false) && (_scrollView.isScrolling == false))
		{
			// At the point of lift off on a drag start Once a cell is released, it's momentum should stop.
			if (_scrollView.currentMomentum.magnitude >= scrollStopThreshold)
			{
				_scrollView.currentMomentum = Vector3.zero;
				_cancelPress = true;
			}
		}

		// A cancelled press resets all press state and deselects, so neither callback runs for
		// this touch.
		if( _cancelPress ) {
			_isPressed=false;
			_cancelPress=false;
            _pressStart=float.MinValue;
			UICamera.selectedObject = null;
			return;
		}

		// Touch-down records the start time; Update and the release branch compare the elapsed
		// time with _longPressDelay.
		if(isDown) {
			_isPressed=true;
			_pressStart=RealTime.time;
			_pressDelta=0;
		} else if(_isPressed) {
			// A release before the delay is a click; otherwise it is a long press. Either callback
			// is skipped when more than one touch is active.
			if(_pressDelta < _longPressDelay) {
				if(EasyTouch.GetTouchCount() <= 1)
					EventDelegate.Execute(onClick);
				UICamera.selectedObject = null;
			} else {
				if(EasyTouch.GetTouchCount() <= 1)
					EventDelegate.Execute(onLongPress);
				UICamera.selectedObject = null;
			}
			_isPressed=false;
			_pressStart=0;
		}
	}

	/// <summary>
	/// A drag starting on the cell marks the press as cancelled, so lifting off after scrolling
	/// does not click.
	/// </summary>
	protected virtual void OnDragStart()
	{
		_cancelPress = true;
	}
	#endregion

	#region IScrollViewCell implementation
	/// <summary>
	/// Finds the owning scroll view and hides the widget until Update reveals it, which keeps stale
	/// content from flashing in the spawn frame.
	/// </summary>
	public virtual void OnSpawned()
	{
		_scrollView = NGUITools.FindInParents<UnitCardCellPooledScrollView>(transform);
		
		if (!_scrollView)
		{
			_scrollView = NGUITools.FindInParents<UnitCardCellPooledScrollView>(transform);
		}
		
		_spawnFrame = Time.frameCount;
		widget.alpha = 0f;
		
		ResetVisuals();
	}

	/// <summary>
	/// Returns the cell to a neutral state for the pool: origin position, hidden, no callbacks, and
	/// no press in progress.
	/// </summary>
	public virtual void OnDespawned()
	{
		// Reset WIDGET
		transform.localPosition = Vector3.zero;
		widget.alpha = 0f;
		
		// Unsubscribtions
		onClick.Clear();
		onLongPress.Clear();
		
		// float.MinValue keeps a stale time from looking like a recent press.
		_pressStart = float.MinValue;
		_pressDelta = float.MinValue;
		_isPressed = false;
		_cancelPress = false;
	}
	#endregion
}

/// <summary>
/// Layout record for one entity in the scroll view. It keeps a position and size even when no cell
/// is bound, so the view can place and test it before spawning one.
/// </summary>
public abstract class UnitCardCellInfoBase : IScrollViewCellInfo
{
	#region Properties
	public Transform cellPrefab { get; private set; }
	public bool isBound { get; private set; }

	public abstract Vector3 extents { get; }
	public abstract object cellData { get; }
	public abstract Type cellType { get; }
	public abstract int entityId { get; }
	public abstract Transform cellTransform { get; }
	
	private Vector3 _localPosition;
	
	/// <summary>
	/// The position is stored even while unbound, and it is copied to the cell transform when a
	/// cell is attached.
	/// </summary>
	public Vector3 localPosition
	{
		get
		{
			return _localPosition;
		}
		set
		{
			_localPosition = value;
			
			if (cellTransform != null)
			{
				cellTransform.localPosition = value;
			}
		}
	}
	#endregion
	
	#region Constructor
	protected UnitCardCellInfoBase(Transform prefab)
	{
		cellPrefab = prefab;
	}
	#endregion
	
	#region Public methods
	public void UpdateInfoState()
	{

	}
	
	/// <summary>
	/// True when either the max corner or the min corner lies in bounds; e.g. position (0,0) with
	/// extents (100,50) tests (100,50) and (-100,-50).
	/// </summary>
	public bool IsContainedIn(Bounds bounds)
	{
		return bounds.Contains(localPosition + extents) || bounds.Contains(localPosition - extents);
	}
	
	/// <summary>
	/// OnBind must run first, because it sets the instance behind cellTransform; only then can the
	/// stored position be applied.
	/// </summary>
	public void BindCell(Transform cellTrans)
	{
		OnBind(cellTrans);
		cellTransform.localPosition = _localPosition;
		isBound = true;
	}

	public void Unbind()
	{
		OnUnbind();
		isBound = false;
	}

	public abstract void UpdateCellVisuals();
	#endregion
	
	#region Abstract methods
	protected abstract void OnUnbind();
	protected abstract void OnBind(Transform cellTrans);
	#endregion
}

/// <summary>
/// Typed info linking an Entity to a cell component type; the entity's Title and SubTitle fill the
/// labels, and clicks go to the entity.
/// </summary>
public abstract class UnitCardCellInfoBase<TData, TCell> : UnitCardCellInfoBase
	where TData : Entity
	where TCell : UnitCardCellBase, IScrollViewCell
{
	#region Properties
	protected TData mCellData;
	protected TCell mCellInstance;
	private readonly TCell _cellPrefabComponent;

	public override Transform cellTransform
	{
		get
		{
			if (mCellInstance != null)
			{
				return mCellInstance.transform;
			}
			return null;
		}
	}

	public int lastUpdateFrameId { get; private set; }

	public override int entityId
	{
		get
		{
			if (mCellData == null)
			{
				return 0;
			}
			return mCellData.ID;
		}
	}

	public override object cellData
	{
		get
		{
			return mCellData;
		}
	}

	public override Type cellType
	{
		get
		{
			return typeof(TCell);
		}
	}

	/// <summary>
	/// While unbound, the size comes from the prefab's component, so layout can measure cards that
	/// have no cell yet.
	/// </summary>
	public override Vector3 extents
	{
		get
		{
			if (isBound)
			{
				return mCellInstance.extents;
			}
			else
			{
				return _cellPrefabComponent.extents;
			}
		}
	}
	#endregion
	
	#region Constructor
	/// <summary>
	/// Looks up the TCell component on the prefab once, for unbound extents.
	/// </summary>
	protected UnitCardCellInfoBase(Transform prefab, TData data) : base(prefab)
	{
		mCellData = data;
		_cellPrefabComponent = cellPrefab.GetComponent<TCell>();
	}
	#endregion
	
	#region Public methods
	/// <summary>
	/// Does nothing unless a cell is bound, so the collection can refresh every info each frame.
	/// </summary>
	public override void UpdateCellVisuals()
	{
		if (isBound)
		{
			OnUpdateCellVisuals();
		}
	}
	#endregion
	
	#region Protected methods
	/// <summary>
	/// Takes the cell's component, subscribes the entity handlers, and fills the labels right away.
	/// </summary>
	protected override void OnBind(Transform cellTrans)
	{
		mCellInstance = cellTrans.GetComponent<TCell>();
		
		EventDelegate.Add(mCellInstance.onClick, Entity_OnClick);
		EventDelegate.Add(mCellInstance.onLongPress, Entity_OnLongPress);
		
		OnUpdateCellVisuals();
	}
	
	/// <summary>
	/// Removes this info's handlers, then clears the labels and drops the instance so the cell can
	/// be reused.
	/// </summary>
	protected override void OnUnbind()
	{
		EventDelegate.Remove(mCellInstance.onClick, Entity_OnClick);
		EventDelegate.Remove(mCellInstance.onLongPress, Entity_OnLongPress);
		
		if (mCellInstance == null) 
			return;

		mCellInstance.ResetVisuals();
		mCellInstance = default(TCell);
	}
	
	/// <summary>
	/// Copies Title and SubTitle from the entity; subclasses can override this to show more fields.
	/// </summary>
	protected virtual void OnUpdateCellVisuals()
	{
		var toRet = mCellData.Title;
		mCellInstance.titleText = toRet;

		toRet = mCellData.SubTitle;
		mCellInstance.subTitleText = toRet;
	}
	#endregion
	
	#region Private methods
	private void Entity_OnClick()
	{
		mCellData.OnClick();
	}
	
	private void Entity_OnLongPress()
	{
		mCellData.OnLongPress();
	}
	#endregion
}

/// <summary>
/// Holds the entity-ID lookup of infos and a separate list in display order; the scroll view reads
/// values, first and last, and checks the frame flags.
/// </summary>
public class UnitCardCellInfoCollection : IPooledScrollViewCellInifoCollection<UnitCardCellInfoBase>
{
	#region Fields
	/// <summary>
	/// Both buffers are presized for 1000 entries; the entity buffers are scratch space for
	/// RefreshList and are emptied after each call.
	/// </summary>
	private readonly System.Collections.Generic.List<UnitCardCellInfoBase> _sortedCellInfos = new System.Collections.Generic.List<UnitCardCellInfoBase>(1000);
	private readonly System.Collections.Generic.Dictionary<int, UnitCardCellInfoBase> _cellInfoLookup = new System.Collections.Generic.Dictionary<int, UnitCardCellInfoBase>();
	
	private readonly System.Collections.Generic.List<Entity> _newSortedEntities = new System.Collections.Generic.List<Entity>(1000);
	private readonly System.Collections.Generic.Dictionary<int, Entity> _newSortedEntitiesLookup = new System.Collections.Generic.Dictionary<int, Entity>(1000);
	
	// Performance
	private int _dataResetFrame;
	private int _dataModifiedFrame;
	#endregion

	#region NGUI Prefabs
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
	#endregion
	
	#region Properties
	public int Count { get { return _sortedCellInfos.Count; } }
	public System.Collections.Generic.IEnumerable<UnitCardCellInfoBase> values { get { return _sortedCellInfos; } }
	public UnitCardCellInfoBase first { get { return _sortedCellInfos.FirstOrDefault(); } }
	public UnitCardCellInfoBase last { get { return _sortedCellInfos.LastOrDefault(); } }

	/// <summary>
	/// True only during the frame it was set in; assigning false has no effect.
	/// </summary>
	public bool dataWasReset
	{
		get
		{
			return _dataResetFrame == Time.frameCount;
		}
		private set
		{
			if (value)
			{
				_dataResetFrame = Time.frameCount;
			}
		}
	}
	public bool dataWasModified
	{
		get
		{
			return _dataModifiedFrame == Time.frameCount;
		}
		private set
		{
			if (value)
			{
				_dataModifiedFrame = Time.frameCount;
			}
		}
	}
	#endregion
	
	#region Public methos
	/// <summary>
	/// Refreshes every info in the lookup; the generic base only updates infos that are bound.
	/// </summary>
	public void UpdateInfoState()
	{
		foreach (var cellInfo in _cellInfoLookup.Values)
		{
			cellInfo.UpdateCellVisuals();
		}
	}
	
	/// <summary>
	/// Keyed by entityId, so a second info for an ID already present is ignored and nothing is
	/// marked modified.
	/// </summary>
	public void Add(UnitCardCellInfoBase cellInfo)
	{
		if (!_cellInfoLookup.ContainsKey(cellInfo.entityId))
		{
			_cellInfoLookup.Add(cellInfo.entityId, cellInfo);
			dataWasModified = true;
		}
	}

	public void Remove(UnitCardCellInfoBase cellInfo)
	{
		if (_cellInfoLookup.ContainsKey(cellInfo.entityId))
		{
			_cellInfoLookup.Remove(cellInfo.entityId);
			dataWasModified = true;
		}
	}
	
	/// <summary>
	/// Syncs with a new ordered entity sequence. Infos for missing IDs are removed, new IDs get
	/// infos, and existing infos stay as they are, along with any bound cell.
	/// </summary>
	public void RefreshList(System.Collections.Generic.IEnumerable<Entity> entities)
	{
		_newSortedEntities.Clear();
		_newSortedEntitiesLookup.Clear();
		
		_newSortedEntities.AddRange(entities);
		
		for (int i = 0; i < _newSortedEntities.Count; i++)
		{
			// Dictionary.Add throws if the sequence holds the same ID twice.
			_newSortedEntitiesLookup.Add( _newSortedEntities[i].ID, _newSortedEntities[i] );
		}
		
		var newCellInfoKeys = _newSortedEntitiesLookup.Keys.ToArray();
		var removedCellInfoKeys = _cellInfoLookup.Keys.ToArray();
		
		// Primero recorremos y eliminamos las que ya no existen...
		foreach (var removedKey in removedCellInfoKeys)
		{
			// Keys were copied to an array first, so removing from the lookup here does not
			// disturb the loop.
			if (!_newSortedEntitiesLookup.ContainsKey(removedKey))
			{
				Remove( _cellInfoLookup[removedKey] );
			}
		}
		
		// ...y finalmente insertamos los nuevos elementos
		foreach (var newKey in newCellInfoKeys)
		{
			if (!_cellInfoLookup.ContainsKey(newKey))
			{
				// CreateInfo gives null for unsupported entity types, and those entities get no
				// card.
				var cellInfo = CreateInfo( _newSortedEntitiesLookup[newKey] );
				if (cellInfo != null)
					Add( cellInfo );
			}
		}
		
		// Rebuilt from scratch after the lookup is final; e.g. input IDs 7, 3, 9 produce infos in
		// that order.
		_sortedCellInfos.Clear();
		
		// Una vez que tenemos las ultimas actualizaciones del Cache,
		// actualizamos las posiciones
		for (int i = 0; i < _newSortedEntities.Count; i++)
		{
			// After both passes the lookup holds every new ID of a supported type; others are
			// skipped. List order follows the order of the entities passed in.
			UnitCardCellInfoBase sortedInfo;
			if (_cellInfoLookup.TryGetValue( _newSortedEntities[i].ID, out sortedInfo ))
				_sortedCellInfos.Add( sortedInfo );
		}
		
		_newSortedEntities.Clear();
		_newSortedEntitiesLookup.Clear();
		
		dataWasModified = true;
	}
	
	/// <summary>
	/// Unbinds bound infos before dropping them, so their cells lose the entity handlers and
	/// labels; then it flags a reset, not a modification.
	/// </summary>
	public void Clear()
	{
		for (int i = 0; i < _cellInfoLookup.Count; i++)
		{
			var cellInfo = _cellInfoLookup.Values.ElementAt(i);
			if (cellInfo.isBound)
			{
				cellInfo.Unbind();
			}
		}
		
		_sortedCellInfos.Clear();
		_cellInfoLookup.Clear();
		
		dataWasReset = true;
	}
	#endregion
	
	#region Private methods
	/// <summary>
	/// Maps the entity type to an info subclass and its prefab; each cast assumes the entity is of
	/// the class that matches its Type.
	/// </summary>
	private UnitCardCellInfoBase CreateInfo(Entity entity)
	{
		switch (entity.Type)
		{
		case EntityType.Asteroid:
			{
				var data = (Asteroid)entity;
			    return new AsteroidUnitCardCellInfo(prefAsteroidCard, data);
			}
		// The three cargo kinds share one card prefab and one info type.
		case EntityType.Cargo_Item:
		case EntityType.Cargo_Resources:
		case EntityType.Cargo_Money:
			{
				var data = (CargoEntity)entity;
				return new CargoUnitCardCellInfo(prefCargoCard, data);
			}
		case EntityType.DefensePlatform:
			{
				var data = (DefensePlatform)entity;
				return new DefensePlatformUnitCardCellInfo(prefDefensePlatformCard, data);
			}
		case EntityType.Fighter:
			{
				var data = (Fighter)entity;
				return new FighterUnitCardCellInfo(prefFighterCard, data);
			}
		case EntityType.Garrison:
			{
				var data = (Garrison)entity;
				return new GarrisonUnitCardCellInfo(prefGarrisonCard, data);
			}
		case EntityType.Intradictor:
			{
				var data = (Intradictor)entity;
				return new IntradictorUnitCardCellInfo(prefIntradictorCard, data);
			}
		case EntityType.Mines:
			{
				var data = (Mines)entity;
				return new MinesUnitCardCellInfo(prefMinesCard, data);
			}
		case EntityType.Npc:
			{
				var data = (Npc)entity;
				return new NpcUnitCardCellInfo(prefNpcCard, data);
			}
		case EntityType.Planet:
			{
				var data = (Planet)entity;
				return new PlanetUnitCardCellInfo(prefPlanetCard, data);
			}
		case EntityType.Repair:
			{
				var data = (RepairDrone)entity;
				return new RepairDroneUnitCardCellInfo(prefRepairDroneCard, data);
			}
		case EntityType.Ship:
			{
				var data = (Ship)entity;
				return new PlayerShipUnitCardCellInfo(prefShipCard, data);
			}
		case EntityType.Starport:
			{
				var data = (StarPort)entity;
				return new StarPortUnitCardCellInfo(prefStarPortCard, data);
			}
		default:
			{
				return null;
			}
		}
	}
	#endregion
}
