/*
 * Runs a TCP listener that hands queued monitoring records to one client at a time, and worker
 * loops that process queued device packets and start or stop dumping mode at set clock times.
 * ReceiveDataJobClass shares its auto-reset events with SyncEvents: exit, General1 and General2
 * sit at indices 2, 3 and 4 of its own wait array, after its accept Ack and Nack events.
 * ProcessMonitoringData, ProcessReceivedData and ProcessDumpingData are thread bodies that each
 * loop on WaitAny over that array. Each returns when it receives the exit event. The socket field
 * cSocket holds the listener until a client connects and the accepted connection after that;
 * setting it to null makes Connect bind a new listener.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ServiceProcess;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Text;

using PADeviceClient;
using General;

namespace PADeviceCommanderService
{
    /// <summary>
    /// Holds no state, and constructing it does nothing.
    /// </summary>
    public class CReceiveDataManagement
    {
        public CReceiveDataManagement()
        {
        }
    }

    /// <summary>
    /// Carries the result of handling one packet or message to DataProcessCompleteDG subscribers.
    /// </summary>
    public class ReceiveDataResponseClass
    {
        private bool bMonitoringPacket;
        private string sMonitoringPacketBasicFormat;
        private ushort usTransmitterID;

        public bool MonitoringPacketReceived
        {
            get { return bMonitoringPacket; }
            set { bMonitoringPacket = value; }
        }

        public string MonitoringPacketBasicFormat
        {
            get { return sMonitoringPacketBasicFormat; }
            set { sMonitoringPacketBasicFormat = value; }
        }

        public ushort TransmitterID
        {
            get { return usTransmitterID; }
            set { usTransmitterID = value; }
        }

        public ReceiveDataResponseClass()
        {
            Reset();
        }

        /// <summary>
        /// ProcessReceivedData reuses one instance for every packet and calls this first, so values
        /// from the last packet do not carry over. The defaults are false, an empty string and
        /// transmitter 0.
        /// </summary>
        public void Reset()
        {
            bMonitoringPacket = false;
            sMonitoringPacketBasicFormat = "";
            usTransmitterID = 0;
        }
    }

    /// <summary>
    /// Auto-reset events: one Set releases a single waiting thread and then clears. The loops below
    /// all wait on these same handles, so whichever WaitAny sees a signal first consumes it.
    /// </summary>
    public class SyncEvents
    {
        AutoResetEvent _exitThreadEvent;
        WaitHandle[] _eventArray;
        EventWaitHandle _General1Event;
        EventWaitHandle _General2Event;

        public SyncEvents()
        {
            _exitThreadEvent = new AutoResetEvent(false);
            _General1Event = new AutoResetEvent(false);
            _General2Event = new AutoResetEvent(false);
            _eventArray = new WaitHandle[3];
            _eventArray[0] = _exitThreadEvent;
            _eventArray[1] = _General1Event;
            _eventArray[2] = _General2Event;
        }

        public AutoResetEvent ExitThreadEvent
        {
            get { return _exitThreadEvent; }
        }

        public EventWaitHandle General1Event
        {
            get { return _General1Event; }
        }

        public EventWaitHandle General2Event
        {
            get { return _General2Event; }
        }

        public WaitHandle[] EventArray
        {
            get { return _eventArray; }
        }
    }

    public partial class ReceiveDataJobClass
    {
        /// <summary>
        /// Milliseconds between idle dump checks. This is shorter than a minute, so while idle
        /// every clock minute gets at least one check and no configured HH:MM is passed over.
        /// </summary>
        private const int nTimeIntervalToCheck = 45000;
        /// <summary>
        /// Number of consecutive one-second waits with no General event after which dumping ends: 5
        /// quiet seconds.
        /// </summary>
        private const int nDumpingTimeout = 5;

        private SyncEvents _syncEvents;

        /// <summary>
        /// Other threads fill these queues; the code here locks on the queue object itself around
        /// each Dequeue.
        /// </summary>
        private volatile Queue<CCalviTroPacket> qReceivedData;
        private volatile Queue<String> qReceivedMonitoringPacket;

        private AutoResetEvent _eventAck;
        private AutoResetEvent _eventNack;
        /// <summary>
        /// The index order is 0 Ack, 1 Nack, 2 exit, 3 General1, 4 General2. WaitAny returns the
        /// lowest signaled index, and every switch in this class depends on that order.
        /// </summary>
        private WaitHandle[] _eventArray;

        public event DataProcessCompleteDelegate DataProcessCompleteDG;
        /// <summary>
        /// A 1 ms wait, so the polling loops go round about once per millisecond when nothing is
        /// signaled.
        /// </summary>
        private int nWaitForTimeout = 1;

        public ReceiveDataJobClass(SyncEvents e, Queue<CCalviTroPacket> qReceivedDataValue, Queue<String> qReceivedMonitoringPacketValue)
        {
            _syncEvents = e;
            qReceivedData = qReceivedDataValue;
            qReceivedMonitoringPacket = qReceivedMonitoringPacketValue;
            _eventAck = new AutoResetEvent(false);
            _eventNack = new AutoResetEvent(false);
            _eventArray = new WaitHandle[5];
            _eventArray[0] = _eventAck;
            _eventArray[1] = _eventNack;
            _eventArray[2] = e.ExitThreadEvent;
            _eventArray[3] = e.General1Event;
            _eventArray[4] = e.General2Event;

            // Sized 65536 so that any ushort transmitter ID indexes these tables directly.
            byDeep = new byte[ushort.MaxValue + 1];
            usLocation = new ushort[ushort.MaxValue + 1];
            bAddDataToTable = new bool[ushort.MaxValue + 1];
            byCardNumber = new byte[ushort.MaxValue + 1, 4];
            byCardNumberLength = new byte[ushort.MaxValue + 1];
            byCardNumberIndex = new byte[ushort.MaxValue + 1];
            sCardNumber = new string[ushort.MaxValue + 1];
            byHour = new byte[ushort.MaxValue + 1];
            byMinute = new byte[ushort.MaxValue + 1];
            sTime = new string[ushort.MaxValue + 1];
            byYear = new byte[ushort.MaxValue + 1];
            byMonth = new byte[ushort.MaxValue + 1];
            byDay = new byte[ushort.MaxValue + 1];
            sDate = new string[ushort.MaxValue + 1];
            sInOutTypeCode = new string[ushort.MaxValue + 1];
            sInOutType = new string[ushort.MaxValue + 1];
            byE3Counter = new byte[ushort.MaxValue + 1];
            bPassingE3 = new bool[ushort.MaxValue + 1];

            cSocket = null;
            // Defaults are a one-second wait for a client and port 8094. The fields are public, so
            // callers can change them before starting the threads.
            nWaitForLANConnecting = 1000;
            usPortNumber = 8094;

            bResetAfterSuccessfulDump = false;
            sAutomaticDumpTimes = "";

            _CCalviTroSupport = new CCalviTroSupport();
            _CCalviTroSupport.DisplayResponseMessageEvent += new DisplayResponseMessageDelegate(_CCalviTroSupport_DisplayResponseMessageEvent);
        }

        /// <summary>
        /// Each pass calls Connect, which does nothing while cSocket is set, and then waits 1 ms.
        /// Only index 2 ends the loop, so after a disconnect the next pass binds a new listener.
        /// </summary>
        public void ProcessMonitoringData()
        {
            while (true)
            {
                Connect();
                if (WaitHandle.WaitAny(_eventArray, nWaitForTimeout, true) == 2) //ExitThreadEvent
                {
                    return;
                }
            }
        }

        /// <summary>
        /// When cSocket is null the reply is dropped. Exceptions are swallowed, and SendCallback
        /// finishes the send.
        /// </summary>
        public void Send(string sData)
        { 
            try
            {
                if (cSocket != null)
                {
                    byte[] byData = Encoding.UTF8.GetBytes(sData);
                    cSocket.BeginSend(
                                byData, 0, byData.Length, 0,
                                new AsyncCallback(SendCallback), cSocket);
                }
            }
            catch (System.Net.Sockets.SocketException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Does nothing while a listener or client socket exists. Otherwise it binds and listens,
        /// then blocks until AcceptCallback signals Ack or Nack, exit arrives, or the wait times
        /// out.
        /// </summary>
        public void Connect()
        {
            try
            {
                if (cSocket == null)
                {
                    cSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    IPHostEntry ipHostInfo = Dns.GetHostEntry(Dns.GetHostName());
                    // The socket is IPv4, so it takes the host's first IPv4 address.
                    IPAddress ipAddress = Array.Find(ipHostInfo.AddressList, a => a.AddressFamily == AddressFamily.InterNetwork) ?? ipHostInfo.AddressList[0];
                    IPEndPoint localEndPoint = new IPEndPoint(ipAddress, usPortNumber);

                    // Bind throws SocketException if the port is in use. The catch below closes
                    // the socket and sets it to null, so the next pass tries again.
                    cSocket.Bind(localEndPoint);
                    cSocket.Listen(100);
                    // The accept completes on a pool thread in AcceptCallback, which sets
                    // _eventAck or _eventNack for the wait below.
                    cSocket.BeginAccept(new AsyncCallback(AcceptCallback), cSocket);

                    // lnResponse starts as Ack, so the wait below always runs.
                    LocalNetworkResponse lnResponse = LocalNetworkResponse.Ack;

                    if (lnResponse == LocalNetworkResponse.Ack)
                    {
                        // Waits up to nWaitForLANConnecting, 1000 ms by default. Indices 3 and 4
                        // (General1 and General2) fall into default and count as Timeout.
                        switch (WaitHandle.WaitAny(_eventArray, nWaitForLANConnecting, true))
                        {
                            case 0: //Port Connected
                                {
                                    lnResponse = LocalNetworkResponse.Ack;
                                    break;
                                }
                            case 1: //Port Not Connected
                                {
                                    lnResponse = LocalNetworkResponse.Nack;
                                    break;
                                }
                            case 2:
                                {
                                    lnResponse = LocalNetworkResponse.Canceled;
                                    // Set again, so that the loop that called Connect sees it
                                    // and ends.
                                    _syncEvents.ExitThreadEvent.Set();
                                    break;
                                }
                            default:
                                {
                                    lnResponse = LocalNetworkResponse.Timeout;
                                    break;
                                }
                        }
                    }

                    // Any result other than Ack closes the listener and sets it to null. For
                    // example, with no client within 1000 ms the listener closes and
                    // ProcessMonitoringData calls Connect again about 1 ms later.
                    if (lnResponse != LocalNetworkResponse.Ack)
                    {
                        if (cSocket != null)
                        {
                            cSocket.Close();
                            cSocket = null;
                        }
                    }

                }
            }
            catch (System.Net.Sockets.SocketException)
            {
                if (cSocket != null)
                {
                    cSocket.Close();
                    cSocket = null;
                }
            }
        }

        /// <summary>
        /// Replaces cSocket with the accepted connection before setting Ack, so Connect keeps a
        /// live socket. It then closes the listener, so one client is served until it disconnects,
        /// and starts the read loop.
        /// </summary>
        public void AcceptCallback(IAsyncResult _IAsyncResult)
        {
            try
            {
                Socket scState = (Socket)_IAsyncResult.AsyncState;
                Socket scAccepted = scState.EndAccept(_IAsyncResult);
                cSocket = scAccepted;
                _eventAck.Set();

                scState.Close();

                StateObject soState = new StateObject();
                soState.WorkSocket = scAccepted;
                scAccepted.BeginReceive(soState.byBuffer, 0, StateObject.BufferSize, 0,
                    new AsyncCallback(ReadCallback), soState);
            }
            catch (System.Net.Sockets.SocketException)
            {
                // An accept that fails signals Nack. This includes the listener being closed by
                // Connect, which makes EndAccept throw an exception caught below.
                _eventNack.Set();
            }
            catch (Exception)
            {
                _eventNack.Set();
            }
        }

        /// <summary>
        /// Finishes the send. Errors are ignored, so a lost reply is not sent again.
        /// </summary>
        private void SendCallback(IAsyncResult _IAsyncResult)
        {
            try
            {
                Socket scState = (Socket)_IAsyncResult.AsyncState;
                scState.EndSend(_IAsyncResult);
            }
            catch (System.Net.Sockets.SocketException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each completed read of up to 1024 bytes is decoded as UTF-8, handled as one command, and
        /// then the next read starts. A zero-byte read means the client closed the connection, so
        /// Disconnect sets cSocket to null and the monitoring loop listens again.
        /// </summary>
        private void ReadCallback(IAsyncResult _IAsyncResult)
        {
            try
            {
                StateObject soState = (StateObject)_IAsyncResult.AsyncState;
                Socket scState = soState.WorkSocket;
                if (scState.Connected)
                {
                    int iRead = scState.EndReceive(_IAsyncResult);
                    if (iRead > 0)
                    {
                        byte[] byData = new byte[iRead];
                        Array.Copy(soState.byBuffer, byData, iRead);

                        IPEndPoint ip = (IPEndPoint)scState.RemoteEndPoint;
                        int iPortNo = ip.Port;
                        String sIPAddress = ip.Address.ToString();

                        // The bytes of a single read form the command, so "GetNextRecord\r\n"
                        // split over two reads, or two commands in one read, do not match in
                        // ProcessReceivedCommand.
                        String sData = Encoding.UTF8.GetString(byData);
                        ProcessReceivedCommand(sData);

                        // Reading again only after the reply is queued keeps one receive
                        // outstanding, so one client's commands are handled in order.
                        scState.BeginReceive(soState.byBuffer, 0, StateObject.BufferSize, 0,
                              new AsyncCallback(ReadCallback), soState);
                    }
                    else
                    {
                        Disconnect();
                    }
                }
                else
                {
                    Disconnect();
                }
            }
            catch (System.Net.Sockets.SocketException)
            {
                // The client reset the connection: the port listens anew.
                Disconnect();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Closing the socket and setting cSocket to null tells Connect to bind a fresh listener.
        /// </summary>
        private void Disconnect()
        {
            cSocket.Close();
            cSocket = null;
        }

        /// <summary>
        /// Every received chunk gets exactly one CRLF-terminated reply, because Send runs in
        /// finally. For example, "GetNextRecord\r\n" with " 12,34 " queued returns "12,34\r\n", and
        /// an empty queue returns "QueueIsEmpty\r\n". The match is exact and case-sensitive, so
        /// "getnextrecord\r\n" gets "UnrecognizeCommand\r\n".
        /// </summary>
        private void ProcessReceivedCommand(string sCommand)
        {
            string sData = "";
            try
            {
                switch (sCommand)
                {
                    case "GetNextRecord\r\n":
                        {
                            // frmMain fills the queue on the received-data thread.
                            lock (qReceivedMonitoringPacket)
                            {
                                if (qReceivedMonitoringPacket.Count > 0)
                                {
                                    // Trim removes padding and line breaks at either end of the
                                    // record, so the single CRLF added here marks where the record
                                    // ends.
                                    sData = qReceivedMonitoringPacket.Dequeue().ToString().Trim() + "\r\n";
                                }
                                else
                                {
                                    sData = "QueueIsEmpty\r\n";
                                }
                            }

                            break;
                        }
                    default:
                        {
                            sData = "UnrecognizeCommand\r\n";
                            break;
                        }
                }
            }
            catch
            {
                // Any exception while taking a record is answered so that the client can ask
                // again.
                sData = "ErrorTryAgain\r\n";
            }
            finally
            {
                Send(sData);
            }
        }

        /// <summary>
        /// Outcomes of waiting for a client in Connect.
        /// </summary>
        private enum LocalNetworkResponse : byte
        {
            Unspecified = 0,
            Wait = 1,
            Ack = 2,
            Nack = 3,
            Timeout = 4,
            Canceled = 5
        }

        /// <summary>
        /// Per-connection read state passed through BeginReceive. Its buffer limits one read to
        /// 1024 bytes.
        /// </summary>
        private class StateObject
        {
            public Socket WorkSocket = null;
            public const int BufferSize = 1024;
            public byte[] byBuffer = new byte[BufferSize];
        }

        public event DumpingModeControlDelegate NewDumpingPacketReceived;
        public event DeviceCommandControlDelegate ResetDevice;
        /// <summary>
        /// Handles messages from the device support object. A message with exactly one '-' is
        /// checked for the pattern "x,0-False,False": "A,0-False,False" matches, so the device is
        /// reset if bResetAfterSuccessfulDump is set and the message is consumed. Other one-dash
        /// messages are dropped. Messages with no '-' or several are forwarded as monitoring
        /// packets.
        /// </summary>
        void _CCalviTroSupport_DisplayResponseMessageEvent(CDisplayResponseMessage _CDisplayResponseMessage)
        {
            if (_CDisplayResponseMessage.bShowMessage)
            {
                string sMessage = _CDisplayResponseMessage.sMessage;

                string[] sSplit = sMessage.Split('-');

                if (sSplit.Length == 2)
                {
                    string[] sSplit1 = sSplit[0].Split(',');
                    string[] sSplit2 = sSplit[1].Split(',');

                    if (sSplit1.Length == 2)
                    {
                        if ((sSplit2.Length == 2) && (sSplit1[1].Contains("0")) && (sSplit2[0].Contains("False")) && (sSplit2[1].Contains("False")))
                        {
                            if (bResetAfterSuccessfulDump)
                            {
                                ResetDevice(_CDisplayResponseMessage.usTransmitterID);
                            }

                            return;
                        }
                    }
                }
                else
                {
                    // For example, "12,34" has no '-' and reaches subscribers in
                    // MonitoringPacketBasicFormat with the sender's transmitter ID.
                    ReceiveDataResponseClass _ReceiveDataResponseClass = new ReceiveDataResponseClass();
                    _ReceiveDataResponseClass.MonitoringPacketReceived = true;
                    _ReceiveDataResponseClass.TransmitterID = _CDisplayResponseMessage.usTransmitterID;
                    _ReceiveDataResponseClass.MonitoringPacketBasicFormat = sMessage;
                    DataProcessCompleteDG(_ReceiveDataResponseClass);
                }
            }
        }

        ushort[] usLocation;
        byte[] byDeep;
        bool[] bAddDataToTable;
        byte[,] byCardNumber;
        byte[] byCardNumberLength;
        byte[] byCardNumberIndex;
        string[] sCardNumber;
        byte[] byHour;
        byte[] byMinute;
        string[] sTime;
        byte[] byYear;
        byte[] byMonth;
        byte[] byDay;
        string[] sDate;
        string[] sInOutTypeCode;
        string[] sInOutType;
        byte[] byE3Counter;
        bool[] bPassingE3;
        PADeviceClient.CCalviTroSupport _CCalviTroSupport;

        /// <summary>
        /// Handles at most one queued packet per pass, then waits up to 1 ms for events. General1
        /// switches to dump mode and General2 switches back; Ack and Nack are ignored.
        /// </summary>
        public void ProcessReceivedData()
        {
            ReceiveDataResponseClass _ReceiveDataResponseClass = new ReceiveDataResponseClass();
            byte[] byData = null;
            bool bDumpMode = false;

            while (true)
            {
                // Count is read outside the lock, and the Dequeue itself happens inside it.
                if (this.qReceivedData.Count > 0)
                {
                    _ReceiveDataResponseClass.Reset();

                    CCalviTroPacket _CCalviTroPacket;
                    // The device client's thread fills the queue.
                    lock (this.qReceivedData)
                    {
                        _CCalviTroPacket = this.qReceivedData.Dequeue();
                    }
                    ushort usTransmitterID = _CCalviTroPacket.usTransmitterID;
                    _ReceiveDataResponseClass.TransmitterID = usTransmitterID;

                    // In dump mode the whole packet goes to the support object, which reports back
                    // through the handler above. Otherwise each byte goes to BuildRecord, which
                    // shares one response object.
                    if (bDumpMode)
                    {
                        _CCalviTroSupport.CalviTroPacketReceived(_CCalviTroPacket);

                        this.NewDumpingPacketReceived();
                    }
                    else
                    {
                        byData = _CCalviTroPacket.byData;
                        for (int i = 0; i < byData.GetLength(0); i++)
                        {
                            BuildRecord(usTransmitterID, "", byData[i], _ReceiveDataResponseClass);
                        }
                    }

                    // Raised after every packet in either mode, always with the same instance. A
                    // subscriber that keeps it will see it Reset on the next packet.
                    DataProcessCompleteDG(_ReceiveDataResponseClass);
                }

                switch (WaitHandle.WaitAny(_eventArray, nWaitForTimeout, true))
                {
                    case 2: //ExitThreadEvent
                        {
                            return;
                        }
                    case 3: //General1Event
                        {
                            bDumpMode = true;
                            _CCalviTroSupport.ShowExistDateOnDevice = false;
                            _CCalviTroSupport.EnterDumpingMode();
                            break;
                        }
                    case 4: //General2Event
                        {
                            bDumpMode = false;
                            _CCalviTroSupport.ShowExistDateOnDevice = false;
                            _CCalviTroSupport.ExitDumpingMode();
                            break;
                        }

                }
            }
        }

        public event DumpingModeControlDelegate EnterDumpingMode;
        public event DumpingModeControlDelegate ExitDumpingMode;
        
        public bool bResetAfterSuccessfulDump;
        public string sAutomaticDumpTimes;
        public ushort usPortNumber;
        public int nWaitForLANConnecting;
        Socket cSocket;

        /// <summary>
        /// Reads "HH:MM" times from sAutomaticDumpTimes once at start. It then alternates between
        /// an idle phase that checks the clock and a dumping phase that ends after 5 quiet seconds.
        /// It raises EnterDumpingMode and ExitDumpingMode at those points, and exits on the exit
        /// event or any exception.
        /// </summary>
        public void ProcessDumpingData()
        {
            // Comma-separated "HH:MM" entries: "08:30, 17:05" gives rows {8,30} and {17,5}. An
            // empty string gives one entry, which fails to parse.
            string[] sAllTimesSplit = sAutomaticDumpTimes.Trim().Split(',');
            int nAllTimesCount = sAllTimesSplit.Length;
            int[,] iAllTimes = new int[nAllTimesCount, 2];

            bool bStartDumping = false;
            int nDumpingTimeoutCounter = 0;
            // The minute of the last dump: a dump that ends within its minute is not started
            // again at the next check.
            string sLastDumpingMinute = "";

            try
            {
                for (int i = 0; i < nAllTimesCount; i++)
                {
                    string[] sTimeSplit = sAllTimesSplit[i].Trim().Split(':');
                    try
                    {
                        // An entry without ':' throws when reading index 1, so it lands in the
                        // catch.
                        iAllTimes[i, 0] = int.Parse(sTimeSplit[0]);
                        iAllTimes[i, 1] = int.Parse(sTimeSplit[1]);
                    }
                    catch
                    {
                        // An empty or malformed time matches no hour; the others still dump.
                        iAllTimes[i, 0] = -1;
                    }
                }

                while (true)
                {
                    if (bStartDumping == true)
                    {
                        if (nDumpingTimeoutCounter < nDumpingTimeout)
                        {
                            // A General1 or General2 signal counts as activity and restarts the
                            // count. A timeout, Ack or Nack adds one quiet second, so after the
                            // last activity 5 one-second timeouts end dumping.
                            switch (WaitHandle.WaitAny(_eventArray, 1000, true))
                            {
                                case 2://ExitThreadEvent
                                    {
                                        return;
                                    }
                                case 3://General1Event
                                    {
                                        nDumpingTimeoutCounter = 0;
                                        continue;
                                    }
                                case 4://General2Event
                                    {
                                        nDumpingTimeoutCounter = 0;
                                        continue;
                                    }
                                default:
                                    {
                                        nDumpingTimeoutCounter++;
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            // Resets the counter and raises ExitDumpingMode, then goes back to
                            // idle checking.
                            bStartDumping = false;
                            nDumpingTimeoutCounter = 0;

                            this.ExitDumpingMode();
                        }
                    }
                    else
                    {
                        // Waits 45 seconds or until any event. Only exit returns; any other signal
                        // just makes the check run early.
                        if (WaitHandle.WaitAny(_eventArray, nTimeIntervalToCheck, true) == 2) //ExitThreadEvent
                        {
                            return;
                        }

                        // For example, with "08:30" configured, a check at 08:30:40 starts dumping
                        // and stores the minute key. If dumping ends by 08:30:50, the next check
                        // finds the same key and does not start again.
                        for (int i = 0; i < nAllTimesCount; i++)
                        {
                            DateTime _DateTime = DateTime.Now;
                            if (_DateTime.Hour == iAllTimes[i, 0])
                            {
                                if (DateTime.Now.Minute == iAllTimes[i, 1] && _DateTime.ToString("yyyyMMddHHmm") != sLastDumpingMinute)
                                {
                                    //Enter Dumping Mode
                                    bStartDumping = true;
                                    nDumpingTimeoutCounter = 0;
                                    sLastDumpingMinute = _DateTime.ToString("yyyyMMddHHmm");

                                    this.EnterDumpingMode();
                                    // The break starts at most one dump per check, even if two
                                    // entries name the same time.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            { 
            }
        }
    }
}
