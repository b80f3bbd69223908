/*
 * Carries one region ID byte to start a world, and Read and Write each handle that single byte.
 */
using TorvoZa.Networking.Data.Packet;

namespace TorvoZa.Protocol.Internal.World
{
    public class NC_WORLD_START : NC_STRUCTURE
    {
        public byte RegionId;
        public NC_WORLD_START()
        { }
        /// <summary>
        /// The region is the only field, so this constructor is all a sender needs before calling
        /// Write.
        /// </summary>
        public NC_WORLD_START(byte RegionId)
        {
            this.RegionId = RegionId;
        }
        public bool Read(PacketReader Reader)
        {
            return Reader.Read<byte>(out RegionId);
        }
        public void Write(PacketWriter Writer)
        {
            Writer.Write<byte>(RegionId);
        }
    }
}
