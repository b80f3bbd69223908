/*
 * Carries a password as a length-prefixed string. Write puts the length as an int before the text,
 * and Read uses that int to size the string it reads.
 */
using TorvoZa.Networking.Data.Packet;
using TorvoZa.Utils.Extensions;
using System;

namespace TorvoZa.Protocol.Internal.Connection
{
    public class NC_CONNECTION_AUTH : NC_STRUCTURE
    {
        /// <summary>
        /// Starts as String.Empty, so Write on a default instance sends a length of 0 rather than
        /// reading Length from null.
        /// </summary>
        public string Password = String.Empty;

        public NC_CONNECTION_AUTH()
        { }
        public NC_CONNECTION_AUTH(string Password)
        {
            this.Password = Password;
        }
        public bool Read(PacketReader Reader)
        {
            // The int prefix must be read first because the string read takes its size from it;
            // for example, a prefix of 8 reads an 8-long string.
            if (!Reader.Read<int>(out int PacketLength) ||
                !Reader.ReadString(ref Password, PacketLength))
            {
                return false;
            }


            return true;
        }

        public void Write(PacketWriter Writer)
        {
            Writer.Write<int>(Password.Length);
            Writer.WriteString(Password, Password.Length);
        }
    }
}
