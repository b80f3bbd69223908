using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using TorvoZa.Networking.Data.Packet;
using TorvoZa.Networking.HandlerStores;

namespace TorvoZa.Networking.Sessions
{
    /// <summary>
    /// A session of the internal link between the services: packets are sent in plain frames,
    /// built on arrival by <see cref="InternalHandlerStore"/> and matched to waiting requests.
    /// </summary>
    public class InternalSession : SessionBase
    {
        private readonly ConcurrentDictionary<Guid, RequestServerPacket> Requests = new ConcurrentDictionary<Guid, RequestServerPacket>();

        public InternalSession(ClientRegion Region, Socket pSocket) : base(Region, pSocket) { }

        public void SendPacket(IInternalServerPacket Packet)
        {
            if (Packet is RequestServerPacket Request)
                Request.Wait(Requests, this);
            SendBuffer(Packet.ToArray());
        }

        protected override void HandleBuffer(byte[] Body)
        {
            IInternalClientPacket Packet = InternalHandlerStore.CreatePacket(Body, SessionID);
            if (Packet != null)
                HandlePacket(Packet);
        }

        protected virtual void HandlePacket(IInternalClientPacket Packet)
        {
            if (Packet is IRequestAnswerClientPacket Answer && Requests.TryRemove(Answer.Id, out RequestServerPacket Request))
                Request.Complete(this, Answer);
            InternalHandlerStore.Handle(this, Packet);
        }
    }
}
