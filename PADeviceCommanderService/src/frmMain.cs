/*
 * Hosts a device client and routes what it receives to worker threads and outputs. Packets from
 * transmitter IDs below 1024 are handled inline, and two of those IDs rebuild the ID-to-name table
 * sDeviceList. Data packets from listed devices go into qReceivedData for the received-data
 * thread, which calls back for each finished record. That callback writes the record to a
 * database, to a queue read by the monitoring thread, or to a text file, depending on the
 * settings. When automatic dump is on, a third thread raises enter and exit events; these signal
 * the received-data thread through syncEvents and send fixed commands to the devices.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PADeviceClient;
using General;

namespace PADeviceCommanderService
{
    public delegate void DataProcessCompleteDelegate(ReceiveDataResponseClass _ReceiveDataResponseClass);
    public delegate void DeviceCommandControlDelegate(ushort usDeviceID);
    public delegate void DumpingModeControlDelegate();

    public partial class frmMain : Form
    {
        /// <summary>
        /// Both 16-byte arrays are passed with the file path to General.CXMLManagement.ReadXMLFile
        /// in CalculateConnectionString.
        /// </summary>
        private byte[] KeyA = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        private byte[] KeyB = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// Holds a device name for each 16-bit device ID, indexed directly by the ID, so every
        /// ushort value has one of the 65536 slots. An empty string means the ID is not in the
        /// latest device list. Data packets from unlisted IDs are dropped, and the enter-dumping
        /// command goes only to listed IDs.
        /// </summary>
        private string[] sDeviceList;
        /// <summary>
        /// Filled by the packet handler and read by the received-data thread. Each access in this
        /// form locks on the queue object itself.
        /// </summary>
        private volatile Queue<CCalviTroPacket> qReceivedData;
        /// <summary>
        /// Filled only in the TCP branch of the data-complete handler, and read by the monitoring
        /// thread.
        /// </summary>
        private volatile Queue<string> qReceivedMonitoringPacket;
        /// <summary>
        /// General1Event is set on entering dumping mode and General2Event on leaving it, both read
        /// by the received-data thread.
        /// </summary>
        private SyncEvents syncEvents;
        private SyncEvents syncMonitoring;
        /// <summary>
        /// Created only when bAutomaticDump is set. Its General1Event is set each time the
        /// received-data thread reports a new dumping packet.
        /// </summary>
        private SyncEvents syncAutomaticDump;
        private Thread ReceivedDataThread;
        private Thread MonitoringDataThread;
        private Thread AutomaticDumpThread;
        /// <summary>
        /// Device IDs that the received-data thread asks to reset. It is cleared on entering
        /// dumping mode and emptied on exit by sending each ID a command.
        /// </summary>
        private CQUEUE qDeviceIDToReset;

        /// <summary>
        /// Stays empty unless bUseConnectionString is set and CalculateConnectionString succeeds.
        /// </summary>
        private string sConnectionString;
        private CMonitoringConnectionProperties _CMonitoringConnectionProperties;

        public frmMain()
        {
            InitializeComponent();

            // Every slot starts as an empty string, not null, because later code compares slots
            // with "" and reads their Length.
            sDeviceList = new string[ushort.MaxValue + 1];
            for (int iCtr = 0; iCtr <= ushort.MaxValue; iCtr++)
            {
                sDeviceList[iCtr] = "";
                Application.DoEvents();
            }

            qDeviceIDToReset = new CQUEUE();
            // The settings must be loaded before the workers below are built, because their flags,
            // port and dump times are copied from them here. A later reread in frmMain_Load does
            // not reach these copies. The data-complete handler reads the settings object live,
            // though, so a reread can change which output branch it uses.
            UpdateMonitoringConnectionProperties();
            qReceivedData = new Queue<CCalviTroPacket>();
            qReceivedMonitoringPacket = new Queue<string>();

            syncEvents = new SyncEvents();
            // This worker gets only the raw-packet queue. It reports finished records through
            // DataProcessCompleteDG, new dumping packets through NewDumpingPacketReceived, and
            // devices to reset through ResetDevice.
            ReceiveDataJobClass _ReceiveDataJobClass = new ReceiveDataJobClass(syncEvents, qReceivedData, null);
            _ReceiveDataJobClass.bResetAfterSuccessfulDump = _CMonitoringConnectionProperties.bResetAfterSuccessfulDump;
            _ReceiveDataJobClass.DataProcessCompleteDG += new DataProcessCompleteDelegate(_ReceiveDataJobClass_DataProcessCompleteDG);
            _ReceiveDataJobClass.NewDumpingPacketReceived += new DumpingModeControlDelegate(_ReceiveDataJobClass_NewDumpingPacketReceived);
            _ReceiveDataJobClass.ResetDevice += new DeviceCommandControlDelegate(_ReceiveDataJobClass_ResetDevice);
            // The thread starts in the constructor, before frmMain_Load starts the device client.
            ReceivedDataThread = new Thread(_ReceiveDataJobClass.ProcessReceivedData);
            ReceivedDataThread.Start();

            syncMonitoring = new SyncEvents();
            // A second ReceiveDataJobClass instance that gets only the monitoring queue and the
            // port from the settings, and runs ProcessMonitoringData.
            ReceiveDataJobClass _MonitoringDataJobClass = new ReceiveDataJobClass(syncMonitoring, null, qReceivedMonitoringPacket);
            _MonitoringDataJobClass.usPortNumber = _CMonitoringConnectionProperties.usMonitoringPort;
            MonitoringDataThread = new Thread(_MonitoringDataJobClass.ProcessMonitoringData);
            MonitoringDataThread.Start();

            sConnectionString = "";
            Application.DoEvents();

            // The connection string is computed only once, here. If that fails, the database
            // branch is still called with an empty string.
            if (_CMonitoringConnectionProperties.bUseConnectionString)
            {
                CalculateConnectionString();
            }

            Application.DoEvents();

            // The dump thread and syncAutomaticDump exist only when bAutomaticDump is set.
            if (_CMonitoringConnectionProperties.bAutomaticDump)
            {
                syncAutomaticDump = new SyncEvents();
                ReceiveDataJobClass _AutomaticDumpJobClass = new ReceiveDataJobClass(syncAutomaticDump, null, null);
                _AutomaticDumpJobClass.bResetAfterSuccessfulDump = _CMonitoringConnectionProperties.bResetAfterSuccessfulDump;
                _AutomaticDumpJobClass.sAutomaticDumpTimes = _CMonitoringConnectionProperties.sAutomaticDumpTimes;
                _AutomaticDumpJobClass.EnterDumpingMode += new DumpingModeControlDelegate(_AutomaticDumpJobClass_EnterDumpingMode);
                _AutomaticDumpJobClass.ExitDumpingMode += new DumpingModeControlDelegate(_AutomaticDumpJobClass_ExitDumpingMode);
                AutomaticDumpThread = new Thread(_AutomaticDumpJobClass.ProcessDumpingData);
                AutomaticDumpThread.Start();
            }
        }

        /// <summary>
        /// Runs when the dump thread leaves dumping mode. It signals General2Event, then sends one
        /// fixed four-byte command, with transmitter ID 0xFFFF, to each device ID queued for reset.
        /// </summary>
        void _AutomaticDumpJobClass_ExitDumpingMode()
        {
            syncEvents.General2Event.Set();

            CCalviTroPacket packet = new CCalviTroPacket();
            packet.usTransmitterID = 0xFFFF;
            packet.byData = new byte[4] { 0x01, 0x02, 0x1B, 0x54 };

            // The loop ends only when Count reaches zero, so reading Data has to remove an entry.
            // A single packet object is reused, and only usReceiverID changes between sends.
            while (qDeviceIDToReset.Count > 0)
            {
                packet.usReceiverID = (ushort)qDeviceIDToReset.Data;
                paDeviceClient.SendCommand(packet);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Runs when the dump thread enters dumping mode. It sets General1Event, drops pending
        /// resets, and sends a different fixed command to every ID with a non-empty name, scanning
        /// all 65536 slots in ID order.
        /// </summary>
        void _AutomaticDumpJobClass_EnterDumpingMode()
        {
            syncEvents.General1Event.Set();
            // Cleared here so that only reset requests made during this dumping session are sent
            // on exit.
            qDeviceIDToReset.Clear();

            CCalviTroPacket packet = new CCalviTroPacket();
            packet.usTransmitterID = 0xFFFF;
            packet.byData = new byte[4] { 0x01, 0x02, 0x0F, 0xFD };

            for (int iCtr = 0; iCtr <= ushort.MaxValue; iCtr++)
            {
                if (sDeviceList[iCtr] != "")
                {
                    packet.usReceiverID = (ushort) iCtr;
                    paDeviceClient.SendCommand(packet);
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Assigning Data adds the ID to the queue that ExitDumpingMode empties.
        /// </summary>
        void _ReceiveDataJobClass_ResetDevice(ushort usDeviceID)
        {
            qDeviceIDToReset.Data = usDeviceID;
        }

        /// <summary>
        /// Wakes the automatic dump thread each time a dumping packet arrives.
        /// </summary>
        void _ReceiveDataJobClass_NewDumpingPacketReceived()
        {
            syncAutomaticDump.General1Event.Set();
        }

        /// <summary>
        /// Runs for each record the received-data thread finishes, and handles only monitoring
        /// packets. Only one output is used, checked in this order: connection string, TCP port,
        /// text file. The first flag that is set wins, even if later flags are set too.
        /// </summary>
        void _ReceiveDataJobClass_DataProcessCompleteDG(ReceiveDataResponseClass _ReceiveDataResponseClass)
        {
            if (_ReceiveDataResponseClass.MonitoringPacketReceived)
            {
                if (_CMonitoringConnectionProperties.bUseConnectionString)
                {
                    // As in the text-file branch, a malformed record is dropped here, so that it
                    // does not end the received-data thread.
                    try
                    {
                        // Quotes become spaces, which is why each field is trimmed. Field 0 is
                        // Reader, field 1 gives two two-digit values, field 2 is a six-digit date,
                        // and field 3 is hex. A missing field or a non-numeric value in fields 0
                        // to 2 throws and drops the record.
                        string[] sArray = _ReceiveDataResponseClass.MonitoringPacketBasicFormat.Replace('"', ' ').Split(',');

                        long Reader = long.Parse(sArray[0].Trim());

                        byte Byte0 = byte.Parse(sArray[2].Trim().Substring(0, 2));
                        byte Byte1 = byte.Parse(sArray[2].Trim().Substring(2, 2));
                        byte Byte2 = byte.Parse(sArray[2].Trim().Substring(4, 2));
                        // The two-digit year is taken as 14YY in the Persian calendar and converted to
                        // Gregorian. For example, 021110 becomes 1402-11-10, which is 2024-01-30, so
                        // Byte0..2 become 24, 1, 30.
                        DateTime date = CDateTimeUtility.ConvertPersianToGregorianDateTime(1400 + Byte0, Byte1, Byte2, 0, 0, 0, 0);
                        Byte0 = (byte)(date.Year % 100);
                        Byte1 = (byte)(date.Month);
                        Byte2 = (byte)(date.Day);

                        byte Byte3 = byte.Parse(sArray[1].Trim().Substring(0, 2));
                        byte Byte4 = byte.Parse(sArray[1].Trim().Substring(2, 2));
                        byte Byte5 = 0x00;

                        byte Byte6 = 0;
                        // TryParse leaves Byte6 at 0 when field 3 is not hex, so a bad field 3
                        // does not drop the record.
                        byte.TryParse(sArray[3].Trim(), System.Globalization.NumberStyles.AllowHexSpecifier, null, out Byte6);

                        byte Byte9 = 0;

                        CGlobal _CGlobal = new CGlobal();
                        // The name comes from sDeviceList when the record is handled, not when the
                        // packet was queued.
                        _CGlobal.RestoreReceivedDataToDatabase(
                            sDeviceList[_ReceiveDataResponseClass.TransmitterID],
                            sConnectionString,
                            Reader,
                            Byte0,
                            Byte1,
                            Byte2,
                            Byte3,
                            Byte4,
                            Byte5,
                            Byte6,
                            Byte9
                            );
                    }
                    catch
                    { }
                }
                else if (_CMonitoringConnectionProperties.bUseTCPPort)
                {
                    // Adds the device name as one more quoted field. For example, the basic record
                    // "1","0830" with the name Gate becomes "1","0830","Gate".
                    StringBuilder _MonitoringPacketDescriptiveFormat = new StringBuilder();
                    _MonitoringPacketDescriptiveFormat.Append(",\"" + sDeviceList[_ReceiveDataResponseClass.TransmitterID] + "\"");
                    _MonitoringPacketDescriptiveFormat = _MonitoringPacketDescriptiveFormat.Insert(0, _ReceiveDataResponseClass.MonitoringPacketBasicFormat);
                    // The TCP port's thread takes the records out of the queue.
                    lock (qReceivedMonitoringPacket)
                    {
                        qReceivedMonitoringPacket.Enqueue(_MonitoringPacketDescriptiveFormat.ToString());
                    }
                    Application.DoEvents();
                }
                else if (_CMonitoringConnectionProperties.bUseTextFile)
                {
                    try
                    {
                        // Same parsing and date conversion as the database branch.
                        string[] sArray = _ReceiveDataResponseClass.MonitoringPacketBasicFormat.Replace('"', ' ').Split(',');

                        long Reader = long.Parse(sArray[0].Trim());

                        byte Byte0 = byte.Parse(sArray[2].Trim().Substring(0, 2));
                        byte Byte1 = byte.Parse(sArray[2].Trim().Substring(2, 2));
                        byte Byte2 = byte.Parse(sArray[2].Trim().Substring(4, 2));
                        DateTime date = CDateTimeUtility.ConvertPersianToGregorianDateTime(1400 + Byte0, Byte1, Byte2, 0, 0, 0, 0);
                        Byte0 = (byte)(date.Year % 100);
                        Byte1 = (byte)(date.Month);
                        Byte2 = (byte)(date.Day);

                        byte Byte3 = byte.Parse(sArray[1].Trim().Substring(0, 2));
                        byte Byte4 = byte.Parse(sArray[1].Trim().Substring(2, 2));
                        byte Byte5 = 0x00;

                        byte Byte6 = 0;
                        byte.TryParse(sArray[3].Trim(), System.Globalization.NumberStyles.AllowHexSpecifier, null, out Byte6);

                        // Builds one space-separated line. For the fields
                        // "123","0830","021110","E2" and the name Gate, it gives 31 2024 01 30
                        // 0830 0001 0000000123 00 Gate, followed by CRLF. The year is written as
                        // 2000 plus the two-digit Gregorian year.
                        string sTextData = "31 ";
                        sTextData += ((2000 + Byte0).ToString()).Trim() + " ";
                        sTextData += (Byte1.ToString()).Trim().PadLeft(2, '0') + " ";
                        sTextData += (Byte2.ToString()).Trim().PadLeft(2, '0') + " ";
                        sTextData += (Byte3.ToString()).Trim().PadLeft(2, '0');
                        sTextData += (Byte4.ToString()).Trim().PadLeft(2, '0') + " ";

                        // Byte6 values 0xE2 and 0xEB become the codes 0001 and 0002. Any other
                        // value is written in decimal, padded to four digits, so 0x05 gives 0005.
                        switch (Byte6)
                        {
                            case 0xe2:
                                sTextData += "0001 ";
                                break;
                            case 0xeb:
                                sTextData += "0002 ";
                                break;
                            default:
                                sTextData += (Byte6.ToString()).Trim().PadLeft(4, '0') + " ";
                                break;
                        }

                        sTextData += (Reader.ToString()).Trim().PadLeft(10, '0') + " ";

                        sTextData += "00 ";

                        sTextData += sDeviceList[_ReceiveDataResponseClass.TransmitterID];

                        sTextData += "\r\n";

                        // AppendAllText creates the file if it does not exist. Any I/O error lands
                        // in the catch below, and the record is lost.
                        File.AppendAllText(_CMonitoringConnectionProperties.sTextFileName, sTextData);
                    }
                    catch
                    { }
                }
            }
        }

        /// <summary>
        /// Rereads the settings into the object loaded in the constructor and points the client at
        /// the configured server. If the client is already running, Running is turned off and on
        /// again, so the client starts again after the address is set.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            RefreshMonitoringConnectionProperties();
            paDeviceClient.ServerIP = _CMonitoringConnectionProperties.sServerIP;
            paDeviceClient.ServerPort = _CMonitoringConnectionProperties.usServerPort;

            if (paDeviceClient.Running)
            {
                paDeviceClient.Running = false;
                paDeviceClient.Running = true;
            }
            else
                paDeviceClient.Running = true;
            Application.DoEvents();
        }

        /// <summary>
        /// The received-data and monitoring threads are aborted here, and the automatic dump
        /// thread too when it was started.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The client is stopped first, so no new packets are queued while the worker threads
            // are aborted.
            paDeviceClient.Running = false;
            Application.DoEvents();
            ReceivedDataThread.Abort();
            Application.DoEvents();
            MonitoringDataThread.Abort();
            Application.DoEvents();
            if (AutomaticDumpThread != null)
            {
                AutomaticDumpThread.Abort();
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Transmitter IDs of 1024 and up are device data. Such a packet is queued only when its
        /// receiver ID is 0xFFFF or 0xFFFD and the sender has a name in sDeviceList. Lower
        /// transmitter IDs are handled by the switch below.
        /// </summary>
        private void paDeviceClient_PacketReceivedEvent(CCalviTroPacket cCalviTroPacket)
        {
            if (cCalviTroPacket.usTransmitterID >= 1024)
            {
                if (cCalviTroPacket.usReceiverID == 0xFFFF || cCalviTroPacket.usReceiverID == 0xFFFD)
                {
                    // Data from devices not in the latest device list is dropped, so the list has
                    // to be received before any data is kept.
                    if (sDeviceList[cCalviTroPacket.usTransmitterID].Length > 0)
                    {
                        // The received-data thread takes the packets out of the queue.
                        lock (qReceivedData)
                        {
                            qReceivedData.Enqueue(cCalviTroPacket);
                        }
                        Application.DoEvents();
                    }
                }
                else
                {
                    Application.DoEvents();
                }
            }
            else
            {
                switch (cCalviTroPacket.usTransmitterID)
                {
                    // Clears the whole list first, then rebuilds it from byData. Each entry holds
                    // a 2-byte ID (low byte first), 3 more fixed bytes, a length byte n, and n
                    // two-byte characters (low byte first). For example, 05 04 x x x 02 41 00 42
                    // 00 stores "AB" under ID 1029.
                    case 0x03FD:
                        {
                            ushort usDeviceID = 0;
                            string sDeviceName = "";

                            int iLength = 0;
                            int iDataLength = 0;
                            int iData = 0;
                            bool bFinish = false;
                            char cName;

                            if (cCalviTroPacket.byData != null)
                            {
                                iDataLength = cCalviTroPacket.byData.Length;
                                for (int iCtr = 0; iCtr <= ushort.MaxValue; iCtr++)
                                {
                                    sDeviceList[iCtr] = "";
                                    Application.DoEvents();
                                }

                                do
                                {
                                    // Five bytes must remain for the ID and the three fixed bytes;
                                    // if fewer remain, parsing stops.
                                    if (iData + 5 <= iDataLength)
                                    {
                                        usDeviceID = (ushort)(cCalviTroPacket.byData[iData + 1] * 256 + cCalviTroPacket.byData[iData + 0]);
                                        iData += 2;

                                        byte btDeviceIDType0 = cCalviTroPacket.byData[iData + 1];
                                        byte btDeviceIDType1 = cCalviTroPacket.byData[iData + 0];
                                        iData += 2;

                                        byte btDeviceType = cCalviTroPacket.byData[iData];
                                        iData++;

                                        // Both checks make sure the length byte and all 2n name
                                        // bytes lie inside byData. A truncated entry stops
                                        // parsing, and only the entries before it are kept. A
                                        // zero-length name stores "", which leaves that ID
                                        // unlisted.
                                        if (iData + 1 <= iDataLength && iData + 1 + cCalviTroPacket.byData[iData] * 2 <= iDataLength)
                                        {
                                            iLength = cCalviTroPacket.byData[iData];
                                            iData++;

                                            sDeviceName = "";
                                            for (int iCtr0 = 0; iCtr0 < iLength * 2; iCtr0 += 2)
                                            {
                                                cName = (char)(cCalviTroPacket.byData[iData + 1] * 256 + cCalviTroPacket.byData[iData + 0]);
                                                sDeviceName += cName.ToString();
                                                iData += 2;
                                            }
                                            // A later entry with the same ID overwrites the
                                            // earlier one.
                                            sDeviceList[usDeviceID] = sDeviceName;
                                        }
                                        else
                                            bFinish = true;
                                    }
                                    else
                                        bFinish = true;
                                }
                                while (bFinish == false);
                            }
                        }
                        break;
                    // Parses the same way as 0x03FD, so either transmitter ID rebuilds the list.
                    case 0x01FC:
                        {
                            ushort usDeviceID = 0;
                            string sDeviceName = "";

                            int iLength = 0;
                            int iDataLength = 0;
                            int iData = 0;
                            bool bFinish = false;
                            char cName;

                            if (cCalviTroPacket.byData != null)
                            {
                                iDataLength = cCalviTroPacket.byData.Length;
                                for (int iCtr = 0; iCtr <= ushort.MaxValue; iCtr++)
                                {
                                    sDeviceList[iCtr] = "";
                                    Application.DoEvents();
                                }

                                do
                                {
                                    if (iData + 5 <= iDataLength)
                                    {
                                        usDeviceID = (ushort)(cCalviTroPacket.byData[iData + 1] * 256 + cCalviTroPacket.byData[iData + 0]);
                                        iData += 2;

                                        byte btDeviceIDType0 = cCalviTroPacket.byData[iData + 1];
                                        byte btDeviceIDType1 = cCalviTroPacket.byData[iData + 0];
                                        iData += 2;

                                        byte btDeviceType = cCalviTroPacket.byData[iData];
                                        iData++;

                                        if (iData + 1 <= iDataLength && iData + 1 + cCalviTroPacket.byData[iData] * 2 <= iDataLength)
                                        {
                                            iLength = cCalviTroPacket.byData[iData];
                                            iData++;

                                            sDeviceName = "";
                                            for (int iCtr0 = 0; iCtr0 < iLength * 2; iCtr0 += 2)
                                            {
                                                cName = (char)(cCalviTroPacket.byData[iData + 1] * 256 + cCalviTroPacket.byData[iData + 0]);
                                                sDeviceName += cName.ToString();
                                                iData += 2;
                                            }
                                            sDeviceList[usDeviceID] = sDeviceName;
                                        }
                                        else
                                            bFinish = true;
                                    }
                                    else
                                        bFinish = true;
                                }
                                while (bFinish == false);
                            }
                        }
                        break;
                    // IDs 0x01FD to 0x01FF, 0x03FE and 0x03FF are ignored. Any other ID below 1024
                    // not named here shows the loop-test message.
                    case 0x0001:
                        MessageBox.Show("No Connection Exist");
                        break;
                    case 0x01FD:
                    case 0x01FE:
                    case 0x01FF:
                    case 0x03FE:
                    case 0x03FF:
                        break;
                    default:
                        MessageBox.Show("Loop Test OK.");
                        break;
                }
            }
        }

        private void btnGetDeviceList_Click(object sender, EventArgs e)
        {
            // sDeviceList is not changed here. It is rebuilt only when a 0x03FD or 0x01FC packet
            // reaches paDeviceClient_PacketReceivedEvent.
            paDeviceClient.GetDeviceIDList();
            Application.DoEvents();
        }

        /// <summary>
        /// Reads a file from the startup folder with KeyA and KeyB. It accepts the file only when
        /// it has exactly one row whose Product column matches the expected name, and then lets
        /// frmDatabaseConnection build sConnectionString from that row. It returns false when the
        /// file cannot be read, when its content does not match, or on any exception.
        /// </summary>
        private bool CalculateConnectionString()
        {
            bool _result = false;
            string sPath = Application.StartupPath + "\\CalviTroDataCenter.CS.dat";
            try
            {
                DataTable dt = new DataTable();
                if (General.CXMLManagement.ReadXMLFile(sPath, ref dt, KeyA, KeyB))
                {
                    if (dt.Rows.Count == 1 && dt.Rows[0]["Product"].ToString().Trim().Equals("CalviTroDataCenter"))
                    {
                        DatabaseManager.frmDatabaseConnection frm = new DatabaseManager.frmDatabaseConnection();
                        _result = frm.GetConnectionString(dt.Rows[0], ref sConnectionString);
                    }
                }

            }
            catch
            { }
            return _result;
        }
        /// <summary>
        /// Starts from a new settings object with its defaults, so a missing settings file leaves
        /// those defaults in use.
        /// </summary>
        private void UpdateMonitoringConnectionProperties()
        {
            _CMonitoringConnectionProperties = new CMonitoringConnectionProperties();
            RefreshMonitoringConnectionProperties();
        }

        private void RefreshMonitoringConnectionProperties()
        {
            CMonitoringConnectionProperty _CConnectionProperty = new CMonitoringConnectionProperty();
            // Without the file nothing is read, and the current values stay as they are.
            if (_CConnectionProperty.CheckMonitoringConnectionPropertyFileExist(Application.StartupPath))
            {
                _CConnectionProperty.ReadMonitoringConnectionPropertyFile(Application.StartupPath, _CMonitoringConnectionProperties);
            }
        }
    }
}
