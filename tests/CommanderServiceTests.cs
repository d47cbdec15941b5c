using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Npgsql;
using PADeviceClient;
using PADeviceCommanderService;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel. The dialog tests share this collection
    /// because both write and delete files under Application.StartupPath.
    /// </summary>
    [Collection("StartupPath")]
    public class CommanderServiceTests
    {
        /// <summary>
        /// Incremented before use, so the first monitoring port is 9001. This keeps it apart from
        /// the device server ports, which start at 11001.
        /// </summary>
        private static int nNextMonitoringPort = 9000;

        /// <summary>
        /// Finds a non-public instance method by name. An unknown name leaves GetMethod null and
        /// fails with NullReferenceException, and an exception thrown inside the method arrives
        /// wrapped in TargetInvocationException.
        /// </summary>
        internal static object Call(object oTarget, string sMethod, params object[] oArgs)
        {
            return oTarget.GetType().GetMethod(sMethod, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(oTarget, oArgs);
        }

        internal static object Field(object oTarget, string sField)
        {
            return oTarget.GetType().GetField(sField, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(oTarget);
        }

        /// <summary>
        /// Polls every 50 ms without pumping window messages, and throws TimeoutException carrying
        /// sWhat once nTimeout ms have passed. The dialog tests use it as well.
        /// </summary>
        internal static void WaitUntil(Func<bool> fCondition, string sWhat, int nTimeout = 20000)
        {
            DateTime dtEnd = DateTime.Now.AddMilliseconds(nTimeout);
            while (!fCondition())
            {
                if (DateTime.Now > dtEnd)
                    throw new TimeoutException(sWhat);
                Thread.Sleep(50);
            }
        }

        private static CMonitoringConnectionProperties Properties(CDeviceServer _CDeviceServer)
        {
            // Only the two ports are set here. The text-file tests turn bUseTCPPort off
            // themselves, while the TCP test takes every other setting as its default.
            CMonitoringConnectionProperties _CMonitoringConnectionProperties = new CMonitoringConnectionProperties();
            _CMonitoringConnectionProperties.usServerPort = _CDeviceServer.usPort;
            _CMonitoringConnectionProperties.usMonitoringPort = (ushort)Interlocked.Increment(ref nNextMonitoringPort);
            return _CMonitoringConnectionProperties;
        }

        /// <summary>
        /// Writes the settings file and starts the service as mono-service does, then waits until
        /// the device list that the server sends has reached frmMain.
        /// </summary>
        private static srvMain StartService(CMonitoringConnectionProperties _CMonitoringConnectionProperties)
        {
            Assert.True(new CMonitoringConnectionProperty().WriteMonitoringConnectionPropertyFile(Application.StartupPath, _CMonitoringConnectionProperties));
            return StartServiceFromFile();
        }

        /// <summary>
        /// Starts the service on the settings file as it stands.
        /// </summary>
        internal static srvMain StartServiceFromFile()
        {
            srvMain _srvMain = new srvMain();
            Call(_srvMain, "OnStart", new object[] { new string[0] });
            // The array is fetched once and then watched, with entries read by device number.
            // Indexes 1024 and 1025 must come to hold the names given to the device server.
            string[] sDeviceList = (string[])Field(Field(_srvMain, "_frmMain"), "sDeviceList");
            WaitUntil(() => sDeviceList[1024] == "Gate1" && sDeviceList[1025] == "Gate2", "The device list did not come.");
            return _srvMain;
        }

        internal static void StopService(srvMain _srvMain)
        {
            // OnStop runs before the settings file is deleted. Deleting it means the next test
            // that starts from the file sees only what that test wrote.
            Call(_srvMain, "OnStop");
            File.Delete(Path.Combine(Application.StartupPath, CXMLManagement.sFileName));
        }

        private static string Today(string sFormat)
        {
            // Invariant culture keeps the Gregorian calendar and ASCII digits whatever the
            // machine's culture, so the expected dates are built the same way on any machine.
            return DateTime.Now.ToString(sFormat, CultureInfo.InvariantCulture);
        }

        private static string SendTcpCommand(NetworkStream _NetworkStream, string sCommand)
        {
            // Sends the command and takes the reply from a single Read of up to 1024 bytes, so the
            // whole reply must arrive in one piece. A closed connection yields an empty string.
            byte[] byCommand = Encoding.UTF8.GetBytes(sCommand);
            _NetworkStream.Write(byCommand, 0, byCommand.Length);
            byte[] byReply = new byte[1024];
            return Encoding.UTF8.GetString(byReply, 0, _NetworkStream.Read(byReply, 0, byReply.Length));
        }

        [Fact]
        public void SwipesReachTheTcpPortWithTheirDeviceNames()
        {
            using (CDeviceServer _CDeviceServer = new CDeviceServer("1024=Gate1", "1025=Gate2"))
            {
                CMonitoringConnectionProperties _CMonitoringConnectionProperties = Properties(_CDeviceServer);
                srvMain _srvMain = StartService(_CMonitoringConnectionProperties);
                try
                {
                    // Both swipes happen before any client connects, so the service must keep them
                    // queued in order until they are asked for.
                    _CDeviceServer.Swipe(1024, 1234, "in");
                    _CDeviceServer.Swipe(1025, 98765, "out");

                    // The port listens a second at a time, then listens anew: a client that comes
                    // as it closes is refused or reset, and tries again.
                    TcpClient _TcpClient = null;
                    // Retries through WaitUntil until both the connection and the first reply
                    // succeed. Each failed attempt closes its client, and _TcpClient is left
                    // holding the one that worked.
                    Func<string> ConnectAndGetNextRecord = () =>
                    {
                        string sFirstReply = null;
                        WaitUntil(() =>
                        {
                            try
                            {
                                _TcpClient = new TcpClient();
                                _TcpClient.Connect(IPAddress.Loopback, _CMonitoringConnectionProperties.usMonitoringPort);
                                sFirstReply = SendTcpCommand(_TcpClient.GetStream(), "GetNextRecord\r\n");
                                return true;
                            }
                            catch (Exception ex) when (ex is SocketException || ex is IOException)
                            {
                                _TcpClient.Close();
                                return false;
                            }
                        }, "The TCP port did not take a client.");
                        return sFirstReply;
                    };
                    string sFirstRecord = ConnectAndGetNextRecord();
                    using (_TcpClient)
                    {
                        NetworkStream _NetworkStream = _TcpClient.GetStream();
                        // A record is the card number, two quoted groups of four and six digits, a
                        // quoted code and the device name, ending in CRLF. The record swiped first
                        // comes out first.
                        Assert.Matches("^1234,\"\\d{4}\",\"\\d{6}\",\"e2\",\"Gate1\"\r\n$", sFirstRecord);
                        Assert.Matches("^98765,\"\\d{4}\",\"\\d{6}\",\"eb\",\"Gate2\"\r\n$", SendTcpCommand(_NetworkStream, "GetNextRecord\r\n"));
                        // After the two records the queue reports empty, and any command other
                        // than GetNextRecord is answered as unrecognized.
                        Assert.Equal("QueueIsEmpty\r\n", SendTcpCommand(_NetworkStream, "GetNextRecord\r\n"));
                        Assert.Equal("UnrecognizeCommand\r\n", SendTcpCommand(_NetworkStream, "GetLastRecord\r\n"));
                        // Closed with a reset: the port still takes the next client.
                        _TcpClient.Client.LingerState = new LingerOption(true, 0);
                        _TcpClient.Client.Close();
                    }
                    // Reconnecting through the same retry shows that the port serves a second
                    // client and that the queue is still empty.
                    Assert.Equal("QueueIsEmpty\r\n", ConnectAndGetNextRecord());
                    _TcpClient.Close();
                }
                finally
                {
                    StopService(_srvMain);
                }
            }
        }

        [Fact]
        public void SwipesReachTheTextFileWithTheGregorianDate()
        {
            // GetTempFileName creates the file empty, so the wait below is for content, not for
            // the file to appear.
            string sTextFileName = Path.GetTempFileName();
            using (CDeviceServer _CDeviceServer = new CDeviceServer("1024=Gate1", "1025=Gate2"))
            {
                CMonitoringConnectionProperties _CMonitoringConnectionProperties = Properties(_CDeviceServer);
                _CMonitoringConnectionProperties.bUseTCPPort = false;
                _CMonitoringConnectionProperties.bUseTextFile = true;
                _CMonitoringConnectionProperties.sTextFileName = sTextFileName;
                srvMain _srvMain = StartService(_CMonitoringConnectionProperties);
                try
                {
                    _CDeviceServer.Swipe(1025, 98765, "out");
                    WaitUntil(() => File.ReadAllText(sTextFileName) != "", "No line was written.");
                    // Only the second device was swiped, so exactly one line is expected, carrying
                    // today's date as year, month and day and the device name Gate2.
                    Assert.Matches("^31 " + Today("yyyy MM dd") + " \\d{4} 0002 0000098765 00 Gate2\r\n$", File.ReadAllText(sTextFileName));
                }
                finally
                {
                    StopService(_srvMain);
                    File.Delete(sTextFileName);
                }
            }
        }

        /// <summary>
        /// Needs the PostgreSQL server and database that tests/run sets up.
        /// </summary>
        [Fact]
        public void SwipesReachTheDatabaseThroughTheConnectionFile()
        {
            const string sConnectionString = "Host=127.0.0.1;Port=5432;Database=calvitro;Username=calvitro;Password=calvitro";
            DataTable dtConnection = new DataTable("ConnectionList");
            foreach (string sColumn in new string[] { "Product", "Server", "Port", "Database", "UserName", "Password" })
            {
                dtConnection.Columns.Add(sColumn);
            }
            dtConnection.Rows.Add("CalviTroDataCenter", "127.0.0.1", "5432", "calvitro", "calvitro", "calvitro");
            string sConnectionFile = Path.Combine(Application.StartupPath, "CalviTroDataCenter.CS.dat");
            // The connection file holds a single row naming the server, port, database and
            // credentials that the query below also uses.
            Assert.True(General.CXMLManagement.WriteXMLFile(sConnectionFile, dtConnection, new byte[16], new byte[16]));

            // Next excludes its upper bound, so the card is an eight-digit number from 10000000 to
            // 99999998. A random card keeps rows left in the database by earlier runs from
            // matching the query.
            long lCard = new Random().Next(10000000, 99999999);
            using (CDeviceServer _CDeviceServer = new CDeviceServer("1024=Gate1", "1025=Gate2"))
            {
                CMonitoringConnectionProperties _CMonitoringConnectionProperties = Properties(_CDeviceServer);
                _CMonitoringConnectionProperties.bUseConnectionString = true;
                srvMain _srvMain = StartService(_CMonitoringConnectionProperties);
                try
                {
                    _CDeviceServer.Swipe(1024, lCard, "in");
                    using (NpgsqlConnection _NpgsqlConnection = new NpgsqlConnection(sConnectionString))
                    using (NpgsqlCommand _NpgsqlCommand = new NpgsqlCommand("SELECT device_name, to_char(record_time, 'YYYY-MM-DD'), in_out_code FROM received_data WHERE card_number = @card", _NpgsqlConnection))
                    {
                        _NpgsqlCommand.Parameters.AddWithValue("card", lCard);
                        _NpgsqlConnection.Open();
                        List<string> lRows = new List<string>();
                        // The query runs again on each poll, and rows are added only when found.
                        // The first pass that finds any ends the wait, and the assertion then
                        // requires exactly one row.
                        WaitUntil(() =>
                        {
                            using (NpgsqlDataReader _NpgsqlDataReader = _NpgsqlCommand.ExecuteReader())
                            {
                                while (_NpgsqlDataReader.Read())
                                    lRows.Add(_NpgsqlDataReader.GetString(0) + " " + _NpgsqlDataReader.GetString(1) + " " + _NpgsqlDataReader.GetInt16(2));
                            }
                            return lRows.Count > 0;
                        }, "No row was written.");
                        // Each row is the device name, the day as formatted by to_char, and
                        // in_out_code read as a 16-bit integer. An in swipe on device 1024 is
                        // expected to be stored with code 226.
                        Assert.Equal(new List<string> { "Gate1 " + Today("yyyy-MM-dd") + " 226" }, lRows);

                        // A reply that is no record, such as one that comes during a dump, is
                        // dropped and does not end the received-data thread.
                        ReceiveDataResponseClass _ReceiveDataResponseClass = new ReceiveDataResponseClass();
                        _ReceiveDataResponseClass.MonitoringPacketReceived = true;
                        _ReceiveDataResponseClass.TransmitterID = 1024;
                        _ReceiveDataResponseClass.MonitoringPacketBasicFormat = "Memory cleared";
                        // The handler is called directly on the form by reflection. The test
                        // passes if the call returns, because any exception would surface as
                        // TargetInvocationException.
                        Call(Field(_srvMain, "_frmMain"), "_ReceiveDataJobClass_DataProcessCompleteDG", _ReceiveDataResponseClass);
                    }
                }
                finally
                {
                    StopService(_srvMain);
                    File.Delete(sConnectionFile);
                }
            }
        }

        /// <summary>
        /// The dump thread looks at the clock 45 seconds after the start: the times given cover
        /// that minute. The swipes come before the service connects, so only the dump hands them on.
        /// </summary>
        [Fact]
        public void AutomaticDumpHandsOnTheStoredSwipesAndResetsTheDevices()
        {
            string sTextFileName = Path.GetTempFileName();
            using (CDeviceServer _CDeviceServer = new CDeviceServer("1024=Gate1", "1025=Gate2"))
            {
                // These swipes come before the settings are built, while no service is connected,
                // so the devices only store them.
                _CDeviceServer.Swipe(1024, 1234, "in");
                _CDeviceServer.Swipe(1025, 98765, "out");

                CMonitoringConnectionProperties _CMonitoringConnectionProperties = Properties(_CDeviceServer);
                _CMonitoringConnectionProperties.bUseTCPPort = false;
                _CMonitoringConnectionProperties.bUseTextFile = true;
                _CMonitoringConnectionProperties.sTextFileName = sTextFileName;
                _CMonitoringConnectionProperties.bAutomaticDump = true;
                _CMonitoringConnectionProperties.bResetAfterSuccessfulDump = true;
                // Example: started at 10:00:10, the times are 10:00 and 10:01, and a check at
                // 10:00:55 falls in 10:00. Fifteen seconds separate the two offsets, so they cross
                // at most one minute boundary, and the minute of any moment between them is one of
                // the two.
                _CMonitoringConnectionProperties.sAutomaticDumpTimes = DateTime.Now.AddSeconds(40).ToString("HH:mm") + "," + DateTime.Now.AddSeconds(55).ToString("HH:mm");
                srvMain _srvMain = StartService(_CMonitoringConnectionProperties);
                // Taken before the try, so the thread can still be watched after StopService.
                Thread thrAutomaticDump = (Thread)Field(Field(_srvMain, "_frmMain"), "AutomaticDumpThread");
                try
                {
                    // The first wait allows 70 seconds because the dump may come almost a minute
                    // after the start. The device server prints one done line per device for each
                    // of the two commands.
                    _CDeviceServer.WaitFor("Device 1024 command 0F done", 1, 70000);
                    _CDeviceServer.WaitFor("Device 1025 command 0F done");
                    _CDeviceServer.WaitFor("Device 1024 command 1B done");
                    _CDeviceServer.WaitFor("Device 1025 command 1B done");
                    // Exactly two lines are expected, one per device, because the swipes can only
                    // have reached the file through the dump.
                    string[] sLines = File.ReadAllLines(sTextFileName);
                    Assert.Equal(2, sLines.Length);
                    Assert.Contains(sLines, s => s.EndsWith(" 0001 0000001234 00 Gate1"));
                    Assert.Contains(sLines, s => s.EndsWith(" 0002 0000098765 00 Gate2"));
                }
                finally
                {
                    StopService(_srvMain);
                    File.Delete(sTextFileName);
                }
                // The test ends only once the dump thread has left its loop after OnStop, and it
                // allows 5 seconds for that.
                WaitUntil(() => !thrAutomaticDump.IsAlive, "The dump thread did not end.", 5000);
            }
        }

        /// <summary>
        /// Records come byte by byte through BuildRecord: one may be split across packets, and
        /// two devices' records may interleave; bytes outside a record and a wrong length are
        /// passed over.
        /// </summary>
        [Fact]
        public void ReceivedDataBuildsRecordsAcrossPacketsPerDevice()
        {
            // The worker thread reads this same queue, so it is locked whenever it is filled.
            Queue<CCalviTroPacket> qReceivedData = new Queue<CCalviTroPacket>();
            ReceiveDataJobClass _ReceiveDataJobClass = new ReceiveDataJobClass(new SyncEvents(), qReceivedData, null);
            List<string> lRecords = new List<string>();
            // Raised on the worker thread, hence the lock. Replies that are not a record are
            // ignored, so only built records are counted.
            _ReceiveDataJobClass.DataProcessCompleteDG += (_ReceiveDataResponseClass) =>
            {
                if (_ReceiveDataResponseClass.MonitoringPacketReceived)
                    lock (lRecords) lRecords.Add(_ReceiveDataResponseClass.TransmitterID + ":" + _ReceiveDataResponseClass.MonitoringPacketBasicFormat);
            };

            Action<ushort, byte[]> Receive = (usDevice, byData) =>
            {
                CCalviTroPacket _CCalviTroPacket = new CCalviTroPacket();
                _CCalviTroPacket.usTransmitterID = usDevice;
                _CCalviTroPacket.usReceiverID = 0xFFFD;
                _CCalviTroPacket.byData = byData;
                lock (qReceivedData) qReceivedData.Enqueue(_CCalviTroPacket);
            };
            // All four packets are queued before the worker starts, so it takes them in this
            // order, alternating between devices; the expected result shows that each device's
            // bytes are joined separately.
            Receive(1024, new byte[] { 0x01, 0x02, 0x1B, 0x06, 0x54, 0xE3, 0xE3, 0xE3, 0xE2, 0x02, 0x00 });
            Receive(1025, new byte[] { 0xE3, 0xE3, 0xE3, 0xEB, 0x05, 0x11, 0xE3, 0xE3, 0xE3, 0xEB, 0x04, 0x12, 0x34, 0x56, 0x78, 0x23, 0x59 });
            Receive(1024, new byte[] { 0x07, 0x08, 0x30, 0x02, 0x11, 0x10 });
            Receive(1025, new byte[] { 0x05, 0x12, 0x31 });

            Thread thrReceive = new Thread(_ReceiveDataJobClass.ProcessReceivedData);
            thrReceive.IsBackground = true;
            thrReceive.Start();
            try
            {
                WaitUntil(() => { lock (lRecords) return lRecords.Count == 2; }, "The records were not built.");
                // One record per device, first 1024 and then 1025, each in the card, time, date
                // and code form with no device name appended.
                Assert.Equal(new List<string> { "1024:7,\"0830\",\"021110\",\"e2\"", "1025:12345678,\"2359\",\"051231\",\"eb\"" }, lRecords);
            }
            finally
            {
                // The exit event of this worker is never set here, so the thread is stopped with
                // Abort.
                thrReceive.Abort();
            }
        }

        [Fact]
        public void ExitEventEndsTheWorkerLoops()
        {
            // Each worker gets its own event set, so setting all three must end all three loops.
            SyncEvents[] _SyncEvents = { new SyncEvents(), new SyncEvents(), new SyncEvents() };
            // The monitoring job gets an outgoing string queue and a fresh port, the dump job one
            // dump time, and the received-data job an empty packet queue.
            ReceiveDataJobClass _MonitoringDataJobClass = new ReceiveDataJobClass(_SyncEvents[1], null, new Queue<string>());
            _MonitoringDataJobClass.usPortNumber = (ushort)Interlocked.Increment(ref nNextMonitoringPort);
            ReceiveDataJobClass _AutomaticDumpJobClass = new ReceiveDataJobClass(_SyncEvents[2], null, null);
            _AutomaticDumpJobClass.sAutomaticDumpTimes = "08:30";
            Thread[] thrWorkers =
            {
                new Thread(new ReceiveDataJobClass(_SyncEvents[0], new Queue<CCalviTroPacket>(), null).ProcessReceivedData),
                new Thread(_MonitoringDataJobClass.ProcessMonitoringData),
                new Thread(_AutomaticDumpJobClass.ProcessDumpingData)
            };
            foreach (Thread thrWorker in thrWorkers)
            {
                // Background threads, so a worker that never ends cannot keep the test process
                // alive.
                thrWorker.IsBackground = true;
                thrWorker.Start();
            }
            // Gives the three loops half a second to start running before the exit events are set.
            Thread.Sleep(500);
            foreach (SyncEvents _SyncEvent in _SyncEvents)
            {
                _SyncEvent.ExitThreadEvent.Set();
            }
            // Passes only if all three threads end within 5 seconds of their exit events being
            // set.
            WaitUntil(() => thrWorkers.All(thrWorker => !thrWorker.IsAlive), "A worker did not end.", 5000);
        }
    }
}
