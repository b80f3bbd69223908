/*
 * Static entry point for game-link packets. Initialize builds the handler table, and Handle turns
 * a decrypted body into a packet, runs every matching handler and then disposes the packet. Table
 * is null before Initialize, so Handle and the print commands need it to have run.
 */
using TorvoZa.Networking.Data.Packet;
using TorvoZa.Networking.Sessions;
using TorvoZa.Utils.Core;

namespace TorvoZa.Networking.HandlerStores
{
    /// <summary>
    /// Handlers of the game link: [GameHandlerClass] classes with [GameHandler] methods.
    /// </summary>
    [ServerModule(ServerType.NONE, InitializationStage.HandlerStores)]
    public static class FiestaHandlerStore
    {
        private static HandlerTable Table;

        [InitializerMethod]
        public static bool Initialize()
        {
            Table = new HandlerTable(typeof(GameHandlerClassAttribute), typeof(FiestaServerPacket));
            return true;
        }

        public static void Handle(FiestaSession Session, byte[] Body)
        {
            ClientPacket Packet = Table.Create(Body, Session.SessionID);
            if (Packet == null)
                return;
            Table.Handle(Session, Packet);
            Packet.Dispose();
        }

        public static void PRINT_SMSG() => Table.PrintServerPackets();

        public static void PRINT_CMSG() => Table.PrintClientHandlers();
    }
}
