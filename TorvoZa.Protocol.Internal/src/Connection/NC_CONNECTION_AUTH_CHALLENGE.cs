/*
 * Holds one unsigned seed value sent as a challenge. Write emits it as a uint, and Read stores it
 * into the backing field.
 */
using TorvoZa.Networking.Data.Packet;

namespace TorvoZa.Protocol.Internal.Connection
{
    public class NC_CONNECTION_AUTH_CHALLENGE : NC_STRUCTURE
    {
        /// <summary>
        /// Public as well as the read-only SeedId, and Read writes into it directly through the out
        /// parameter.
        /// </summary>
        public uint _SeedId;
        public uint SeedId => _SeedId;
        public NC_CONNECTION_AUTH_CHALLENGE(uint SeedId)
        {
            _SeedId = SeedId;
        }

        public NC_CONNECTION_AUTH_CHALLENGE() { }

        public void Write(PacketWriter Writer)
        {
            Writer.Write<uint>(SeedId);
        }

        public bool Read(PacketReader Reader)
        {
            if(!Reader.Read<uint>(out _SeedId))
            {
                return false;
            }

            return true;
        }
    }
}
