/*
 * Draws one cell of the sector map. A shared per-frame snapshot of the game state (map, own
 * location, player, corporation, alliance, course) is read once by SetGlobalState. OnUpdate takes
 * that snapshot, fetches this cell's Sector from the normal or rift grid at (x, y), and runs
 * UpdateLayerState. That method pushes named sprite layers into an IMapNodeLayerState and commits
 * them. It also keeps a pooled player-name list and a pooled countdown label in step with the
 * sector. ResetState returns the pooled objects, clears the shared snapshot and empties the layer
 * state so the next update starts fresh.
 */
namespace MisaTix.Unity.Map
{
    using Library;
    using Library.Client;
    using Library.Entities;
    using System;
    using System.Linq;
    using UI;
    using UnityEngine;

    [AdvancedInspector.AdvancedInspectorAttribute]
    public class MapSector
    {
        /// <summary>
        /// Private so that each instance gets its layer state from a geometry builder through
        /// Build.
        /// </summary>
        private MapSector(int sectorX, int sectorY, IMapNodeLayerState layerStateInstance)
        {
            this.x = sectorX;
            this.y = sectorY;
            this._layerState = layerStateInstance;
        }

        /// <summary>
        /// Asks the builder for a new layer state, so this sector's layer names resolve to the same
        /// indices the builder uses for geometry.
        /// </summary>
        public static MapSector Build(IMapNodeGeometryBuilder builder, int sectorX, int sectorY)
        {
            var layerState = builder.GetLayerStateInstance();
            return new MapSector(sectorX, sectorY, layerState);
        }

        /// <summary>
        /// Refreshes the static snapshot shared by every MapSector, at most once per Unity frame.
        /// The first sector to call it in a frame does the work and every later call that frame
        /// returns at once. If the map, game state, own player or own location is missing,
        /// _globalStateValid stays false for the rest of that frame, and OnUpdate then skips all
        /// sectors.
        /// </summary>
        private static void SetGlobalState()
        {
            if (MapSector._globalStateChangeFrame == Time.frameCount) return;

            MapSector._globalStateChangeFrame = Time.frameCount;

            // The implicit bool test on the Unity object also fails for a destroyed SectorMap, not
            // only for a null one.
            if (!SectorMap.Instance || !SectorMap.Instance.isInitialized)
            {
                _globalStateValid = false;
                return;
            }

            MapSector._gameState = TibProxy.gameState;
            if (MapSector._gameState == null)
            {
                _globalStateValid = false;
                return;
            }

            MapSector._myPlayer = MapSector._gameState.MyPlayer;
            if (MapSector._myPlayer == null)
            {
                _globalStateValid = false;
                return;
            }

            MapSector._myLoc = MapSector._gameState.MyLoc;
            if (MapSector._myLoc == null)
            {
                _globalStateValid = false;
                return;
            }

            MapSector._course = MapSector._gameState.Course;

            // these can be null, but will equality check if they are
            // against a null object.
            MapSector._myCorp = MapSector._myPlayer.MyCorporation;
            MapSector._myAlliance = MapSector._myPlayer.MyAlliance;

            MapSector._globalStateValid = true;
        }

        /// <summary>
        /// Returns the player list and countdown timer to their pools and empties the layer state.
        /// It also clears the static snapshot, which all instances share. Resetting any one sector
        /// therefore forces the next OnUpdate of any sector to rebuild the snapshot.
        /// </summary>
        public void ResetState()
        {
            if (this._playerList)
            {
                SectorMap.Instance.playerListPool.Despawn(this._playerList.transform);
                this._playerList = null;
            }

            if (this._countdownTimer)
            {
                SectorMap.Instance.countdownTimerPool.Despawn(this._countdownTimer.transform);
                this._countdownTimer = null;
            }

            // these need to be reset to default values to ensure
            // a fresh update loop
            MapSector._globalStateChangeFrame = int.MinValue;
            MapSector._globalStateValid = false;
            MapSector._gameState = null;
            MapSector._myLoc = null;
            MapSector._myPlayer = null;
            MapSector._myCorp = null;

            // Clears both the pending and committed layer sets. With SectorLayerState this also
            // restarts the change counter.
            this._layerState.ResetState();
            // Dropped so that nothing refers to the old Sector; OnUpdate fetches it again from the
            // grid.
            this._sector = null;
        }

