// Stands in for a zone server, a separate game-server program this project does not hold: its settings.
using System;
using TorvoZa.Networking;
using TorvoZa.Utils.Config.Section.Network;

namespace TorvoZa.ZoneServer
{
    /// <summary>
    /// Read from ZoneServer.xml: the world's zone port and password, the region, IP and port
    /// (ConnectBasePort plus the zone id) the zone announces, its player limit and sync interval (ms).
    /// </summary>
    [Serializable]
    public class ZoneConfiguration
    {
        public const string FileName = "ZoneServer.xml";

        public ConnectInfo ConnectToInfo = new ConnectInfo { Port = 9120, Password = "TorvoZaZone" };
        public ClientRegion Region = ClientRegion.Europe;
        public string ConnectIP = "127.0.0.1";
        public ushort ConnectBasePort = 9200;
        public int MaxPlayers = 100;
        public int SyncInterval = 10000;
    }
}
