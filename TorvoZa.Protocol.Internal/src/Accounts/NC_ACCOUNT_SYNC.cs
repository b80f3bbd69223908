/*
 * Pairs a world ID with a sync count. It declares no constructor, so it is built with the implicit
 * parameterless one and filled by Read or by field assignment.
 */
using TorvoZa.Networking.Data.Packet;

namespace TorvoZa.Protocol.Internal.Accounts
{
    public class NC_ACCOUNT_SYNC : NC_STRUCTURE
    {
        public byte WorldId;
        public int SyncCount;

        public bool Read(PacketReader Reader)
        {
            // The && stops at the first failed read, so SyncCount is left untouched when reading
            // WorldId fails.
            return Reader.Read<byte>(out this.WorldId) && Reader.Read<int>(out this.SyncCount);
        }
        public void Write(PacketWriter Writer)
        {
            Writer.Write<byte>(WorldId);
            Writer.Write<int>(SyncCount);
        }
    }
}
