/*
 * World-list packet whose constructor passes the header, type and optional encoding (null by
 * default) to FiestaServerPacket.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using TorvoZa.LoginService.Data.World;

namespace TorvoZa.LoginService.GameNetwork.Protocol.Server.SH03
{
    public sealed class SMSG_WORLD_LIST : FiestaServerPacket
    {
        public SMSG_WORLD_LIST(byte Header, ushort Type, Encoding Encode = null) : base(Header, Type, Encode) { }

    }
}
