using System;

namespace TorvoZa.Utils.Config.Section.Network
{
    /// <summary>Where an outgoing internal link connects, and the password it authenticates with.</summary>
    [Serializable]
    public class ConnectInfo
    {
        public string IP = "127.0.0.1";
        public int Port;
        public string Password;
    }

    /// <summary>An internal listener: its port, the password peers must send, and its limits.</summary>
    [Serializable]
    public class InternalServerSection
    {
        public int ListeningPort;
        public string Password;
        public uint MaxConnection = 10;
        public int AuthTimeout = 10000;
        public int SyncTimeout = 30000;
    }
}
