/*
 * Holds the world service's settings. Initialize loads them from WorldConfiguration.xml and
 * publishes them as the static Instance. The field initializers give a new object's values, such
 * as 100 connections, 2 awaited zones and 5000 ms map timeouts.
 */
using System;
using System.Xml.Serialization;
using TorvoZa.Utils.Config;
using TorvoZa.Utils.Config.Section.Network;

namespace TorvoZa.WorldService.Config
{
    /// <summary>This world: its id, game listener limit, awaited zones and map start/stop timeouts (ms).</summary>
    [Serializable]
    public class WorldServerSection
    {
        /// <summary>
        /// WorldID has no initializer, so a new object has 0. ServerMain.Initialize replaces it
        /// after loading when it is given an id other than byte.MaxValue.
        /// </summary>
        public byte WorldID;
        public uint MaxConnection = 100;
        public byte AwaitingZones = 2;
        public int MapStartTimeOut = 5000;
        public int MapStopTimeOut = 5000;
    }

    /// <summary>
    /// The world service's settings, read from WorldConfiguration.xml.
    /// </summary>
    [Serializable]
    public class WorldConfiguration
    {
        public const string FileName = "WorldConfiguration.xml";

        [XmlIgnore]
        public static WorldConfiguration Instance { get; private set; }

        public ClientRegion ServerRegion = ClientRegion.Europe;
        public DataLoadType Type = DataLoadType.ServerStartup;
        public int ThreadTaskPool = 2;
        public ConnectInfo ConnectToInfo = new ConnectInfo();
        public InternalServerSection InternalServerInfo = new InternalServerSection();
        public WorldServerSection ServerInfo = new WorldServerSection();

        public static bool Initialize()
        {
            if (!ConfigurationFile.Load(FileName, out WorldConfiguration Configuration))
                return false;
            Instance = Configuration;
            return true;
        }
    }
}
