/*
 * World-select reply packet; its constructor only passes header 3 and type 0x0C.
 */
namespace TorvoZa.LoginService.GameNetwork.Protocol.Server.SH03
{
    public sealed class SMSG_USER_WORLDSELECT_ACK : FiestaServerPacket
    {
        public SMSG_USER_WORLDSELECT_ACK(): base(3, 0x0C) { }
    }
}
