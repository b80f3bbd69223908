namespace TorvoZa.Networking.Data.Packet
{
    /// <summary>
    /// A network command structure: the payload part of a packet, written and read field by field.
    /// </summary>
    public interface NC_STRUCTURE
    {
        bool Read(PacketReader Reader);
        void Write(PacketWriter Writer);
    }
}
