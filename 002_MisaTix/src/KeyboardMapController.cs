/*
 * Each frame while the sector map's camera is enabled, this controller reads named Unity input
 * axes and turns them into map and game actions. Each action has a private last-frame flag and a
 * setter that compares the new reading with it, so most actions fire once, when the key is
 * released. Enter acts when pressed instead. Zoom calls ZoomIn or ZoomOut on every frame a zoom
 * key is held and ZoomEnd when it is released. MapZoomIn and MapZoomOut let other code drive zoom
 * and mask the MapZoom axis until MapZoomEnd. OnDisable drives every flag to false, which fires
 * the release action of any key still held.
 */
using System;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Entities;
using MisaTix.Unity;
using MisaTix.Unity.Map;
using MisaTix.Unity.UI;
using UnityEngine;

public class KeyboardMapController : PreInstantiatedSingleton<KeyboardMapController>
{
	/// <summary>
	/// One value per neighbouring sector; DoJump maps each to the matching neighbour of MyLoc.
	/// </summary>
	private enum JumpDirection
	{
		North,
		Northeast,
		East,
		Southeast,
		South,
		Southwest,
		West,
		Northwest
	}

	/// <summary>
	/// Passed unchanged to ZoomIn or ZoomOut on every frame a zoom key is held, not once per press.
	/// </summary>
	public float mapZoomDelta;

	/// <summary>
	/// The _isPressed fields hold the previous frame's reading; the setters compare against them to
	/// detect press and release edges.
	/// </summary>
	private bool _isPressedNorth;

	private bool _isPressedNortheast;

	private bool _isPressedEast;

	private bool _isPressedSoutheast;

	private bool _isPressedSouth;

	private bool _isPressedSouthwest;

	private bool _isPressedWest;

	private bool _isPressedNorthwest;

	private bool _isPressedMapZoomIn;

	private bool _isPressedMapZoomOut;

	private bool _isEnterPressed;

	private bool _isPressedJump;

	/// <summary>
	/// Set by MapZoomIn and MapZoomOut so Update stops reading the MapZoom axis; only MapZoomEnd
	/// clears it.
	/// </summary>
	private bool _overrideMapZoomAxis;

	/// <summary>
	/// Found in Start; Update does nothing while it is null or disabled, so these keys act only
	/// while the map camera is on.
	/// </summary>
	private Camera _mapCamera;

	private bool _isPressedBlackDollarRepair;

	private bool _isPressedMetalRepair;

	private bool _isPressedStarportRepair;

	private bool _isPressedEarthJump;

	private bool _isPressedCorpJump;

	private bool _isPressedRiftJump;

	private bool _isPressedUniverseQuickView;

	private bool _isPressedBlackDollarMenu;

	/// <summary>
	/// Wraps the component's enabled flag, so setting it false runs OnDisable and its release
	/// actions.
	/// </summary>
	public bool isEnabled
	{
		get
		{
			return base.enabled;
		}
		set
		{
			base.enabled = value;
		}
	}

	/// <summary>
	/// A new value is acted on only when it differs from the stored one, and only the release (true
	/// to false) jumps. For example, readings true, true, true, false over four frames give one
	/// jump, on the fourth frame. The other direction and action setters follow the same pattern.
	/// </summary>
	private bool isPressedNorth
	{
		set
		{
			if (value != _isPressedNorth)
			{
				if (!value)
				{
					DoJump(JumpDirection.North);
				}
				_isPressedNorth = value;
			}
		}
	}

	private bool isPressedNortheast
	{
		set
		{
			if (value != _isPressedNortheast)
			{
				if (!value)
				{
					DoJump(JumpDirection.Northeast);
				}
				_isPressedNortheast = value;
			}
		}
	}

	private bool isPressedEast
	{
		set
		{
			if (value != _isPressedEast)
			{
				if (!value)
				{
					DoJump(JumpDirection.East);
				}
				_isPressedEast = value;
			}
		}
	}

