namespace PADeviceCommanderService
{
    /// <summary>
    /// The service's settings: where the device server is, and which sink takes the records. The
    /// service reads them from its settings file, and BradaLin's service manager writes them.
    /// </summary>
    public class CMonitoringConnectionProperties
    {
        public string sServerIP = "127.000.000.001";
        public ushort usServerPort = 10000;
        public ushort usMonitoringPort = 8094;
        public bool bUseTCPPort = true;
        public bool bUseConnectionString = false;
        public bool bUseTextFile = false;
        public string sTextFileName = "";
        public bool bAutomaticDump = false;
        public bool bResetAfterSuccessfulDump = false;
        public string sAutomaticDumpTimes = "";
    }
}
