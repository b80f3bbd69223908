/*
 * Wraps an account name for an internal request, sent as a string field of length 18, the same
 * width NC_ACCOUNT uses for names.
 */
using TorvoZa.Networking.Data.Packet;

namespace TorvoZa.Protocol.Internal.Accounts
{
    public class NC_ACCOUNT_REQUEST_NAME : NC_STRUCTURE
    {
        public string AccountName;
        public NC_ACCOUNT_REQUEST_NAME()
        {

        }
        public NC_ACCOUNT_REQUEST_NAME(string AccountName)
        {
            this.AccountName = AccountName;
        }
        public void Write(PacketWriter Writer)
        {
            Writer.WriteString(AccountName, 18);
        }
        public bool Read(PacketReader Reader)
        {
            // Read and Write both use 18, so a name written here reads back in the same place.
            if (Reader.ReadString(ref AccountName, 18))
            {
                return true;
            }
            return false;
        }
    }
}
