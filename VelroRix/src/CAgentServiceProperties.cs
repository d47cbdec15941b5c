using System;
using System.IO;
using System.Xml.Serialization;

namespace AgentService
{
    /// <summary>
    /// The agent's two settings, kept in one XML file in Application.StartupPath. CAgent reads the
    /// file, and the agent's properties dialog writes it.
    /// </summary>
    public class CAgentServiceProperties
    {
        public const string sFileName = "AgentServiceProperties.xml";

        /// <summary>
        /// Seconds between two checks of the watched service.
        /// </summary>
        public int nTimeInterval;

        /// <summary>
        /// 0 writes nothing to the event log, 1 only errors, 2 everything.
        /// </summary>
        public byte byMessageLevel;

        public CAgentServiceProperties()
        {
            nTimeInterval = 60;
            byMessageLevel = 1;
        }

        public bool ReadAgentServicePropertyFile(string sPath)
        {
            try
            {
                XmlSerializer _XmlSerializer = new XmlSerializer(typeof(CAgentServiceProperties));
                using (FileStream _FileStream = File.OpenRead(Path.Combine(sPath, sFileName)))
                {
                    CAgentServiceProperties _CAgentServiceProperties = (CAgentServiceProperties)_XmlSerializer.Deserialize(_FileStream);
                    nTimeInterval = _CAgentServiceProperties.nTimeInterval;
                    byMessageLevel = _CAgentServiceProperties.byMessageLevel;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool WriteAgentServicePropertyFile(string sPath)
        {
            try
            {
                XmlSerializer _XmlSerializer = new XmlSerializer(typeof(CAgentServiceProperties));
                using (FileStream _FileStream = File.Create(Path.Combine(sPath, sFileName)))
                {
                    _XmlSerializer.Serialize(_FileStream, this);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
