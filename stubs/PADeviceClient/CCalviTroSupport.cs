// Stand-in for the device maker's client library (see CCalviTroPacket.cs): it turns a device's
// reply into the message that PADeviceCommanderService and BradaLin show or hand on, as
// ../shared/PROTOCOL.md says.
using System;
using System.Collections.Generic;
using System.Text;

namespace PADeviceClient
{
    public class CDisplayResponseMessage
    {
        public bool bShowMessage;
        public string sMessage;
        public bool bShowMessageLink;
        public string sMessageLink;
        public bool bAddParameters1;
        public object oParameters1;
        public bool bShowDeviceID;
        public ushort usTransmitterID;
        public bool bSaveDataToFile;
        public StringBuilder sbData;
    }

    public class CCalviTroSupport
    {
        private const byte byRecordStart = 0xE3;
        private const byte byDone = 0x06;
        private const byte byRefused = 0x15;

        private bool bDumpingMode;
        private Dictionary<ushort, StringBuilder> dicData = new Dictionary<ushort, StringBuilder>();
        private Dictionary<ushort, int> dicRecordCount = new Dictionary<ushort, int>();

        public event DisplayResponseMessageDelegate DisplayResponseMessageEvent;

        /// <summary>
        /// Set while a dump asks for a date range; shown in the dump's closing message.
        /// </summary>
        public bool ShowExistDateOnDevice { get; set; }

        /// <summary>
        /// From now on every record is also kept in its device's sbData, from empty.
        /// </summary>
        public void EnterDumpingMode()
        {
            lock (dicData)
            {
                bDumpingMode = true;
                dicData.Clear();
                dicRecordCount.Clear();
            }
        }

        public void ExitDumpingMode()
        {
            lock (dicData)
            {
                bDumpingMode = false;
            }
        }

        public void CalviTroPacketReceived(CCalviTroPacket cCalviTroPacket)
        {
            byte[] byData = cCalviTroPacket.byData ?? new byte[0];
            ushort usDeviceID = cCalviTroPacket.usTransmitterID;

            CDisplayResponseMessage _CDisplayResponseMessage = new CDisplayResponseMessage();
            _CDisplayResponseMessage.bShowMessage = true;
            _CDisplayResponseMessage.bShowDeviceID = true;
            _CDisplayResponseMessage.usTransmitterID = usDeviceID;

            lock (dicData)
            {
                if (!dicData.ContainsKey(usDeviceID))
                {
                    dicData[usDeviceID] = new StringBuilder();
                    dicRecordCount[usDeviceID] = 0;
                }

                string sRecord = RecordToText(byData);
                if (sRecord != null)
                {
                    _CDisplayResponseMessage.sMessage = sRecord;
                    if (bDumpingMode)
                    {
                        dicData[usDeviceID].Append(sRecord + "\\\\\r\n");
                        dicRecordCount[usDeviceID]++;
                    }
                }
                else if (byData.Length == 6 && byData[0] == 0x01 && byData[1] == 0x02 && (byData[2] == 0x0F || byData[2] == 0x19) && byData[3] == byDone)
                {
                    // The dump's closing packet carries the number of records the device sent.
                    int nRecords = dicRecordCount[usDeviceID];
                    int nDeviceCount = byData[4] + byData[5] * 256;
                    _CDisplayResponseMessage.sMessage = "Records: " + nRecords + ", Missing: " + (nDeviceCount - nRecords) + " - Empty: " + (nRecords == 0) + ", Date range: " + ShowExistDateOnDevice;
                    _CDisplayResponseMessage.bSaveDataToFile = true;
                    _CDisplayResponseMessage.sbData = dicData[usDeviceID];
                    dicData[usDeviceID] = new StringBuilder();
                    dicRecordCount[usDeviceID] = 0;
                }
                else
                {
                    _CDisplayResponseMessage.sMessage = ReplyToText(byData);
                }
            }

            DisplayResponseMessageDelegate _DisplayResponseMessageEvent = DisplayResponseMessageEvent;
            if (_DisplayResponseMessageEvent != null)
                _DisplayResponseMessageEvent(_CDisplayResponseMessage);
        }

        /// <summary>
        /// E3 E3 E3 TT LEN CARD(LEN, BCD) HH MM YY MO DD as CARD,"HHMM","YYMMDD","tt"; null when
        /// the data is not one whole record.
        /// </summary>
        private static string RecordToText(byte[] byData)
        {
            if (byData.Length < 6 || byData[0] != byRecordStart || byData[1] != byRecordStart || byData[2] != byRecordStart)
                return null;

            int nCardLength = byData[4];
            if (nCardLength < 1 || nCardLength > 4 || byData.Length != 5 + nCardLength + 5)
                return null;

            string sCard = "";
            for (int i = 0; i < nCardLength; i++)
            {
                sCard += byData[5 + i].ToString("x2");
            }
            sCard = sCard.TrimStart('0');
            if (sCard == "")
                sCard = "0";

            int iIndex = 5 + nCardLength;
            return sCard + ",\"" + byData[iIndex].ToString("x2") + byData[iIndex + 1].ToString("x2")
                + "\",\"" + byData[iIndex + 2].ToString("x2") + byData[iIndex + 3].ToString("x2") + byData[iIndex + 4].ToString("x2")
                + "\",\"" + byData[3].ToString("x2") + "\"";
        }

        /// <summary>
        /// One plain line for a reply 01 02 CMD 06|15 params.
        /// </summary>
        private static string ReplyToText(byte[] byData)
        {
            if (byData.Length < 4 || byData[0] != 0x01 || byData[1] != 0x02)
                return "Reply: " + BitConverter.ToString(byData).Replace('-', ' ');

            byte byCommand = byData[2];
            if (byData[3] == byRefused)
                return "Command " + byCommand.ToString("X2") + " refused";

            switch (byCommand)
            {
                case 0x0A:
                    if (byData.Length >= 7)
                        return "Time set to " + byData[6].ToString("x2") + ":" + byData[5].ToString("x2") + ":" + byData[4].ToString("x2");
                    break;
                case 0x0B:
                    if (byData.Length >= 8)
                        return "Date set to " + byData[7].ToString("x2") + "/" + byData[5].ToString("x2") + "/" + byData[6].ToString("x2") + ", weekday " + byData[4];
                    break;
                case 0x0C:
                    return "Password set";
                case 0x12:
                    return "Connection test OK";
                case 0x15:
                    if (byData.Length >= 6)
                        return "Message shown to card " + (byData[4] + byData[5] * 256);
                    break;
                case 0x17:
                    if (byData.Length >= 5)
                        return byData[4] == 0x54 ? "Monitoring on" : "Monitoring off";
                    break;
                case 0x1B:
                    return "Memory cleared";
                case 0x29:
                case 0x2A:
                    if (byData.Length >= 6)
                        return "Card " + (byData[4].ToString("x2") + byData[5].ToString("x2")).TrimStart('0') + (byCommand == 0x2A ? " added" : " deleted");
                    break;
            }
            return "Command " + byCommand.ToString("X2") + " done";
        }
    }
}