	private bool isPressedSoutheast
	{
		set
		{
			if (value != _isPressedSoutheast)
			{
				if (!value)
				{
					DoJump(JumpDirection.Southeast);
				}
				_isPressedSoutheast = value;
			}
		}
	}

	private bool isPressedSouth
	{
		set
		{
			if (value != _isPressedSouth)
			{
				if (!value)
				{
					DoJump(JumpDirection.South);
				}
				_isPressedSouth = value;
			}
		}
	}

	private bool isPressedSouthwest
	{
		set
		{
			if (value != _isPressedSouthwest)
			{
				if (!value)
				{
					DoJump(JumpDirection.Southwest);
				}
				_isPressedSouthwest = value;
			}
		}
	}

	public bool isPressedWest
	{
		set
		{
			if (value != _isPressedWest)
			{
				if (!value)
				{
					DoJump(JumpDirection.West);
				}
				_isPressedWest = value;
			}
		}
	}

	private bool isPressedNorthwest
	{
		set
		{
			if (value != _isPressedNorthwest)
			{
				if (!value)
				{
					DoJump(JumpDirection.Northwest);
				}
				_isPressedNorthwest = value;
			}
		}
	}

	/// <summary>
	/// ZoomEnd runs only when zoom in goes from held to released while zoom out is not held, so
	/// switching direction does not end the zoom. ZoomIn runs on every set with true, not just on
	/// the edge.
	/// </summary>
	private bool isPressedMapZoomIn
	{
		set
		{
			if (_isPressedMapZoomIn && !_isPressedMapZoomOut && !value)
			{
				PreInstantiatedSingleton<SectorMap>.Instance.controller.ZoomEnd();
			}
			_isPressedMapZoomIn = value;
			if (_isPressedMapZoomIn)
			{
				PreInstantiatedSingleton<SectorMap>.Instance.controller.ZoomIn(mapZoomDelta);
			}
		}
	}

	/// <summary>
	/// Mirror of isPressedMapZoomIn, with the two directions swapped.
	/// </summary>
	private bool isPressedMapZoomOut
	{
		set
		{
			if (_isPressedMapZoomOut && !_isPressedMapZoomIn && !value)
			{
				PreInstantiatedSingleton<SectorMap>.Instance.controller.ZoomEnd();
			}
			_isPressedMapZoomOut = value;
			if (_isPressedMapZoomOut)
			{
				PreInstantiatedSingleton<SectorMap>.Instance.controller.ZoomOut(mapZoomDelta);
			}
		}
	}

	/// <summary>
	/// Unlike the other keys, Enter acts on the press edge. It clears the NGUI selection, ends any
	/// zoom and opens the chat dialog.
	/// </summary>
	private bool isEnterPressed
	{
		set
		{
			if (_isEnterPressed != value)
			{
				_isEnterPressed = value;
				if (_isEnterPressed)
				{
					if (UICamera.selectedObject != null)
					{
						UICamera.selectedObject = null;
					}
					MapZoomEnd();
					DialogManager.ShowDialog<ChatDialog>(false);
				}
			}
		}
	}

	private bool isPressedJump
	{
		set
		{
			if (value != _isPressedJump)
			{
				if (!value)
				{
					CourseController course = TibProxy.gameState.Course;
					// With an empty course the Jump key does nothing; otherwise each release
					// toggles between paused and running.
					if (course.Count > 0)
					{
						if (course.Paused)
						{
							course.Resume();
						}
						else
						{
							course.Pause();
						}
					}
				}
				_isPressedJump = value;
			}
		}
	}

	private bool isPressedBlackDollarRepair
	{
		set
		{
			if (value != _isPressedBlackDollarRepair)
			{
				if (!value)
				{
					TibProxy.gameState.DoPurchase(PurchaseItem.FullRepair);
				}
				_isPressedBlackDollarRepair = value;
			}
		}
	}

