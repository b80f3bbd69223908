/*
 * Builds a server packet holding one ushort seed. The constructor passes fixed values to the base
 * class, and Write appends the seed to the base writer.
 */
using TorvoZa.Networking.Data.Packet;

namespace TorvoZa.Protocol.Game.Connection.Server
{
    public sealed class SMSG_MISC_SEED_ACK : FiestaServerPacket
    {
        ushort Seed;
        public SMSG_MISC_SEED_ACK(ushort Seed)
            : base(2, 7)
        {
            this.Seed = Seed;
        }

        public override void Write()
        {
            base.Writer.Write(Seed);
        }
    }
}
