/*
 * Codes the login uses on the internal link: HandleType values are byte headers, and each Ops enum
 * gives the ushort message types under one header. Account answers (5, 6) come after the request
 * codes (1 to 4), so their numbers do not overlap.
 */
namespace TorvoZa.Protocol.Realm
{
    /// <summary>Headers of the internal link, one per handler class.</summary>
    public enum HandleType : byte
    {
        CONNECTION = 1,
        WORLD = 2,
        ACCOUNTS = 3,
    }

    public enum ConnectionClientOps : ushort
    {
        CMSG_CONNECTION_AUTH = 1,
        CMSG_CONNECTION_CHLLANGE = 2,
    }

    public enum WorldHandlerClientOps : ushort
    {
        REALM_START = 1,
        REALM_READY = 2,
        REALM_SYNC = 3,
    }

    public enum AccountClientOps : ushort
    {
        AccountRequestName = 1,
        AccountRequestEmail = 2,
        AccountRequestId = 3,
        AccountSync = 4,
    }

    public enum AccountServerOps : ushort
    {
        AccountResponse = 5,
        AccountNotFound = 6,
    }
}