        /// <summary>
        /// Gets a list from SectorMap the first time a sector has players, and refreshes the names
        /// on every update while players remain. It hands the list back once the sector is empty,
        /// so empty sectors hold no list.
        /// </summary>
        private void UpdatePlayerList(bool sectorContainsPlayers)
        {
            if (sectorContainsPlayers)
            {
                if (!this._playerList)
                {
                    this._playerList = SectorMap.Instance.BuildPlayerList(this);
                }

                this._playerList.UpdatePlayerNames(this._sector.Players);
            }
            else
            {
                if (this._playerList != null)
                {
                    SectorMap.Instance.ReleasePlayerList(this._playerList);
                    this._playerList = null;
                }
            }
        }

        /// <summary>
        /// Shows the sector's status time in whole seconds while it is above zero, getting a label
        /// on first need. The label is released once the time reaches zero or below. If no label
        /// exists and the time is zero or less, nothing happens.
        /// </summary>
        private void UpdateCountdownTimer()
        {
            if (this._countdownTimer != null && this._sector.StatusTimeSeconds <= 0)
            {
                SectorMap.Instance.ReleaseCountdownTimer(this._countdownTimer);
                this._countdownTimer = null;
            }
            else if (this._sector.StatusTimeSeconds > 0)
            {
                if (this._countdownTimer == null)
                {
                    this._countdownTimer = SectorMap.Instance.AcquireCountdownTimer(this);
                }

                this._countdownTimer.text = this._sector.StatusTimeSeconds.ToString();
            }
        }

