using TorvoZa.Networking.Data.Packet;
using TorvoZa.Networking.Sessions;
using TorvoZa.Utils.Core;

namespace TorvoZa.Networking.HandlerStores
{
    /// <summary>
    /// Handlers of the internal link: [InternalHandlerClass] classes with [InternalHandler]
    /// methods, plus every request answer packet so that answers can be built without a handler.
    /// </summary>
    [ServerModule(ServerType.NONE, InitializationStage.HandlerStores)]
    public static class InternalHandlerStore
    {
        private static HandlerTable Table;

        [InitializerMethod]
        public static bool Initialize()
        {
            Table = new HandlerTable(typeof(InternalHandlerClassAttribute), typeof(InternalServerPacket), typeof(IRequestAnswerClientPacket));
            return true;
        }

        public static IInternalClientPacket CreatePacket(byte[] Body, uint SessionID) => Table.Create(Body, SessionID) as IInternalClientPacket;

        public static void Handle(InternalSession Session, IInternalClientPacket Packet) => Table.Handle(Session, (ClientPacket)Packet);

        public static void PRINT_SMSG() => Table.PrintServerPackets();

        public static void PRINT_CMSG() => Table.PrintClientHandlers();
    }
}
