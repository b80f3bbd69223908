using System.Net.Sockets;
using System.Security.Cryptography;
using TorvoZa.Networking.Cryptography;
using TorvoZa.Networking.Data.Packet;
using TorvoZa.Networking.HandlerStores;

namespace TorvoZa.Networking.Sessions
{
    /// <summary>
    /// A session of the game link: on connect the client is told its crypto position
    /// (<see cref="SendNewXorPosition"/>); what it sends is decrypted from there on. What the
    /// server sends is not encrypted.
    /// </summary>
    public class FiestaSession : SessionBase
    {
        public FiestaCryptoProvider Crypto { get; }

        public FiestaSession(ClientRegion Region, Socket pSocket) : base(Region, pSocket)
        {
            Crypto = new FiestaCryptoProvider((ushort)RandomNumberGenerator.GetInt32(FiestaCryptoProvider.TableSize));
        }

        protected override void OnStart() => SendNewXorPosition();

        public virtual void SendNewXorPosition() { }

        public void SendPacket(IFiestaServerPacket Packet) => SendBuffer(Packet.ToArray());

        protected override void HandleBuffer(byte[] Body)
        {
            Crypto.Crypt(Body, 0, Body.Length);
            FiestaHandlerStore.Handle(this, Body);
        }
    }
}