	private bool isPressedMetalRepair
	{
		set
		{
			if (value != _isPressedMetalRepair)
			{
				if (!value)
				{
					// The cast throws InvalidCastException if MyShip is not a PlayerCombatEntity.
					TibProxy.gameState.DoRepair((PlayerCombatEntity)TibProxy.gameState.MyShip);
				}
				_isPressedMetalRepair = value;
			}
		}
	}

	private bool isPressedStarportRepair
	{
		set
		{
			if (value != _isPressedStarportRepair)
			{
				if (!value)
				{
					StarPort starPort = TibProxy.gameState.Local.StarPort;
					// Repairs only when the current location has a starport.
					if (starPort != null)
					{
						TibProxy.gameState.DoRepairWith(starPort);
					}
				}
				_isPressedStarportRepair = value;
			}
		}
	}

	private bool isPressedEarthJump
	{
		set
		{
			if (value != _isPressedEarthJump)
			{
				if (!value)
				{
					TibProxy.gameState.DoPurchase(PurchaseItem.EarthJump);
				}
				_isPressedEarthJump = value;
			}
		}
	}

	private bool isPressedCorpJump
	{
		set
		{
			if (value != _isPressedCorpJump)
			{
				if (!value)
				{
					TibProxy.gameState.DoPurchase(PurchaseItem.CorpJump);
				}
				_isPressedCorpJump = value;
			}
		}
	}

	private bool isPressedRiftJump
	{
		set
		{
			if (value != _isPressedRiftJump)
			{
				if (!value)
				{
					TibProxy.gameState.DoPurchase(PurchaseItem.RiftJump);
				}
				_isPressedRiftJump = value;
			}
		}
	}

	private bool isPressedUniverseQuickView
	{
		set
		{
			if (value != _isPressedUniverseQuickView)
			{
				if (!value)
				{
					PreInstantiatedSingleton<SectorMap>.Instance.ToggleUniverseView();
				}
				_isPressedUniverseQuickView = value;
			}
		}
	}

	private bool isPressedBlackDollarMenu
	{
		set
		{
			if (value != _isPressedBlackDollarMenu)
			{
				// Stored first: the dialog disables this controller, whose OnDisable sets this again.
				_isPressedBlackDollarMenu = value;
				if (!value)
				{
					DialogManager.ShowDialog<BlackDollarPurchasesDialog>(false);
				}
			}
		}
	}

	/// <summary>
	/// Zoom in is set before zoom out is cleared, so the zoom-out setter sees zoom in held and
	/// skips ZoomEnd. Going straight from zoom out to zoom in therefore sends no ZoomEnd between
	/// them.
	/// </summary>
	public void MapZoomIn()
	{
		isPressedMapZoomIn = true;
		isPressedMapZoomOut = false;
		_overrideMapZoomAxis = true;
	}

	/// <summary>
	/// Same ordering as MapZoomIn, mirrored, so switching from zoom in to zoom out does not send
	/// ZoomEnd.
	/// </summary>
	public void MapZoomOut()
	{
		isPressedMapZoomOut = true;
		isPressedMapZoomIn = false;
		_overrideMapZoomAxis = true;
	}

	/// <summary>
	/// Writes the fields directly rather than through the setters, so ZoomEnd is sent exactly once.
	/// Clearing the override lets Update read the MapZoom axis again.
	/// </summary>
	public void MapZoomEnd()
	{
		_overrideMapZoomAxis = false;
		_isPressedMapZoomOut = false;
		_isPressedMapZoomIn = false;
		PreInstantiatedSingleton<SectorMap>.Instance.controller.ZoomEnd();
	}

	private void Start()
	{
		// Takes the first Camera under the SectorMap instance; if there is none, Update never
		// reads input.
		_mapCamera = PreInstantiatedSingleton<SectorMap>.Instance.GetComponentInChildren<Camera>();
	}

