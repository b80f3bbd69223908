/*
 * Announces a world with its ID, port, IP text and region, written as a byte, an int, a 16-length
 * string and a byte. Read uses the same order and stops at the first field that fails.
 */
using TorvoZa.Networking.Data.Packet;

namespace TorvoZa.Protocol.Internal.World
{
    public class NC_WORLD_READY : NC_STRUCTURE
    {
        public byte Id;
        public int Port;
        public string IP;
        public byte RegionId;
        public bool Read(PacketReader Reader)
        {
            // The order matches Write exactly; reading IP before Port would misalign every later
            // field.
            if(Reader.Read<byte>(out Id) && Reader.Read<int>(out Port) && Reader.ReadString(ref IP, 16) && Reader.Read<byte>(out RegionId))
            {
                return true;
            }
            return false;
        }
        public void Write(PacketWriter Writer)
        {
            Writer.Write<byte>(Id);
            Writer.Write<int>(Port);
            Writer.WriteString(IP, 16);
            Writer.Write<byte>(RegionId);
        }
        public NC_WORLD_READY()
        {

        }
    }
}
