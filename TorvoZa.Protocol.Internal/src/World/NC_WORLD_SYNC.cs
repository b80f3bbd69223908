/*
 * Reports a world's current player count as one int, set by the constructor or by Read.
 */
using TorvoZa.Networking.Data.Packet;

namespace TorvoZa.Protocol.Internal.World
{
    public class NC_WORLD_SYNC : NC_STRUCTURE
    {
        public int NowPlayers;
        public NC_WORLD_SYNC()
        {

        }
        public NC_WORLD_SYNC(int NowPlayers)
        {
            this.NowPlayers = NowPlayers;
        }
        public bool Read(PacketReader Reader)
        {
            // Returns false when the int cannot be read, so the caller knows NowPlayers was not
            // filled from the packet.
            if(!Reader.Read<int>(out NowPlayers))
            {
                return false;
            }

            return true;
        }
        public void Write(PacketWriter Writer)
        {
            Writer.Write<int>(NowPlayers);
        }
    }
}