	/// <summary>
	/// Any key still held when the controller is disabled gets its release action here, for example
	/// a jump north. Zoom out is cleared directly, so only a held zoom in sends ZoomEnd. Enter only
	/// resets, because it acts on press.
	/// </summary>
	private void OnDisable()
	{
		isPressedNorth = false;
		isPressedNortheast = false;
		isPressedEast = false;
		isPressedSoutheast = false;
		isPressedSouth = false;
		isPressedSouthwest = false;
		isPressedWest = false;
		isPressedNorthwest = false;
		isPressedMapZoomIn = false;
		_isPressedMapZoomOut = false;
		isPressedJump = false;
		isEnterPressed = false;
		isPressedBlackDollarRepair = false;
		isPressedMetalRepair = false;
		isPressedStarportRepair = false;
		isPressedEarthJump = false;
		isPressedCorpJump = false;
		isPressedRiftJump = false;
		isPressedUniverseQuickView = false;
		isPressedBlackDollarMenu = false;
	}

	private void Update()
	{
		if (!(_mapCamera == null) && _mapCamera.enabled)
		{
			isPressedNorth = Input.GetAxis("North") > 0f;
			isPressedNortheast = Input.GetAxis("Northeast") > 0f;
			isPressedEast = Input.GetAxis("East") > 0f;
			isPressedSoutheast = Input.GetAxis("Southeast") > 0f;
			isPressedSouth = Input.GetAxis("South") > 0f;
			isPressedSouthwest = Input.GetAxis("Southwest") > 0f;
			isPressedWest = Input.GetAxis("West") > 0f;
			isPressedNorthwest = Input.GetAxis("Northwest") > 0f;
			// One axis drives both zoom directions: positive means zoom in, negative means zoom
			// out, and zero releases both.
			if (!_overrideMapZoomAxis)
			{
				isPressedMapZoomIn = Input.GetAxis("MapZoom") > 0f;
				isPressedMapZoomOut = Input.GetAxis("MapZoom") < 0f;
			}
			isPressedJump = Input.GetAxis("Jump") > 0f;
			// Enter counts as pressed for keypad Enter, Return, or a frame whose typed text is
			// exactly Environment.NewLine.
			isEnterPressed = Input.GetKey(KeyCode.KeypadEnter) || Input.GetKey(KeyCode.Return) || Input.inputString == Environment.NewLine;
			isPressedBlackDollarRepair = Input.GetAxis("BlackDollar Repair") > 0f;
			isPressedMetalRepair = Input.GetAxis("Metal Repair") > 0f;
			isPressedStarportRepair = Input.GetAxis("Starport Repair") > 0f;
			isPressedEarthJump = Input.GetAxis("Earth Jump") > 0f;
			isPressedCorpJump = Input.GetAxis("Corp Jump") > 0f;
			isPressedRiftJump = Input.GetAxis("Rift Jump") > 0f;
			isPressedUniverseQuickView = Input.GetAxis("Universe Quick View") > 0f;
			isPressedBlackDollarMenu = Input.GetAxis("BlackDollar Menu") > 0f;
		}
	}

	/// <summary>
	/// Sets the course to the neighbouring sector in the given direction, then calls Resume so the
	/// course runs even if it was paused.
	/// </summary>
	private static void DoJump(JumpDirection direction)
	{
		IGameState gameState = TibProxy.gameState;
		switch (direction)
		{
		case JumpDirection.North:
			gameState.Course.Set(gameState.MyLoc.N);
			break;
		case JumpDirection.Northeast:
			gameState.Course.Set(gameState.MyLoc.NE);
			break;
		case JumpDirection.East:
			gameState.Course.Set(gameState.MyLoc.E);
			break;
		case JumpDirection.Southeast:
			gameState.Course.Set(gameState.MyLoc.SE);
			break;
		case JumpDirection.South:
			gameState.Course.Set(gameState.MyLoc.S);
			break;
		case JumpDirection.Southwest:
			gameState.Course.Set(gameState.MyLoc.SW);
			break;
		case JumpDirection.West:
			gameState.Course.Set(gameState.MyLoc.W);
			break;
		case JumpDirection.Northwest:
			gameState.Course.Set(gameState.MyLoc.NW);
			break;
		}
		gameState.Course.Resume();
	}
}
