/*
 * Drives the map display of one grid cell. Each OnUpdate picks the sector at (x, y) from normal or
 * rift space and pushes named layers onto the cell's layer state. It then commits that state, so
 * the state can report whether the set of visible layers changed. Context shared by every cell
 * (game state, location, player, corporation, alliance, course) lives in static fields.
 * SetGlobalState refreshes those fields at most once per frame, and any cell whose lookup fails
 * skips its update. The cell also takes a player-name list and a countdown label from the
 * SectorMap singleton while its sector needs them, and releases them afterwards.
 */
using System.Linq;
using MisaTix.Library.Entities;
using MisaTix.Unity.UI;
using UnityEngine;
using MisaTix.Library;
using MisaTix.Library.Client;
using AdvancedInspector;

namespace MisaTix.Unity.Map
{
    /// <summary>
    /// One instance per grid cell, created only through Build so that each cell gets its own layer
    /// state from the geometry builder.
    /// </summary>
    [AdvancedInspector]
    public class MapSector
    {
        // Used by SetGlobalState() to determine whether to recalcuate globals this frame, or assume they're already valid.
        private static int _globalStateChangeFrame = int.MinValue; // Initialize to int min value.
        /// <summary>
        /// True only when the last SetGlobalState found an initialized map, a game state, a player
        /// and a location. While it is false, OnUpdate returns early and the statics below may be
        /// null or left over from an earlier frame.
        /// </summary>
        private static bool _globalStateValid;
        /// <summary>
        /// Static per-player context shared by every MapSector, filled together by SetGlobalState
        /// so each cell compares its sector against the same snapshot.
        /// </summary>
        private static IGameState _gameState;
        private static Sector _myLoc;
        private static ClientPlayer _myPlayer;
        private static ClientCorporation _myCorp;
        private static ClientAlliance _myAlliance;
        private static CourseController _course;

        /// <summary>
        /// Grid coordinates, used as the two indexes into Map.NormalSpace or Map.RiftSpace.
        /// </summary>
        public readonly int x;
        public readonly int y;
        /// <summary>
        /// Re-read on each valid OnUpdate and null after ResetState; the Update helpers below
        /// dereference it, so they run only after OnUpdate has set it.
        /// </summary>
        private Sector _sector;

        /// <summary>
        /// Pooled UI objects held only while this sector needs them; the player list is tested with
        /// Unity's bool conversion, so a destroyed object also counts as absent.
        /// </summary>
        private SectorPlayerList _playerList;
        private SectorCountdownTimer _countdownTimer;
        private readonly IMapNodeLayerState _layerState;

        /// <summary>
        /// Values read straight from the layer state; a caller can compare lastLayerStateChangeId
        /// between frames to learn whether visibleLayers has to be rebuilt.
        /// </summary>
        public int layerCount { get { return _layerState.layerCount; } }
        public int lastLayerStateChangeId { get { return _layerState.lastChangedId; } }
        public string[] visibleLayers { get { return _layerState.GetLayerStack(); } }

        private MapSector(int sectorX, int sectorY, IMapNodeLayerState layerStateInstance)
        {
            x = sectorX;
            y = sectorY;
            _layerState = layerStateInstance;
        }

        /// <summary>
        /// The builder supplies the layer state, which ties this cell's layer indexes to the
        /// builder's layer list.
        /// </summary>
        public static MapSector Build(IMapNodeGeometryBuilder builder, int sectorX, int sectorY)
        {
            return new MapSector(sectorX, sectorY, builder.GetLayerStateInstance());
        }

