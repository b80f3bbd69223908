using TorvoZa.Networking.Data.Packet;
using System.Linq;

namespace TorvoZa.Protocol.Internal.Zone
{
    public sealed class NC_ZONE_CONNECT_INFO : NC_STRUCTURE
    {
        private byte _ZoneId;
        private string _ConnectIP;
        private int _ConnectPort;
      
        public byte ZoneId => _ZoneId;

        public string ConnectIP => _ConnectIP;

        public int ConnectPort => _ConnectPort;

        /// <summary>
        /// Creates a new <see cref="NC_ZONE_CONNECT_INFO"/> instance
        /// </summary>
        /// <param name="ZoneId">The ID of the zone</param>
        /// <param name="ConnectIP">The connect IP of the zone</param>
        /// <param name="ConnectPort">The connect port of the zone</param>
        public NC_ZONE_CONNECT_INFO(byte ZoneId, string ConnectIP, int ConnectPort)
        {
            _ZoneId = ZoneId;
            _ConnectIP = ConnectIP;
            _ConnectPort = ConnectPort;
        }

        /// <summary>
        /// Creates a new <see cref="NC_ZONE_CONNECT_INFO"/> instance, for reading purpose.
        /// </summary>
        public NC_ZONE_CONNECT_INFO()
        {

        }

        /// <summary>
        /// Writes this network command into a packet.
        /// </summary>
        /// <param name="Writer">The <see cref="PacketWriter"/> instance to write to</param>
        public void Write(PacketWriter Writer)
        {
            Writer.Write<byte>(ZoneId);
            Writer.Write<int>(ConnectPort);
            Writer.WriteString(ConnectIP, 16);
        }

        /// <summary>
        /// Reads the network command from the specified packet.
        /// </summary>
        /// <param name="Reader">The <see cref="PacketReader"/> instance to read from</param>
        /// <param name="Info">The returned <see cref="NC_ZONE_CONNECT_INFO"/> structure</param>
        public static bool Read(PacketReader Reader, out NC_ZONE_CONNECT_INFO Info)
        {
            Info = new NC_ZONE_CONNECT_INFO();
            return Info.Read(Reader);
        }

        /// <summary>
        /// Reads the network command from the specified packet.
        /// </summary>
        /// <param name="Reader">The <see cref="PacketReader"/> instance to read from</param>
        public bool Read(PacketReader Reader)
        {
            if (!Reader.Read<byte>(out _ZoneId) ||
                !Reader.Read<int>(out _ConnectPort) ||             
                !Reader.ReadString(ref _ConnectIP, 16))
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
