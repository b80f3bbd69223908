/*
 * Client region stored as a byte; NONE is zero, the enum's default value.
 */
namespace TorvoZa.Networking
{
    public enum ClientRegion : byte
    {
        NONE = 0,
        International = 1,
        Europe = 2,
        NorthAmerica = 3,
    }
}
