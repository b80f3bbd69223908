/*
 * Carries a zone's connect IP, port and region, laid out as a 16-length string, a ushort and a
 * byte. RegionId exposes the stored byte as a ClientRegion, and Read accepts only data whose IP
 * text parses as an IP address.
 */
using TorvoZa.Networking.Data.Packet;

namespace TorvoZa.Protocol.Internal.Zone
{
    public sealed class NC_ZONE_START : NC_STRUCTURE
    {
        private byte _RegionId;
        private string _ConnectIP;
        private ushort _ConnectPort;
        /// <summary>
        /// The byte is cast on each access, so any value read from the wire is exposed even if
        /// ClientRegion names no such member.
        /// </summary>
        public ClientRegion RegionId => (ClientRegion)_RegionId;
        public string ConnectIP => _ConnectIP;
        public ushort ConnectPort => _ConnectPort;

        public NC_ZONE_START()
        { }

        public NC_ZONE_START(string ConnectIP, ushort ConnectPort, byte RegionId)
        {          
            _ConnectIP = ConnectIP;
            _ConnectPort = ConnectPort;
            _RegionId = RegionId;
        }

        public void Write(PacketWriter Writer)
        {
            Writer.WriteString(ConnectIP, 16);
            Writer.Write<ushort>(ConnectPort);
            Writer.Write<byte>(_RegionId);
        }

        public bool Read(PacketReader Reader)
        {
            if (!Reader.ReadString(ref _ConnectIP, 16) ||
                !Reader.Read<ushort>(out _ConnectPort) ||              
                !Reader.Read<byte>(out _RegionId))
            {
                return false;
            }

            //Check for a valid IP Address.
            if (!System.Net.IPAddress.TryParse(ConnectIP, out _))
            {
                return false;
            }
            return true;
        }
    }
}