        /// <summary>
        /// Resolves the shared context in dependency order: map, then game state, then player, then
        /// location. The player is needed before its corporation and alliance can be read.
        /// </summary>
        private static void SetGlobalState()
        {
            // Skip if already up to date
            if (_globalStateChangeFrame == Time.frameCount)
            {
                return;
            }
            
            // The frame is stamped before the checks, so a failed lookup is not retried by the
            // other cells in the same frame; all of them see the invalid state until the next
            // frame.
            _globalStateChangeFrame = Time.frameCount;

            if (PreInstantiatedSingleton<SectorMap>.Instance == null || !PreInstantiatedSingleton<SectorMap>.Instance.isInitialized)
            {
                _globalStateValid = false;
                return;
            }

            _gameState = TibProxy.gameState;
            if (_gameState == null)
            {
                _globalStateValid = false;
                return;
            }

            _myPlayer = _gameState.MyPlayer;
            if (_myPlayer == null)
            {
                _globalStateValid = false;
                return;
            }

            _myLoc = _gameState.MyLoc;
            if (_myLoc == null)
            {
                _globalStateValid = false;
                return;
            }

            // Corporation and alliance may be null here; UpdateTileLayer treats a null value as
            // not owning the sector.
            _course = _gameState.Course;
            _myCorp = _myPlayer.MyCorporation;
            _myAlliance = _myPlayer.MyAlliance;

            _globalStateValid = true;
        }

        /// <summary>
        /// Returns the player list to the pool and clears the layer state. It also wipes the shared
        /// static cache, which affects every MapSector, not just this one.
        /// </summary>
        public void ResetState()
        {
            if (_playerList)
            {
                PreInstantiatedSingleton<SectorMap>.Instance.playerListPool.Despawn(_playerList.transform);
                _playerList = null;
            }

            // Setting the stamp to int.MinValue makes the next SetGlobalState recompute even if it
            // runs in the same frame. Because validity is false, the alliance and course left in
            // their fields are not read before they are overwritten.
            _globalStateChangeFrame = int.MinValue;
            _globalStateValid = false;
            _gameState = null;
            _myLoc = null;
            _myPlayer = null;
            _myCorp = null;
            _layerState.ResetState();
            _sector = null;
        }

        /// <summary>
        /// Keeps the player list alive exactly while the sector has players and refreshes its names
        /// on every update. When the sector empties, the list goes back to SectorMap and the field
        /// is cleared.
        /// </summary>
        private void UpdatePlayerList(bool sectorContainsPlayers)
        {
            if (sectorContainsPlayers)
            {
                if (!_playerList)
                {
                    _playerList = PreInstantiatedSingleton<SectorMap>.Instance.BuildPlayerList(this);
                }

                _playerList.UpdatePlayerNames(_sector.Players);
            }
            else if (_playerList != null)
            {
                // Need to remove playerList
                PreInstantiatedSingleton<SectorMap>.Instance.ReleasePlayerList(_playerList);
                _playerList = null;
            }
        }

        /// <summary>
        /// Keeps a countdown label only while StatusTimeSeconds is positive, writing the whole
        /// number as text, for example 42 becomes "42". When the value reaches zero or below, the
        /// label is released.
        /// </summary>
        private void UpdateCountdownTimer()
        {
            if (_countdownTimer != null && _sector.StatusTimeSeconds <= 0)
            {
                PreInstantiatedSingleton<SectorMap>.Instance.ReleaseCountdownTimer(_countdownTimer);
                _countdownTimer = null;
            }
            else if (_sector.StatusTimeSeconds > 0)
            {
                if (_countdownTimer == null)
                {
                    _countdownTimer = PreInstantiatedSingleton<SectorMap>.Instance.AcquireCountdownTimer(this);
                }

                _countdownTimer.text = _sector.StatusTimeSeconds.ToString();
            }
        }

        /// <summary>
        /// Adds one invasion overlay for the three invader statuses; any other status adds nothing.
        /// </summary>
        private void UpdateInvasionLayer()
        {
            switch (_sector.Status)
            {
                case SectorStatus.PIRATE:
                    _layerState.PushLayer("map_invasion_pirate");
                    break;
                case SectorStatus.WYRD:
                    _layerState.PushLayer("map_invasion_wyrd");
                    break;
                case SectorStatus.HETEROCLITE:
                    _layerState.PushLayer("map_invasion_heteroclite");
                    break;
                default: 
                    return;
            }
        }

