/*
 * Holds the login service's settings, filled in by ConfigurationFile.Load from the XML file.
 * Fields left out of the file keep their initial values. Initialize must succeed before Instance
 * is used.
 */
using System;
using System.Xml.Serialization;
using TorvoZa.Utils.Config;
using TorvoZa.Utils.Config.Section.Network;

namespace TorvoZa.LoginService.Config
{
    /// <summary>
    /// The login service's settings, read from LoginConfiguration.xml.
    /// </summary>
    [Serializable]
    public class LoginConfiguration
    {
        public const string FileName = "LoginConfiguration.xml";

        [XmlIgnore]
        public static LoginConfiguration Instance { get; private set; }

        public InternalServerSection InternServerInfo = new InternalServerSection();
        public int ThreadTaskPool = 2;
        public LoginDatabaseSection LoginDatabaseSettings = new LoginDatabaseSection();
        public DataLoadType LoadType = DataLoadType.ServerStartup;

        public static bool Initialize()
        {
            // If loading fails, Instance keeps its previous value (null on the first call), and
            // Load has already logged the error.
            if (!ConfigurationFile.Load(FileName, out LoginConfiguration Configuration))
                return false;
            Instance = Configuration;
            return true;
        }
    }
}
