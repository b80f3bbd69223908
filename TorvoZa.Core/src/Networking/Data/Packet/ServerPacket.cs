using System;
using System.Collections.Concurrent;
using System.Text;
using System.Threading.Tasks;
using TorvoZa.Networking.Data.Event;
using TorvoZa.Networking.Sessions;

namespace TorvoZa.Networking.Data.Packet
{
    /// <summary>
    /// A packet to send: <see cref="ToArray"/> writes [byte header][ushort type] and then what
    /// <see cref="Write"/> adds, anew on every call, so one packet can go to several sessions.
    /// </summary>
    public abstract class ServerPacket
    {
        public byte Header { get; }
        public ushort Type { get; }
        private readonly Encoding Encode;
        protected PacketWriter Writer { get; private set; }

        protected ServerPacket(byte Header, ushort Type, Encoding Encode = null)
        {
            this.Header = Header;
            this.Type = Type;
            this.Encode = Encode;
        }

        public virtual void Write() { }

        public byte[] ToArray()
        {
            lock (this)
            {
                Writer = new PacketWriter(Encode);
                Writer.Write(Header);
                Writer.Write(Type);
                Write();
                return Writer.ToArray();
            }
        }
    }

    public interface IInternalServerPacket
    {
        byte[] ToArray();
    }

    public interface IFiestaServerPacket
    {
        byte[] ToArray();
    }

    public abstract class InternalServerPacket : ServerPacket, IInternalServerPacket
    {
        protected InternalServerPacket(byte Header, ushort Type) : base(Header, Type) { }

        public void Send(InternalSession Session) => Session.SendPacket(this);
    }

    public abstract class FiestaServerPacket : ServerPacket, IFiestaServerPacket
    {
        protected FiestaServerPacket(byte Header, ushort Type, Encoding Encode = null) : base(Header, Type, Encode) { }
    }

    /// <summary>
    /// A request: writes its Id first and waits on the session it was sent on for the answer with
    /// the same Id, which raises <see cref="OnRequestComplete"/>; without one in
    /// <see cref="TimeOut"/> it raises <see cref="OnRequestFailed"/>.
    /// </summary>
    public abstract class RequestServerPacket : InternalServerPacket
    {
        public static readonly TimeSpan TimeOut = TimeSpan.FromSeconds(10);

        public Guid Id { get; set; } = Guid.NewGuid();
        public event EventHandler<RequestEventArgs> OnRequestComplete;
        public event EventHandler<RequestEventArgs> OnRequestFailed;

        protected RequestServerPacket(byte Header, ushort Type) : base(Header, Type) { }

        public override void Write() => Writer.Write(Id);

        internal void Wait(ConcurrentDictionary<Guid, RequestServerPacket> Requests, object Session)
        {
            Requests[Id] = this;
            Task.Delay(TimeOut).ContinueWith(_ =>
            {
                if (Requests.TryRemove(new System.Collections.Generic.KeyValuePair<Guid, RequestServerPacket>(Id, this)))
                    OnRequestFailed?.Invoke(Session, new RequestEventArgs(this, null));
            });
        }

        internal void Complete(object Session, IRequestAnswerClientPacket Answer) => OnRequestComplete?.Invoke(Session, new RequestEventArgs(this, Answer));
    }
}
