/*
 * Numbers for the world's internal links. The Opcode bytes are packet headers, and each _PROTOCOL
 * class lists the ushort message types under one header. The values must match the login's enums
 * wherever both sides use a header: CONNECTION, WORLD and ACCOUNTS are 1, 2 and 3 on both sides.
 */
namespace TorvoZa.WorldService.Config
{
    /// <summary>
    /// Headers of the internal link, one per handler class. The login service names the same
    /// values with its enums (HandleType and the *Ops enums); both ends must agree.
    /// </summary>
    public static class Opcode
    {
        public const byte CONNECTION = 1;
        public const byte WORLD = 2;
        public const byte ACCOUNTS = 3;
        /// <summary>
        /// ZONE (6) and MAPS (53) have no HandleType value in the login's enums.
        /// </summary>
        public const byte ZONE = 6;
        public const byte MAPS = 53;
    }

    public enum InternalProtoClient : byte
    {
        /// <summary>
        /// Each member equals a header number: CH01 is CONNECTION (1) and CH06 is ZONE (6). MAPS
        /// has no member here and is reached through Internal.CH53_MAP_HANDLER.
        /// </summary>
        CH01 = Opcode.CONNECTION,
        CH02 = Opcode.WORLD,
        CH03 = Opcode.ACCOUNTS,
        CH06 = Opcode.ZONE,
    }

    public static class Internal
    {
        public const byte CH53_MAP_HANDLER = Opcode.MAPS;
    }

    public static class CONNECT_PROTOCOL
    {
        /// <summary>
        /// A request and its answer share a type number (AUTH is 1 in both directions, CHALLENGE is
        /// 2), so the number alone does not tell them apart.
        /// </summary>
        public const ushort CMSG_CONNECTION_AUTH = 1;
        public const ushort SMSG_CONNECTION_AUTH = 1;
        public const ushort CMSG_CONNECTION_AUTH_CHALLENGE = 2;
        public const ushort SMSG_CONNECTION_AUTH_CHALLENGE = 2;
    }

    public static class WORLD_PROTOCOL
    {
        /// <summary>
        /// These are the same values as the login's WorldHandlerClientOps: 1 is REALM_START, 2 is
        /// REALM_READY and 3 is REALM_SYNC.
        /// </summary>
        public const ushort CMSG_WORLD_START = 1;
        public const ushort CMSG_WORLD_READY = 2;
        public const ushort SMSG_WORLD_SYNC = 3;
    }

    public static class ACCOUNT_PROTOCOL
    {
        /// <summary>
        /// The values match the login's AccountClientOps (1 to 3) and AccountServerOps (5, 6). The
        /// login's AccountSync, 4, has no constant here.
        /// </summary>
        public const ushort ACCOUNT_SMSG_REQUEST_NAME = 1;
        public const ushort ACCOUNT_SMSG_REQUEST_EMAIL = 2;
        public const ushort ACCOUNT_SMSG_REQUEST_ID = 3;
        public const ushort ACCOUNT_CMSG_RESPONSE = 5;
        public const ushort ACCOUNT_CMSG_NOT_FOUND = 6;
    }

    public static class ZONE_PROTOCOL
    {
        public const ushort CMSG_ZONE_START = 1;
        public const ushort SMSG_ZONE_READY = 2;
        public const ushort SMSG_ZONE_SYNC = 3;
        public const ushort CMSG_ZONE_CONNECT_LIST = 4;
        public const ushort SMSG_ZONE_STOP = 5;
        public const ushort SMSG_ZONE_WORLD_REGION = 6;
    }

    public static class MAP_PROTOCOL
    {
        // Zone to world requests.
        public const ushort MAPS_CMSG_MAP_START_REQUEST = 1;
        /// <summary>
        /// Unlike the connection types, the map start request is 1 from the zone but 10 from the
        /// world, so the two directions' requests can be told apart by number.
        /// </summary>
        public const ushort MAPS_CMSG_MAP_LIST_START_REQUEST = 2;
        public const ushort MAPS_CMSG_MAP_STOP_REQUEST = 3;
        public const ushort MAPS_CMSG_MAP_LIST_REQUEST = 4;
        // World to zone.
        public const ushort MAPS_SMSG_MAP_START_REQUEST = 10;
        public const ushort MAPS_SMSG_MAP_STOP_REQUEST = 11;
        public const ushort MAPS_SMSG_START_LIST = 12;
        public const ushort MAPS_SMSG_MAP_LIST_RESPONSE = 13;
        // Zone answers to the world's requests.
        public const ushort MAPS_CMSG_MAP_START_RESPONSE = 20;
        public const ushort MAPS_CMSG_MAP_START_FAILED = 21;
        public const ushort MAPS_CMSG_MAP_STOP_RESPONSE = 22;
        public const ushort MAPS_CMSG_MAP_STOP_FAILED = 23;
        public const ushort MAPS_CMSG_MAP_LIST_START_RESPONSE = 24;
    }
}
