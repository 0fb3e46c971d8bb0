/*
 * Reads one map sector's state and writes it into the client's sector object, including links to
 * its neighbours. Several values share a byte: a status of 100 or more marks a rift sector, and
 * the asteroid byte also carries the starport flag. The status timer and the capture-point owner
 * are read only when the bytes before them say they are present, so parsing must follow that
 * order. Execute resolves the eight link flags into neighbouring sectors and the owner id into an
 * alliance.
 */
using MisaTix.Library.Client;

namespace MisaTix.Library.Network.Commands
{
	public class UpdateSector : Command
	{
		private readonly bool _rift;
		private readonly sbyte _x;
		private readonly sbyte _y;
		private readonly sbyte _linkConfig;
		private readonly bool _starPort;
		private readonly int _statusTimeMS;
		private readonly SectorStatus _status;
		private readonly Entities.AsteroidClass _asteroid;
		private readonly bool _capturePoint;
		private readonly short _capturePointOwner;

		protected internal UpdateSector( IByteBuffer input )
		{
			_x = input.Get();
			_y = input.Get();
			_linkConfig = input.Get();
			sbyte status = input.Get();
			sbyte asteroidId = input.Get();
			// A status of 100 or more marks a rift sector; 103 becomes status 3 in the rift.
			if ( status >= 100 )
			{
				_rift = true;
				status -= 100;
			}
			else
			{
				_rift = false;
			}
			// A negative asteroid byte other than −128 means a starport with no asteroid, and it
			// is set to −128; −128 alone means neither.
			if ( asteroidId < 0 )
			{
				if ( asteroidId != - 128 )
				{
					asteroidId = - 128;
					_starPort = true;
				}
				else
				{
					_starPort = false;
				}
			}
			else if ( asteroidId >= 100 )
			{
				_starPort = true;
				asteroidId -= 100;
			}
			else
			{
				_starPort = false;
			}
			_status = ( SectorStatus ) status;
			_asteroid = ( Entities.AsteroidClass ) asteroidId;
			// The timer int is in the packet only for statuses that HasStatusTimer reports as
			// timed; otherwise it is 0.
			_statusTimeMS = _status.HasStatusTimer() ? input.GetInt() : 0;
			// A byte of exactly 127 marks a capture point, and only then does the owner short
			// follow; otherwise the owner is −32768.
			_capturePoint = input.Get() == 127;
			_capturePointOwner = _capturePoint ? input.GetShort() : ( short ) -32768;
		}

		public override void Execute( GameState state )
		{
			Client.Sector s = state.Map.Get( _rift, _x, _y );
			// The eight flags are in the order NW, N, NE, E, SE, S, SW, W, with north at y − 1 and
			// east at x + 1; a cleared flag sets that neighbour to null.
			bool[] links = SectorLink.Get( _linkConfig );
			s.NW = links[0] ? state.Map.Get( _rift, _x - 1, _y - 1 ) : null;
			s.N = links[1] ? state.Map.Get( _rift, _x, _y - 1 ) : null;
			s.NE = links[2] ? state.Map.Get( _rift, _x + 1, _y - 1 ) : null;
			s.E = links[3] ? state.Map.Get( _rift, _x + 1, _y ) : null;
			s.SE = links[4] ? state.Map.Get( _rift, _x + 1, _y + 1 ) : null;
			s.S = links[5] ? state.Map.Get( _rift, _x, _y + 1 ) : null;
			s.SW = links[6] ? state.Map.Get( _rift, _x - 1, _y + 1 ) : null;
			s.W = links[7] ? state.Map.Get( _rift, _x - 1, _y ) : null;
			s.StarPort = _starPort;
			// Integer division drops the remainder, so 2500 ms becomes 2 seconds.
			s.StatusTimeSeconds = _statusTimeMS / 1000;
			s.Status = _status;
			s.Asteroid = _asteroid;
			s.CapturePoint = _capturePoint;
			// The owner is looked up even when there is no capture point, in which case the id
			// passed is −32768.
			s.CapturePointOwner = state.Alliances.Get( _capturePointOwner );
		}
 	}
}
