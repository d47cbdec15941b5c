// Stand-in for the device server and its devices, which are not on these machines: a plain
// console program that speaks ../shared/PROTOCOL.md on 127.0.0.1, so that PADeviceCommanderService
// and BradaLin can run.
//   mono bin/DeviceServer.exe PORT ID=NAME [ID=NAME ...]
// Standard input takes "swipe ID CARD in|out": that device sees a card.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DeviceServer
{
    class CDevice
    {
        public ushort usID;
        public string sName;
        public bool bMonitoring = true;
        public TimeSpan tsClockOffset = TimeSpan.Zero;
        public List<byte[]> lMemory = new List<byte[]>();
        public HashSet<int> hsCards = new HashSet<int>();
        public byte[] byPassword = new byte[0];

        public DateTime Clock
        {
            get { return DateTime.Now + tsClockOffset; }
        }
    }

    class CClient
    {
        public ushort usNumber;
        public NetworkStream nsStream;

        public void Send(ushort usTransmitterID, ushort usReceiverID, byte[] byData)
        {
            byte[] byPacket = new byte[6 + byData.Length];
            BitConverter.GetBytes(usTransmitterID).CopyTo(byPacket, 0);
            BitConverter.GetBytes(usReceiverID).CopyTo(byPacket, 2);
            BitConverter.GetBytes((ushort)byData.Length).CopyTo(byPacket, 4);
            byData.CopyTo(byPacket, 6);
            try
            {
                lock (this)
                {
                    nsStream.Write(byPacket, 0, byPacket.Length);
                }
            }
            catch (Exception)
            {
            }
        }
    }

    static class Program
    {
        private const ushort usEveryDevice = 0xFFFE;
        private const ushort usClient = 0xFFFF;
        private const ushort usEveryClient = 0xFFFD;
        private const byte byDone = 0x06;
        private const byte byRefused = 0x15;

        private static readonly PersianCalendar pcCalendar = new PersianCalendar();
        private static readonly SortedDictionary<ushort, CDevice> dicDevices = new SortedDictionary<ushort, CDevice>();
        private static readonly List<CClient> lClients = new List<CClient>();
        private static readonly object oLock = new object();
        private static int nClientCount;

        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: DeviceServer.exe PORT ID=NAME [ID=NAME ...]");
                return 2;
            }

            for (int i = 1; i < args.Length; i++)
            {
                string[] sParts = args[i].Split(new char[] { '=' }, 2);
                CDevice _CDevice = new CDevice();
                _CDevice.usID = ushort.Parse(sParts[0]);
                _CDevice.sName = sParts.Length > 1 ? sParts[1] : sParts[0];
                dicDevices[_CDevice.usID] = _CDevice;
            }

            TcpListener _TcpListener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            _TcpListener.Start();
            Console.WriteLine("Listening on 127.0.0.1:" + args[0] + " with " + dicDevices.Count + " devices");

            Thread thrConsole = new Thread(ReadConsole);
            thrConsole.IsBackground = true;
            thrConsole.Start();

            while (true)
            {
                TcpClient _TcpClient = _TcpListener.AcceptTcpClient();
                Thread thrClient = new Thread(ServeClient);
                thrClient.IsBackground = true;
                thrClient.Start(_TcpClient);
            }
        }

        private static void ReadConsole()
        {
            string sLine;
            while ((sLine = Console.ReadLine()) != null)
            {
                string[] sParts = sLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                CDevice _CDevice;
                long lCard;
                if (sParts.Length == 4 && sParts[0] == "swipe" && dicDevices.TryGetValue(ushort.Parse(sParts[1]), out _CDevice)
                    && long.TryParse(sParts[2], out lCard) && lCard >= 0 && lCard <= 99999999)
                {
                    Swipe(_CDevice, lCard, sParts[3] == "out" ? (byte)0xEB : (byte)0xE2);
                }
                else
                {
                    Console.WriteLine("usage: swipe ID CARD in|out");
                }
            }
        }

        /// <summary>
        /// The device keeps the record, and sends it to every client while monitoring.
        /// </summary>
        private static void Swipe(CDevice _CDevice, long lCard, byte byInOut)
        {
            string sCard = lCard.ToString();
            if (sCard.Length % 2 == 1)
                sCard = "0" + sCard;

            DateTime dtClock = _CDevice.Clock;
            List<byte> lRecord = new List<byte> { 0xE3, 0xE3, 0xE3, byInOut, (byte)(sCard.Length / 2) };
            for (int i = 0; i < sCard.Length; i += 2)
            {
                lRecord.Add(Convert.ToByte(sCard.Substring(i, 2), 16));
            }
            lRecord.Add(ToBCD(dtClock.Hour));
            lRecord.Add(ToBCD(dtClock.Minute));
            lRecord.Add(ToBCD(pcCalendar.GetYear(dtClock) % 100));
            lRecord.Add(ToBCD(pcCalendar.GetMonth(dtClock)));
            lRecord.Add(ToBCD(pcCalendar.GetDayOfMonth(dtClock)));

            byte[] byRecord = lRecord.ToArray();
            bool bMonitoring;
            lock (oLock)
            {
                _CDevice.lMemory.Add(byRecord);
                bMonitoring = _CDevice.bMonitoring;
            }
            Console.WriteLine("Device " + _CDevice.usID + " saw card " + lCard);

            if (bMonitoring)
            {
                foreach (CClient _CClient in Clients())
                {
                    _CClient.Send(_CDevice.usID, usEveryClient, byRecord);
                }
            }
        }

        private static List<CClient> Clients()
        {
            lock (oLock)
            {
                return new List<CClient>(lClients);
            }
        }

        private static void ServeClient(object oTcpClient)
        {
            TcpClient _TcpClient = (TcpClient)oTcpClient;
            CClient _CClient = new CClient();
            _CClient.nsStream = _TcpClient.GetStream();
            lock (oLock)
            {
                _CClient.usNumber = (ushort)++nClientCount;
                lClients.Add(_CClient);
            }
            Console.WriteLine("Client " + _CClient.usNumber + " connected");

            try
            {
                // The service has no one to press its button: a new client gets the list unasked.
                _CClient.Send(0x01FC, usClient, DeviceList());

                byte[] byHeader = new byte[6];
                while (true)
                {
                    ReadExactly(_CClient.nsStream, byHeader);
                    ushort usReceiverID = BitConverter.ToUInt16(byHeader, 2);
                    byte[] byData = new byte[BitConverter.ToUInt16(byHeader, 4)];
                    ReadExactly(_CClient.nsStream, byData);

                    if (usReceiverID == 0x03FF)
                    {
                        _CClient.Send(0x03FF, usClient, BitConverter.GetBytes(_CClient.usNumber));
                    }
                    else if (usReceiverID == 0x03FD)
                    {
                        _CClient.Send(0x03FD, usClient, DeviceList());
                    }
                    else if (usReceiverID == usEveryDevice)
                    {
                        foreach (CDevice _CDevice in dicDevices.Values)
                        {
                            RunCommand(_CDevice, byData, _CClient);
                        }
                    }
                    else
                    {
                        CDevice _CDevice;
                        if (dicDevices.TryGetValue(usReceiverID, out _CDevice))
                            RunCommand(_CDevice, byData, _CClient);
                        else
                            _CClient.Send(0x0001, usClient, new byte[0]);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                lock (oLock)
                {
                    lClients.Remove(_CClient);
                }
                _TcpClient.Close();
                Console.WriteLine("Client " + _CClient.usNumber + " disconnected");
            }
        }

        private static void ReadExactly(Stream _Stream, byte[] byBuffer)
        {
            int iRead = 0;
            while (iRead < byBuffer.Length)
            {
                int n = _Stream.Read(byBuffer, iRead, byBuffer.Length - iRead);
                if (n <= 0)
                    throw new EndOfStreamException();
                iRead += n;
            }
        }

        /// <summary>
        /// ID (2 LE), type (2 LE, 1 = RS-232), protocol (1), name length (1), name in UTF-16LE.
        /// </summary>
        private static byte[] DeviceList()
        {
            List<byte> lList = new List<byte>();
            foreach (CDevice _CDevice in dicDevices.Values)
            {
                lList.AddRange(BitConverter.GetBytes(_CDevice.usID));
                lList.AddRange(BitConverter.GetBytes((ushort)1));
                lList.Add(0);
                lList.Add((byte)_CDevice.sName.Length);
                lList.AddRange(Encoding.Unicode.GetBytes(_CDevice.sName));
            }
            return lList.ToArray();
        }

        /// <summary>
        /// Applies one frame 01 02 CMD params to the device and answers the client that sent it.
        /// </summary>
        private static void RunCommand(CDevice _CDevice, byte[] byFrame, CClient _CClient)
        {
            if (byFrame.Length < 3 || byFrame[0] != 0x01 || byFrame[1] != 0x02)
                return;

            byte byCommand = byFrame[2];
            byte[] byParameters = new byte[byFrame.Length - 3];
            Array.Copy(byFrame, 3, byParameters, 0, byParameters.Length);
            bool bDone = true;

            lock (oLock)
            {
                try
                {
                    switch (byCommand)
                    {
                        case 0x0A:
                            {
                                DateTime dtClock = _CDevice.Clock;
                                DateTime dtNew = dtClock.Date.Add(new TimeSpan(FromBCD(byParameters[2]), FromBCD(byParameters[1]), FromBCD(byParameters[0])));
                                _CDevice.tsClockOffset += dtNew - dtClock;
                                break;
                            }
                        case 0x0B:
                            {
                                DateTime dtClock = _CDevice.Clock;
                                int iCentury = pcCalendar.GetYear(dtClock) / 100 * 100;
                                DateTime dtNew = pcCalendar.ToDateTime(iCentury + FromBCD(byParameters[3]), FromBCD(byParameters[1]), FromBCD(byParameters[2]), 0, 0, 0, 0).Add(dtClock.TimeOfDay);
                                _CDevice.tsClockOffset += dtNew - dtClock;
                                break;
                            }
                        case 0x0C:
                            _CDevice.byPassword = byParameters;
                            break;
                        case 0x0F:
                        case 0x19:
                            {
                                int iFrom = 0, iTo = 999999;
                                if (byCommand == 0x19)
                                {
                                    iFrom = FromBCD(byParameters[0]) * 10000 + FromBCD(byParameters[1]) * 100 + FromBCD(byParameters[2]);
                                    iTo = FromBCD(byParameters[3]) * 10000 + FromBCD(byParameters[4]) * 100 + FromBCD(byParameters[5]);
                                }
                                int nCount = 0;
                                foreach (byte[] byRecord in _CDevice.lMemory)
                                {
                                    int iIndex = 5 + byRecord[4] + 2;
                                    int iDate = FromBCD(byRecord[iIndex]) * 10000 + FromBCD(byRecord[iIndex + 1]) * 100 + FromBCD(byRecord[iIndex + 2]);
                                    if (iDate >= iFrom && iDate <= iTo)
                                    {
                                        _CClient.Send(_CDevice.usID, usClient, byRecord);
                                        nCount++;
                                    }
                                }
                                byParameters = BitConverter.GetBytes((ushort)nCount);
                                break;
                            }
                        case 0x12:
                        case 0x15:
                            break;
                        case 0x17:
                            _CDevice.bMonitoring = byParameters[0] == 0x54;
                            break;
                        case 0x1B:
                            _CDevice.lMemory.Clear();
                            break;
                        case 0x2A:
                            _CDevice.hsCards.Add(FromBCD(byParameters[0]) * 100 + FromBCD(byParameters[1]));
                            break;
                        case 0x29:
                            bDone = _CDevice.hsCards.Remove(FromBCD(byParameters[0]) * 100 + FromBCD(byParameters[1]));
                            break;
                        default:
                            bDone = false;
                            break;
                    }
                }
                catch (Exception)
                {
                    // A frame too short for its command, or a date that does not exist.
                    bDone = false;
                }
            }

            byte[] byReply = new byte[4 + byParameters.Length];
            byReply[0] = 0x01;
            byReply[1] = 0x02;
            byReply[2] = byCommand;
            byReply[3] = bDone ? byDone : byRefused;
            byParameters.CopyTo(byReply, 4);
            _CClient.Send(_CDevice.usID, usClient, byReply);
            Console.WriteLine("Device " + _CDevice.usID + " command " + byCommand.ToString("X2") + (bDone ? " done" : " refused"));
        }

        private static byte ToBCD(int iValue)
        {
            return (byte)(iValue / 10 * 16 + iValue % 10);
        }

        private static int FromBCD(byte byValue)
        {
            return (byValue >> 4) * 10 + (byValue & 0x0F);
        }
    }
}
