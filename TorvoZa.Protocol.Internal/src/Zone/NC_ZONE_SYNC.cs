/*
 * Reports a zone's player limit and current player count as two ints, MaxPlayers first. The values
 * are set by the constructor or by Read and are only readable afterward.
 */
using TorvoZa.Networking.Data.Packet;

namespace TorvoZa.Protocol.Internal.Zone
{
    public sealed class NC_ZONE_SYNC : NC_STRUCTURE
    {
        private int _MaxPlayers;
        private int _NowPlayers;
        public int MaxPlayers => _MaxPlayers;
        public int NowPlayers => _NowPlayers;

        public NC_ZONE_SYNC(int MaxPlayers, int NowPlayers)
        {
            _MaxPlayers = MaxPlayers;
            _NowPlayers = NowPlayers;
        }

        public NC_ZONE_SYNC() { }

        public void Write(PacketWriter Writer)
        {
            Writer.Write<int>(MaxPlayers);
            Writer.Write<int>(NowPlayers);
        }

        public bool Read(PacketReader Reader)
        {
            // Must read in Write's order, since swapping the two would report the limit as the
            // current count. If the first read fails, the second is skipped.
            if (!Reader.Read<int>(out _MaxPlayers) ||
                !Reader.Read<int>(out _NowPlayers))
            {
                return false;
            }

            return true;
        }
    }
}
