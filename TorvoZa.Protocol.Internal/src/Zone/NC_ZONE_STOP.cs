/*
 * Names one zone to stop by its ID byte. Write sends that byte and Read stores it into the backing
 * field, so ZoneId stays read-only from outside.
 */
using TorvoZa.Networking.Data.Packet;

namespace TorvoZa.Protocol.Internal.Zone
{
    public sealed class NC_ZONE_STOP : NC_STRUCTURE
    {
        private byte _ZoneId;
        public byte ZoneId => _ZoneId;

        public NC_ZONE_STOP(byte ZoneId)
        {
            _ZoneId = ZoneId;
        }

        public NC_ZONE_STOP() { }

        public void Write(PacketWriter Writer)
        {
            Writer.Write<byte>(_ZoneId);
        }

        public bool Read(PacketReader Reader)
        {
            if (!Reader.Read<byte>(out _ZoneId))
            {
                return false;
            }
            return true;
        }
    }
}
