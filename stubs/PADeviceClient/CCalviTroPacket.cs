// Stand-in for the device maker's client library, which can't be had here: this project's own
// replacement, written from what PADeviceCommanderService and BradaLin call, following
// ../shared/PROTOCOL.md.
namespace PADeviceClient
{
    /// <summary>
    /// One packet on the link: who sends it, who gets it, and its data.
    /// </summary>
    public class CCalviTroPacket
    {
        public ushort usTransmitterID;
        public ushort usReceiverID;
        public byte[] byData;
    }

    public delegate void PacketTransceiverEventDelegate(CCalviTroPacket cCalviTroPacket);
    public delegate void ClientStateChangedEventDelegate(CommunicationCurrentState enNewState);
    public delegate void DisplayResponseMessageDelegate(CDisplayResponseMessage _CDisplayResponseMessage);

    public enum CommunicationCurrentState
    {
        eConnecting,
        eDialing,
        eConnected,
        eDisconnecting,
        eDisconnected,
        eFailed,
        eTimeout
    }

    /// <summary>
    /// The device type in a device list record.
    /// </summary>
    public enum DeviceType : ushort
    {
        RS232 = 1
    }

    /// <summary>
    /// The protocol byte of a device list record; its values are the server's.
    /// </summary>
    public enum CommunicationProtocol : byte
    {
    }
}