        /// <summary>
        /// One overlay per invasion status; any other status adds none.
        /// </summary>
        private void UpdateInvasionLayer()
        {
            switch (this._sector.Status)
            {
                case SectorStatus.Pirated:
                    this._layerState.PushLayer("map_invasion_pirate");
                    break;
                case SectorStatus.Altered:
                    this._layerState.PushLayer("map_invasion_wyrd");
                    break;
                case SectorStatus.HeteroInvaded:
                    this._layerState.PushLayer("map_invasion_heteroclite");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Pushes one connector per existing neighbour; a null neighbour, as at the grid edge, gets
        /// no line. A line uses its "_on" variant only when this sector is on the course and the
        /// neighbour is also on the course or is the player's own location. Example: for a course
        /// from the own location L through A to B, sector A lights its lines toward L and toward B
        /// and draws its other lines plain.
        /// </summary>
        private void UpdateConnectorLayers(bool isSectorInCourse)
        {
            if (this._sector.Visibility == SectorVisibility.Unknown)
            {
                return;
            }
            
            // north sector connector line
            if (this._sector.N != null)
            {
                // Same rule for each of the eight directions; only the neighbour and the layer
                // name differ.
                if (isSectorInCourse && (
                    MapSector._course.IsInCourse(this._sector.N) ||
                    MapSector._myLoc.Equals(this._sector.N)
                    ))
                {
                    this._layerState.PushLayer("map_line_n_on");
                }
                else
                {
                    this._layerState.PushLayer("map_line_n");
                }
            }

            // northeast sector connector
            if (this._sector.NE != null)
            {
                if (isSectorInCourse && (
                    MapSector._course.IsInCourse(this._sector.NE) ||
                    MapSector._myLoc.Equals(this._sector.NE)
                    ))
                {
                    this._layerState.PushLayer("map_line_ne_on");
                }
                else
                {
                    this._layerState.PushLayer("map_line_ne");
                }
            }

            // east sector connector
            if (this._sector.E != null)
            {
                if (isSectorInCourse && (
                    MapSector._course.IsInCourse(this._sector.E) ||
                    MapSector._myLoc.Equals(this._sector.E)
                    ))
                {
                    this._layerState.PushLayer("map_line_e_on");
                }
                else
                {
                    this._layerState.PushLayer("map_line_e");
                }
            }

            // southeast sector connector
            if (this._sector.SE != null)
            {
                if (isSectorInCourse && (
                    MapSector._course.IsInCourse(this._sector.SE) ||
                    MapSector._myLoc.Equals(this._sector.SE)
                    ))
                {
                    this._layerState.PushLayer("map_line_se_on");
                }
                else
                {
                    this._layerState.PushLayer("map_line_se");
                }
            }

            // south sector connector
            if (this._sector.S != null)
            {
                if (isSectorInCourse && (
                    MapSector._course.IsInCourse(this._sector.S) ||
                    MapSector._myLoc.Equals(this._sector.S)
                    ))
                {
                    this._layerState.PushLayer("map_line_s_on");
                }
                else
                {
                    this._layerState.PushLayer("map_line_s");
                }
            }

            // southwest connector
            if (this._sector.SW != null)
            {
                if (isSectorInCourse && (
                    MapSector._course.IsInCourse(this._sector.SW) ||
                    MapSector._myLoc.Equals(this._sector.SW)
                    ))
                {
                    this._layerState.PushLayer("map_line_sw_on");
                }
                else
                {
                    this._layerState.PushLayer("map_line_sw");
                }
            }

            // west sector connector line
            if (this._sector.W != null)
            {
                if (isSectorInCourse && (
                    MapSector._course.IsInCourse(this._sector.W) ||
                    MapSector._myLoc.Equals(this._sector.W)
                    ))
                {
                    this._layerState.PushLayer("map_line_w_on");
                }
                else
                {
                    this._layerState.PushLayer("map_line_w");
                }
            }

            // northwest sector connector line
            if (this._sector.NW != null)
            {
                if (isSectorInCourse && (
                    MapSector._course.IsInCourse(this._sector.NW) ||
                    MapSector._myLoc.Equals(this._sector.NW)
                    ))
                {
                    this._layerState.PushLayer("map_line_nw_on");
                }
                else
                {
                    this._layerState.PushLayer("map_line_nw");
                }
            }
        }

        /// <summary>
        /// Maps each asteroid class to one of five field sprites, four classes per sprite; None and
        /// unlisted classes add nothing.
        /// </summary>
        private void UpdateAsteroidLayer()
        {
            if (this._sector.Asteroid == AsteroidClass.None)
            {
                return;
            }

            switch (this._sector.Asteroid)
            {
                case AsteroidClass.N:
                case AsteroidClass.Ni:
                case AsteroidClass.Fe:
                case AsteroidClass.Nife:
                    this._layerState.PushLayer("map_asteroid_rock");
                    break;
                case AsteroidClass.Si:
                case AsteroidClass.Siox:
                case AsteroidClass.Sife:
                case AsteroidClass.Sinife:
                    this._layerState.PushLayer("map_asteroid_metal");
                    break;
                case AsteroidClass.H:
                case AsteroidClass.Hd:
                case AsteroidClass.Hh:
                case AsteroidClass.Hhd:
                    this._layerState.PushLayer("map_asteroid_ice");
                    break;
                case AsteroidClass.U:
                case AsteroidClass.Ud:
                case AsteroidClass.Ux:
                case AsteroidClass.Uxd:
                    this._layerState.PushLayer("map_asteroid_radioactive");
                    break;
                case AsteroidClass.X:
                case AsteroidClass.Xd:
                case AsteroidClass.Xx:
                case AsteroidClass.Xxd:
                    this._layerState.PushLayer("map_asteroid_darkmatter");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Both pirate and imperial engagements share one combat marker.
        /// </summary>
        private void UpdateEngagementLayer()
        {
            if (this._sector.Status == SectorStatus.PirateEngaged
                || this._sector.Status == SectorStatus.ImperialEngaged)
            {
                this._layerState.PushLayer("map_engagement");
            }
        }
        
        /// <summary>
        /// Picks at most one border. When players are present it is blue if any of them is the
        /// local player, else red. With no players, a Past sector gets grey, and a Present sector
        /// under an invasion status gets red. Otherwise no border is drawn.
        /// </summary>
        private void UpdateBorderLayer(bool hasPlayers)
        {
            if (hasPlayers)
            {
                if (this._sector.Players.Any((ClientPlayer p) => p.Relation == RelationType.SELF))
                {
                    this._layerState.PushLayer("map_border_blue");
                }
                else
                {
                    this._layerState.PushLayer("map_border_red");
                }
            }
            else if (this._sector.Visibility == SectorVisibility.Past)
            {
                this._layerState.PushLayer("map_border_grey");
            }
            else if (this._sector.Visibility == SectorVisibility.Present && (
                this._sector.Status == SectorStatus.Pirated ||
                this._sector.Status == SectorStatus.Altered ||
                this._sector.Status == SectorStatus.HeteroInvaded
                ))
            {
                this._layerState.PushLayer("map_border_red");
            }
        }

        /// <summary>
        /// Colours only sectors seen now. Alliance ownership is checked before corporation
        /// ownership, and class is checked only when neither is set. Ownership shows orange when it
        /// matches the own alliance or corporation. It shows red otherwise, including when the
        /// player has none.
        /// </summary>
        private void UpdateTileLayer()
        {
            if (this._sector.Visibility != SectorVisibility.Present)
            {
                return;
            }

            if (this._sector.Alliance != null)
            {
                if (MapSector._myAlliance == null || !MapSector._myAlliance.Equals(this._sector.Alliance))
                {
                    this._layerState.PushLayer("map_sector_red");
                }
                else
                {
                    this._layerState.PushLayer("map_sector_orange");
                }
                return;
            }

            if (this._sector.Corporation != null)
            {
                if (MapSector._myCorp == null || !MapSector._myCorp.Equals(this._sector.Corporation))
                {
                    this._layerState.PushLayer("map_sector_red");
                }
                else
                {
                    this._layerState.PushLayer("map_sector_orange");
                }
                return;
            }

            // Unowned sectors are coloured by class; classes not listed get no tile colour.
            switch (this._sector.Class)
            {
                case SectorClass.SafeTerritory:
                    this._layerState.PushLayer("map_sector_blue");
                    break;
                case SectorClass.OpenTerritory:
                    this._layerState.PushLayer("map_sector_grey");
                    break;
                case SectorClass.Frontier:
                    this._layerState.PushLayer("map_sector_black");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The order of the pushes below does not set the drawing order. SectorLayerState keeps one
        /// flag per layer, and GetLayerStack lists the layers in the builder's layer order. Every
        /// path ends in CommitState, which is what makes this frame's set the visible one.
        /// </summary>
        private void UpdateLayerState()
        {
            var doesSectorContainLocation = MapSector._myLoc.Equals(this._sector);
            // Example: with an empty course, no sector counts as in course, not even the own
            // location. With a course set, the own location and every sector on the course count.
            var isSectorInCourse = MapSector._gameState.Course.Count > 0 && (doesSectorContainLocation || MapSector._course.IsInCourse(this._sector));
            var hasPlayers = this._sector.PlayerCount > 0;

            this.UpdatePlayerList(hasPlayers);
            this.UpdateCountdownTimer();

            // Unknown sectors show only the planet, the border and the garrison. They get no tile
            // colour, connectors, indicators or overlays, and IsSol is not considered here.
            if (this._sector.Visibility == SectorVisibility.Unknown)
            {
                // draw planet if this sector belongs to a player
                if (this._sector.Alliance != null && this._sector.Alliance.Location == this._sector)
                {
                    this._layerState.PushLayer("map_planet");
                }
                
                // draw player borders
                this.UpdateBorderLayer(hasPlayers);
                
                // draw corporate garrison
                if (this._sector.Corporation != null)
                {
                    this._layerState.PushLayer("map_garrison");
                }

                // commit changes if they exist
                this._layerState.CommitState();
                return;
            }
            
            // draw planet if this sector belongs to a player
            if ((this._sector.Alliance != null && this._sector.Alliance.Location == this._sector) || this._sector.IsSol)
            {
                this._layerState.PushLayer("map_planet");
            }

            // draw player colors
            this.UpdateTileLayer();

            // draw sector arc connectors
            this.UpdateConnectorLayers(isSectorInCourse);

            // draw player borders
            this.UpdateBorderLayer(hasPlayers);

            // draw basic indicators
            if (doesSectorContainLocation)
            {
                // The own-location marker takes precedence, so a sector never shows both markers.
                this._layerState.PushLayer("map_my_sector_a");
            }
            else if (isSectorInCourse)
            {
                this._layerState.PushLayer("map_in_course_a");
            }

            if (this._sector.Corporation != null)
            {
                this._layerState.PushLayer("map_garrison");
            }

            // draw station
            if (this._sector.StarPort)
            {
                this._layerState.PushLayer("map_starport");
            }

            // draw FSX invader and infection
            this.UpdateInvasionLayer();

            // draw asteroid field
            this.UpdateAsteroidLayer();
            
            // draw combat flags
            this.UpdateEngagementLayer();

            // commit changes if they exist
            this._layerState.CommitState();
        }

        /// <summary>
        /// Must run every frame for each sector. SetGlobalState is cheap after the first call in a
        /// frame, and nothing is drawn while the snapshot is invalid.
        /// </summary>
        public void OnUpdate(bool riftSpace)
        {
            SetGlobalState();

            if (!MapSector._globalStateValid)
            {
                return;
            }

            // x and y index the same position in whichever grid is active, so one MapSector serves
            // both normal space and rift space.
            this._sector = riftSpace ?
                MapSector._gameState.Map.RiftSpace[this.x, this.y] :
                MapSector._gameState.Map.NormalSpace[this.x, this.y];

            this.UpdateLayerState();
        }

        /// <summary>
        /// Only toggles the list's component; the list stays held and is not returned to the pool.
        /// </summary>
        public void OnBecameVisible()
        {
            if (this._playerList)
            {
                this._playerList.enabled = true;
            }
        }
        
        public void OnBecameInvisible()
        {
            if (this._playerList)
            {
                this._playerList.enabled = false;
            }
        }

        /// <summary>
        /// Releases only the player list; the countdown timer and layer state are kept until
        /// ResetState.
        /// </summary>
        public void OnDisable()
        {
            if (this._playerList)
            {
                SectorMap.Instance.playerListPool.Despawn(this._playerList.transform);
                this._playerList = null;
            }
        }

        /// <summary>
        /// Grid coordinates of this cell, fixed at construction and used as indices into the map
        /// grids.
        /// </summary>
        public readonly int x;
        public readonly int y;

        /// <summary>
        /// Snapshot shared by all sectors and filled by SetGlobalState. It is meaningful only while
        /// _globalStateValid is true.
        /// </summary>
        private static bool _globalStateValid;
        private static IGameState _gameState;
        private static Sector _myLoc;
        private static ClientPlayer _myPlayer;
        private static ClientCorporation _myCorp;
        private static ClientAlliance _myAlliance;
        private static CourseController _course;

        /// <summary>
        /// The sector read on the latest valid OnUpdate; null after ResetState until the next one.
        /// </summary>
        private Sector _sector;
        private SectorPlayerList _playerList;
        private SectorCountdownTimer _countdownTimer;
        /// <summary>
        /// Owned by this sector and created by the builder; holds the pending and committed layer
        /// flags.
        /// </summary>
        private readonly IMapNodeLayerState _layerState;
        /// <summary>
        /// Frame number of the last snapshot refresh. int.MinValue never matches a real frame
        /// count, so the next call refreshes.
        /// </summary>
        private static int _globalStateChangeFrame = int.MinValue;

        /// <summary>
        /// Read-through views of the committed layers. lastLayerStateChangeId changes when a commit
        /// alters the set, which lets a caller tell whether the visible layers need rebuilding.
        /// </summary>
        public int layerCount => this._layerState.layerCount;
        public int lastLayerStateChangeId => this._layerState.lastChangedId;
        public string[] visibleLayers => this._layerState.GetLayerStack();
    }
}
