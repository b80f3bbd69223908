using System;
using System.Text;

namespace TorvoZa.Networking.Data.Packet
{
    /// <summary>
    /// A received packet. The wire body is [byte header][ushort type][payload]; the parameterless
    /// form of a packet class only names its opcode, so the handler stores can key it.
    /// </summary>
    public abstract class ClientPacket : IDisposable
    {
        public byte Header { get; }
        public ushort Type { get; }
        public ClientRegion Region { get; }
        public uint OpCode => Key(Header, Type);
        protected PacketReader Reader { get; }

        protected ClientPacket(byte Header, ushort Type, ClientRegion Region)
        {
            this.Header = Header;
            this.Type = Type;
            this.Region = Region;
        }

        protected ClientPacket(byte[] Buffer, Encoding Encode = null)
        {
            Reader = new PacketReader(Buffer, 0, Encode);
            Reader.Read(out byte ReadHeader);
            Reader.Read(out ushort ReadType);
            Header = ReadHeader;
            Type = ReadType;
        }

        public static uint Key(byte Header, ushort Type) => (uint)(Header << 16 | Type);

        public virtual bool Read() => true;

        protected virtual void DisposeInternal() { }

        public void Dispose() => DisposeInternal();
    }

    public interface IInternalClientPacket
    {
        byte Header { get; }
        ushort Type { get; }
        bool Read();
    }

    public abstract class InternalClientPacket : ClientPacket, IInternalClientPacket
    {
        protected InternalClientPacket(byte Header, ushort Type, ClientRegion Region) : base(Header, Type, Region) { }
        protected InternalClientPacket(byte[] Buffer, Encoding Encode = null) : base(Buffer, Encode) { }
    }

    public abstract class FiestaClientPacket : ClientPacket
    {
        protected FiestaClientPacket(byte Header, ushort Type, ClientRegion Region) : base(Header, Type, Region) { }
        protected FiestaClientPacket(byte[] Buffer, Encoding Encode = null) : base(Buffer, Encode) { }
    }

    public interface IRequestClientPacket
    {
        Guid Id { get; }
    }

    /// <summary>
    /// A packet that answers a <see cref="RequestServerPacket"/> carrying the same Id.
    /// </summary>
    public interface IRequestAnswerClientPacket : IRequestClientPacket { }

    /// <summary>
    /// A client packet whose payload starts with the Guid of its request.
    /// </summary>
    public abstract class RequestClientPacket : InternalClientPacket, IRequestClientPacket
    {
        private Guid _Id;
        public Guid Id => _Id;

        protected RequestClientPacket(byte Header, ushort Type, ClientRegion Region) : base(Header, Type, Region) { }
        protected RequestClientPacket(byte[] Buffer, Encoding Encode = null) : base(Buffer, Encode) { }

        public override bool Read() => Reader.Read(out _Id);
    }
}