        /// <summary>
        /// For each of the eight neighbours that exists, pushes a connector line toward it. The
        /// "_on" variant is used only when this sector is on the course and the neighbour is on the
        /// course or is the player's location. Example: with the player at A and the course A→B→C,
        /// sector B lights its lines toward A and C, while its lines toward other neighbours stay
        /// plain.
        /// </summary>
        private void UpdateConnectorLayers(bool isSectorInCourse)
        {
            // Unexplored sectors get no connector lines at all.
            if (_sector.Visibility == SectorVisibility.Unexplored)
            {
                return;
            }

            if (_sector.N != null)
            {
                if (isSectorInCourse && (_course.IsInCourse(_sector.N) || _myLoc.Equals(_sector.N)))
                {
                    _layerState.PushLayer("map_line_n_on");
                }
                else
                {
                    _layerState.PushLayer("map_line_n");
                }
            }

            if (_sector.NE != null)
            {
                if (isSectorInCourse && (_course.IsInCourse(_sector.NE) || _myLoc.Equals(_sector.NE)))
                {
                    _layerState.PushLayer("map_line_ne_on");
                }
                else
                {
                    _layerState.PushLayer("map_line_ne");
                }
            }

            if (_sector.E != null)
            {
                if (isSectorInCourse && (_course.IsInCourse(_sector.E) || _myLoc.Equals(_sector.E)))
                {
                    _layerState.PushLayer("map_line_e_on");
                }
                else
                {
                    _layerState.PushLayer("map_line_e");
                }
            }

            if (_sector.SE != null)
            {
                if (isSectorInCourse && (_course.IsInCourse(_sector.SE) || _myLoc.Equals(_sector.SE)))
                {
                    _layerState.PushLayer("map_line_se_on");
                }
                else
                {
                    _layerState.PushLayer("map_line_se");
                }
            }

            if (_sector.S != null)
            {
                if (isSectorInCourse && (_course.IsInCourse(_sector.S) || _myLoc.Equals(_sector.S)))
                {
                    _layerState.PushLayer("map_line_s_on");
                }
                else
                {
                    _layerState.PushLayer("map_line_s");
                }
            }

            if (_sector.SW != null)
            {
                if (isSectorInCourse && (_course.IsInCourse(_sector.SW) || _myLoc.Equals(_sector.SW)))
                {
                    _layerState.PushLayer("map_line_sw_on");
                }
                else
                {
                    _layerState.PushLayer("map_line_sw");
                }
            }

            if (_sector.W != null)
            {
                if (isSectorInCourse && (_course.IsInCourse(_sector.W) || _myLoc.Equals(_sector.W)))
                {
                    _layerState.PushLayer("map_line_w_on");
                }
                else
                {
                    _layerState.PushLayer("map_line_w");
                }
            }

            if (_sector.NW != null)
            {
                if (isSectorInCourse && (_course.IsInCourse(_sector.NW) || _myLoc.Equals(_sector.NW)))
                {
                    _layerState.PushLayer("map_line_nw_on");
                }
                else
                {
                    _layerState.PushLayer("map_line_nw");
                }
            }
        }

