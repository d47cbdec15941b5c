using System.IO;
using PADeviceCommanderService;

namespace BradaLin
{
    /// <summary>
    /// Where the device server is, for this program's own client.
    /// </summary>
    public class CClientConnectionProperties
    {
        public string sServerIP = "127.0.0.1";
        public ushort usServerPort = 10000;
    }

    /// <summary>
    /// Keeps CClientConnectionProperties in one XML file in sPath, as the service keeps its own
    /// settings.
    /// </summary>
    public class CConnectionProperty
    {
        public const string sFileName = "ClientConnectionProperties.xml";

        public bool WriteClientConnectionPropertyFile(string sPath, CClientConnectionProperties ClientConnectionProperties)
        {
            object dtData = null;
            return CXMLManagement.WritePropertyFile(Path.Combine(sPath, sFileName), ClientConnectionProperties, ref dtData);
        }

        public bool ReadClientConnectionPropertyFile(string sPath, CClientConnectionProperties ClientConnectionProperties)
        {
            object dtData = null;
            return CXMLManagement.ReadPropertyFile(Path.Combine(sPath, sFileName), ClientConnectionProperties, ref dtData);
        }

        public bool CheckClientConnectionPropertyFileExist(string sPath)
        {
            return File.Exists(Path.Combine(sPath, sFileName));
        }
    }
}
