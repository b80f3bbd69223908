/*
 * Wraps one email string for an internal request. The email is set once, by the constructor or by
 * Read, and is exposed read-only afterward.
 */
using TorvoZa.Networking.Data.Packet;

namespace TorvoZa.Protocol.Internal.Accounts
{
    public sealed class NC_ACCOUNT_REQUEST_EMAIL : NC_STRUCTURE
    {
        private string _Email;
        public string Email => _Email;

        public NC_ACCOUNT_REQUEST_EMAIL(string Email)
        {
            _Email = Email;
        }
        public NC_ACCOUNT_REQUEST_EMAIL()
        { }

        public bool Read(PacketReader Reader)
        {
            // Uses the same 256 length as Write, so both sides agree on the field size.
            return Reader.ReadString(ref _Email, 256);
        }

        public void Write(PacketWriter Writer)
        {
            Writer.WriteString(Email, 256);
        }
    }
}