        /// <summary>
        /// Maps the twenty asteroid classes to five material layers, so size does not change the
        /// sprite. NULL and any class not listed add nothing.
        /// </summary>
        private void UpdateAsteroidLayer()
        {
            if (_sector.Asteroid != AsteroidClass.NULL)
            {
                switch (_sector.Asteroid)
                {
                    case AsteroidClass.SMALL_DARKMATTER:
                    case AsteroidClass.MEDIUM_DARKMATTER:
                    case AsteroidClass.LARGE_DARKMATTER:
                    case AsteroidClass.VERYLARGE_DARKMATTER:
                        _layerState.PushLayer("map_asteroid_darkmatter");
                        break;
                    case AsteroidClass.SMALL_ICE:
                    case AsteroidClass.MEDIUM_ICE:
                    case AsteroidClass.LARGE_ICE:
                    case AsteroidClass.VERYLARGE_ICE:
                        _layerState.PushLayer("map_asteroid_ice");
                        break;
                    case AsteroidClass.SMALL_METAL:
                    case AsteroidClass.MEDIUM_METAL:
                    case AsteroidClass.LARGE_METAL:
                    case AsteroidClass.VERYLARGE_METAL:
                        _layerState.PushLayer("map_asteroid_metal");
                        break;
                    case AsteroidClass.SMALL_RADIOACTIVE:
                    case AsteroidClass.MEDIUM_RADIOACTIVE:
                    case AsteroidClass.LARGE_RADIOACTIVE:
                    case AsteroidClass.VERYLARGE_RADIOACTIVE:
                        _layerState.PushLayer("map_asteroid_radioactive");
                        break;
                    case AsteroidClass.SMALL_ROCK:
                    case AsteroidClass.MEDIUM_ROCK:
                    case AsteroidClass.LARGE_ROCK:
                    case AsteroidClass.VERYLARGE_ROCK:
                        _layerState.PushLayer("map_asteroid_rock");
                        break;
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Both the pre-engagement and engaged statuses show the same engagement overlay.
        /// </summary>
        private void UpdateEngagementLayer()
        {
            if (_sector.Status == SectorStatus.PRE_ENGAGE || _sector.Status == SectorStatus.ENGAGED)
            {
                _layerState.PushLayer("map_engagement");
            }
        }

        /// <summary>
        /// With players present, the border is blue if any player is a friend and red otherwise.
        /// Without players, Encountered sectors get grey, Explored sectors under invasion get red,
        /// and every other case gets no border.
        /// </summary>
        private void UpdateBorderLayer(bool hasPlayers)
        {
            if (hasPlayers)
            {
                if (_sector.Players.Any((p) => p.Relation == RelationType.FRIEND))
                {
                    _layerState.PushLayer("map_border_blue");
                }
                else
                {
                    _layerState.PushLayer("map_border_red");
                }
            }
            else
            {
                switch (_sector.Visibility)
                {
                    case SectorVisibility.Encountered:
                        _layerState.PushLayer("map_border_grey");
                        break;
                    case SectorVisibility.Explored:
                        switch (_sector.Status)
                        {
                            case SectorStatus.PIRATE:
                            case SectorStatus.WYRD:
                            case SectorStatus.HETEROCLITE:
                                _layerState.PushLayer("map_border_red");
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Ownership colours the tile, and alliance ownership is checked before corporation
        /// ownership. The tile is orange when the owner is the player's own alliance or
        /// corporation. It is red when the owner is someone else or the player has none. Unowned
        /// sectors are coloured by their class.
        /// </summary>
        private void UpdateTileLayer()
        {
            // Only Explored sectors get tiled.
            if (_sector.Visibility != SectorVisibility.Explored)
            {
                return;
            }

            if (_sector.Alliance != null)
            {
                if (_myAlliance == null || !_myAlliance.Equals(_sector.Alliance))
                {
                    _layerState.PushLayer("map_sector_red");
                }
                else
                {
                    _layerState.PushLayer("map_sector_orange");
                }
            }
            else if (_sector.Corporation != null)
            {
                if (_myCorp == null || !_myCorp.Equals(_sector.Corporation))
                {
                    _layerState.PushLayer("map_sector_red");
                }
                else
                {
                    _layerState.PushLayer("map_sector_orange");
                }
            }
            else
            {
                switch (_sector.Class)
                {
                    case SectorClass.PROTECTED:
                        _layerState.PushLayer("map_sector_blue");
                        break;
                    case SectorClass.NEUTRAL:
                        _layerState.PushLayer("map_sector_grey");
                        break;
                    case SectorClass.CONTESTED:
                        _layerState.PushLayer("map_sector_black");
                        break;
                }
            }
        }

        /// <summary>
        /// Builds this frame's full layer set from scratch and commits it. Pushes only set flags,
        /// so the order of the helper calls does not affect which layers end up visible.
        /// </summary>
        private void UpdateLayerState()
        {
            var isCurrentLocation = _myLoc.Equals(_sector);
            // A sector counts as in course only while the course is non-empty; the current
            // location joins the course highlight only in that case.
            var isSectorInCourse = _gameState.Course.Count > 0 && (isCurrentLocation || _course.IsInCourse(_sector));
            var sectorContainsPlayers = _sector.PlayerCount > 0;

            UpdatePlayerList(sectorContainsPlayers);
            UpdateCountdownTimer();

            // For unexplored sectors only three kinds of information are shown: the alliance's
            // planet, the player border and the garrison. Connectors, tiles, course marks and
            // overlays are left out.
            if (_sector.Visibility == SectorVisibility.Unexplored)
            {
                // Show alliances in unexplored sectors.
                if (_sector.Alliance != null)
                {
                    // Indicate planet location.
                    if (_sector.Alliance.Location == _sector)
                    {
                        _layerState.PushLayer("map_planet");
                    }
                }

                // Show players in unexplored sectors (Local command speed based visibility).
                UpdateBorderLayer(sectorContainsPlayers);
                
                // Show enemy corporations in unexplored sectors.
                if (_sector.Corporation != null)
                {
                    _layerState.PushLayer("map_garrison");
                }

                // Committing before the early return is needed so this reduced set replaces
                // whatever was visible in the previous frame.
                _layerState.CommitState();
                return;
            }

            // Sol always shows a planet once it is no longer unexplored, whether or not an
            // alliance is based there.
            if ((_sector.Alliance != null && _sector.Alliance.Location == _sector) || _sector.IsSol)
            {
                _layerState.PushLayer("map_planet");
            }

            UpdateConnectorLayers(isSectorInCourse);
            UpdateTileLayer();
            

            UpdateBorderLayer(sectorContainsPlayers);

            // The player's own sector marker takes precedence; a sector gets at most one of the
            // two course markers.
            if (isCurrentLocation)
            {
                _layerState.PushLayer("map_my_sector_a");
            }
            else if (isSectorInCourse)
            {
                _layerState.PushLayer("map_in_course_a");
            }

            if (_sector.Corporation != null)
            {
                _layerState.PushLayer("map_garrison");
            }

            if (_sector.StarPort)
            {
                _layerState.PushLayer("map_starport");
            }

            UpdateInvasionLayer();
            UpdateAsteroidLayer();
            UpdateEngagementLayer();

            // Check to see if state changed, and commit changes.
            _layerState.CommitState();
        }

        public void OnUpdate(bool riftSpace)
        {
            SetGlobalState();
            
            if (!_globalStateValid)
            {
                return;
            }

            // The sector is re-read every update, so switching riftSpace switches the data source
            // immediately without any other reset.
            _sector = riftSpace ? _gameState.Map.RiftSpace[x, y] : _gameState.Map.NormalSpace[x, y];

            UpdateLayerState();
        }

        /// <summary>
        /// These keep the pooled player list alive but stop it updating while the cell is off
        /// screen.
        /// </summary>
        public void OnBecameVisible()
        {
            if (_playerList)
                _playerList.enabled = true;
        }

        public void OnBecameInvisible()
        {
            if (_playerList)
                _playerList.enabled = false;
        }

        /// <summary>
        /// Unlike ResetState, this releases only the player list and leaves the shared cache and
        /// layer state untouched.
        /// </summary>
        public void OnDisable()
        {
            if (_playerList)
            {
                PreInstantiatedSingleton<SectorMap>.Instance.playerListPool.Despawn(_playerList.transform);
                _playerList = null;
            }
        }
    }
}
