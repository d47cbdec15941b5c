// Stand-in for the device maker's client library (see CCalviTroPacket.cs): the client control.
// It keeps one TCP connection to the device server and speaks the packets of PROTOCOL.md.
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace PADeviceClient
{
    public class PADeviceClient : UserControl
    {
        private const ushort usServerClientID = 0x03FF;
        private const ushort usServerDeviceList = 0x03FD;
        private const int nRetryInterval = 1000;

        private string sServerIP = "127.0.0.1";
        private ushort usServerPort = 10000;
        private string sClientTag = "";
        private volatile bool bRunning;
        private Thread thrConnection;
        private TcpClient tcpClient;
        private readonly object oSendLock = new object();

        public event PacketTransceiverEventDelegate PacketReceivedEvent;
        public event ClientStateChangedEventDelegate ClientStateChangedEvent;

        public string ServerIP
        {
            get { return sServerIP; }
            set { sServerIP = value; }
        }

        public ushort ServerPort
        {
            get { return usServerPort; }
            set { usServerPort = value; }
        }

        public string ClientTag
        {
            get { return sClientTag; }
            set { sClientTag = value; }
        }

        /// <summary>
        /// True connects, and connects again whenever the link drops, until it is set false.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Running
        {
            get { return bRunning; }
            set
            {
                if (value == bRunning)
                    return;

                bRunning = value;
                if (value)
                {
                    thrConnection = new Thread(KeepConnected);
                    thrConnection.IsBackground = true;
                    thrConnection.Start();
                }
                else
                {
                    RaiseClientStateChanged(CommunicationCurrentState.eDisconnecting);
                    CloseConnection();
                    if (thrConnection != null && thrConnection != Thread.CurrentThread)
                        thrConnection.Join(2 * nRetryInterval);
                    thrConnection = null;
                    RaiseClientStateChanged(CommunicationCurrentState.eDisconnected);
                }
            }
        }

        public void SendCommand(CCalviTroPacket cCalviTroPacket)
        {
            Send(cCalviTroPacket.usTransmitterID, cCalviTroPacket.usReceiverID, cCalviTroPacket.byData);
        }

        public void GetDeviceIDList()
        {
            Send(0xFFFF, usServerDeviceList, null);
        }

        public void GetClientID()
        {
            Send(0xFFFF, usServerClientID, null);
        }

        /// <summary>
        /// A masked box gives "127.0  .0  .1" or "127.000.000.001": each part is read as a decimal
        /// number.
        /// </summary>
        private static IPAddress ParseServerIP(string sIP)
        {
            string[] sParts = sIP.Split('.');
            if (sParts.Length != 4)
                return IPAddress.Parse(sIP.Trim());

            byte[] byAddress = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                byAddress[i] = byte.Parse(sParts[i].Trim());
            }
            return new IPAddress(byAddress);
        }

        private void KeepConnected()
        {
            while (bRunning)
            {
                TcpClient _TcpClient = new TcpClient();
                try
                {
                    RaiseClientStateChanged(CommunicationCurrentState.eConnecting);
                    _TcpClient.Connect(ParseServerIP(sServerIP), usServerPort);
                    tcpClient = _TcpClient;
                    if (!bRunning)
                        break;
                    RaiseClientStateChanged(CommunicationCurrentState.eConnected);
                    ReceivePackets(_TcpClient.GetStream());
                }
                catch (Exception)
                {
                    if (bRunning)
                        RaiseClientStateChanged(tcpClient == _TcpClient ? CommunicationCurrentState.eDisconnected : CommunicationCurrentState.eFailed);
                }
                finally
                {
                    tcpClient = null;
                    _TcpClient.Close();
                }

                if (bRunning)
                    Thread.Sleep(nRetryInterval);
            }
        }

        /// <summary>
        /// Reads packets until the server closes the link; throws when it does.
        /// </summary>
        private void ReceivePackets(NetworkStream _NetworkStream)
        {
            byte[] byHeader = new byte[6];
            while (bRunning)
            {
                ReadExactly(_NetworkStream, byHeader);
                CCalviTroPacket cCalviTroPacket = new CCalviTroPacket();
                cCalviTroPacket.usTransmitterID = BitConverter.ToUInt16(byHeader, 0);
                cCalviTroPacket.usReceiverID = BitConverter.ToUInt16(byHeader, 2);
                cCalviTroPacket.byData = new byte[BitConverter.ToUInt16(byHeader, 4)];
                ReadExactly(_NetworkStream, cCalviTroPacket.byData);

                PacketTransceiverEventDelegate _PacketReceivedEvent = PacketReceivedEvent;
                if (_PacketReceivedEvent != null)
                    _PacketReceivedEvent(cCalviTroPacket);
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
        /// Sends nothing while there is no connection.
        /// </summary>
        private void Send(ushort usTransmitterID, ushort usReceiverID, byte[] byData)
        {
            byData = byData ?? new byte[0];
            byte[] byPacket = new byte[6 + byData.Length];
            BitConverter.GetBytes(usTransmitterID).CopyTo(byPacket, 0);
            BitConverter.GetBytes(usReceiverID).CopyTo(byPacket, 2);
            BitConverter.GetBytes((ushort)byData.Length).CopyTo(byPacket, 4);
            byData.CopyTo(byPacket, 6);

            try
            {
                lock (oSendLock)
                {
                    TcpClient _TcpClient = tcpClient;
                    if (_TcpClient != null)
                        _TcpClient.GetStream().Write(byPacket, 0, byPacket.Length);
                }
            }
            catch (Exception)
            {
            }
        }

        private void CloseConnection()
        {
            TcpClient _TcpClient = tcpClient;
            if (_TcpClient != null)
                _TcpClient.Close();
        }

        private void RaiseClientStateChanged(CommunicationCurrentState enNewState)
        {
            ClientStateChangedEventDelegate _ClientStateChangedEvent = ClientStateChangedEvent;
            if (_ClientStateChangedEvent != null)
                _ClientStateChangedEvent(enNewState);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Running = false;
            base.Dispose(disposing);
        }
    }
}
