/*
 * Wraps reading, writing and checking the monitoring connection settings file in a given folder.
 * Each method builds a new CXMLManagement from the folder and a settings object and calls its
 * matching method with a local object reference, so nothing is kept between calls. Read and write
 * take the caller's settings object as the source or target of the values.
 */
namespace PADeviceCommanderService
{
    public class CMonitoringConnectionProperty
    {
        public CMonitoringConnectionProperty()
        {
        }

        public bool WriteMonitoringConnectionPropertyFile(string sPath, CMonitoringConnectionProperties MonitoringConnectionProperties)
        {
            object dtData = null;
            CXMLManagement _CXMLManagement = new CXMLManagement(sPath, MonitoringConnectionProperties);
            return _CXMLManagement.WriteMonitoringConnectionPropertyFile(ref dtData);
        }

        public bool ReadMonitoringConnectionPropertyFile(string sPath, CMonitoringConnectionProperties MonitoringConnectionProperties)
        {
            object dtData = null;
            CXMLManagement _CXMLManagement = new CXMLManagement(sPath, MonitoringConnectionProperties);
            return _CXMLManagement.ReadMonitoringConnectionPropertyFile(ref dtData);
        }

        public bool CheckMonitoringConnectionPropertyFileExist(string sPath)
        {
            object dtData = null;
            CMonitoringConnectionProperties MonitoringConnectionProperties = null;
            // The existence check needs no settings values, so a null settings object is passed to
            // the constructor.
            CXMLManagement _CXMLManagement = new CXMLManagement(sPath, MonitoringConnectionProperties);
            return _CXMLManagement.CheckMonitoringConnectionPropertyFileExist(ref dtData);
        }
    }
}
