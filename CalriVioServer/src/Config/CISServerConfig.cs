using System;
using System.IO;
using System.Xml.Serialization;

namespace CalriVio.Server.Config
{
    /// <summary>
    /// The player's settings, read from CISServerConfig.xml beside the program: the folder that
    /// receives the packages (relative to the program's folder, or absolute), whether the display
    /// mode is changed to HorisontalRes x VerticalRes (Windows only), and whether expired packages
    /// are deleted.
    /// </summary>
    public class CISServerConfig
    {
        public const string FILE_NAME = "CISServerConfig.xml";

        public string Folder = string.Empty;
        public bool ChangeResolution = false;
        public int HorisontalRes = 1024;
        public int VerticalRes = 768;
        public bool DeleteOutdatedPresentations = false;

        public static CISServerConfig Load()
        {
            CISServerConfig config;
            XmlSerializer xs = new XmlSerializer(typeof(CISServerConfig));
            using (StreamReader reader = new StreamReader(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FILE_NAME)))
            {
                config = (CISServerConfig)xs.Deserialize(reader);
            }
            if (config.Folder != string.Empty)
                config.Folder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config.Folder));
            return config;
        }
    }
}
