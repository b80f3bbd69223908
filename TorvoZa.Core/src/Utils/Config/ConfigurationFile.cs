using System;
using System.IO;
using System.Xml.Serialization;

namespace TorvoZa.Utils.Config
{
    public static class ConfigurationFile
    {
        /// <summary>
        /// Reads a service's XML settings with XmlSerializer: the file of that name in the current
        /// directory if there is one, else the one shipped beside the program. A missing or
        /// unreadable file is logged and gives false.
        /// </summary>
        public static bool Load<T>(string FileName, out T Settings) where T : class
        {
            Settings = null;
            string FilePath = File.Exists(FileName) ? FileName : Path.Combine(AppContext.BaseDirectory, FileName);
            try
            {
                using (FileStream Stream = File.OpenRead(FilePath))
                    Settings = (T)new XmlSerializer(typeof(T)).Deserialize(Stream);
                EngineLog.Write(EngineLogLevel.Information, "Configuration {0} loaded", FilePath);
                return true;
            }
            catch (Exception Exc)
            {
                EngineLog.Write(EngineLogLevel.Error, "Cannot read configuration {0}: {1}", FilePath, Exc.Message);
                return false;
            }
        }
    }
}
