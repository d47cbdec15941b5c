namespace PADeviceCommanderService
{
    public partial class ReceiveDataJobClass
    {
        /// <summary>
        /// Reads one byte of a device's record (E3 E3 E3 TT LEN CARD(LEN, BCD) HH MM YY MO DD),
        /// keeping each device's place in its own slot of the arrays, so that a record may come in
        /// several packets. When the last byte comes, the record is handed on in
        /// _ReceiveDataResponseClass as CARD,"HHMM","YYMMDD","tt".
        /// </summary>
        private void BuildRecord(ushort usTransmitterID, string sDeviceName, byte byData, ReceiveDataResponseClass _ReceiveDataResponseClass)
        {
            // Three E3 bytes start a record wherever they come; no other byte of a record is E3,
            // since all of them but the in/out code are BCD.
            if (byData == 0xE3)
            {
                byE3Counter[usTransmitterID]++;
                if (byE3Counter[usTransmitterID] == 3)
                {
                    byE3Counter[usTransmitterID] = 0;
                    byDeep[usTransmitterID] = 1;
                }
                return;
            }

            byE3Counter[usTransmitterID] = 0;

            switch (byDeep[usTransmitterID])
            {
                case 1:
                    sInOutTypeCode[usTransmitterID] = byData.ToString("x2");
                    byDeep[usTransmitterID] = 2;
                    break;
                case 2:
                    if (byData < 1 || byData > 4)
                    {
                        byDeep[usTransmitterID] = 0;
                        break;
                    }
                    byCardNumberLength[usTransmitterID] = byData;
                    byCardNumberIndex[usTransmitterID] = 0;
                    byDeep[usTransmitterID] = 3;
                    break;
                case 3:
                    byCardNumber[usTransmitterID, byCardNumberIndex[usTransmitterID]++] = byData;
                    if (byCardNumberIndex[usTransmitterID] == byCardNumberLength[usTransmitterID])
                    {
                        string sCard = "";
                        for (int i = 0; i < byCardNumberLength[usTransmitterID]; i++)
                        {
                            sCard += byCardNumber[usTransmitterID, i].ToString("x2");
                        }
                        sCard = sCard.TrimStart('0');
                        sCardNumber[usTransmitterID] = sCard == "" ? "0" : sCard;
                        byDeep[usTransmitterID] = 4;
                    }
                    break;
                case 4:
                    byHour[usTransmitterID] = byData;
                    byDeep[usTransmitterID] = 5;
                    break;
                case 5:
                    byMinute[usTransmitterID] = byData;
                    sTime[usTransmitterID] = byHour[usTransmitterID].ToString("x2") + byMinute[usTransmitterID].ToString("x2");
                    byDeep[usTransmitterID] = 6;
                    break;
                case 6:
                    byYear[usTransmitterID] = byData;
                    byDeep[usTransmitterID] = 7;
                    break;
                case 7:
                    byMonth[usTransmitterID] = byData;
                    byDeep[usTransmitterID] = 8;
                    break;
                case 8:
                    byDay[usTransmitterID] = byData;
                    sDate[usTransmitterID] = byYear[usTransmitterID].ToString("x2") + byMonth[usTransmitterID].ToString("x2") + byDay[usTransmitterID].ToString("x2");
                    byDeep[usTransmitterID] = 0;

                    _ReceiveDataResponseClass.MonitoringPacketReceived = true;
                    _ReceiveDataResponseClass.TransmitterID = usTransmitterID;
                    _ReceiveDataResponseClass.MonitoringPacketBasicFormat = sCardNumber[usTransmitterID] + ",\"" + sTime[usTransmitterID] + "\",\"" + sDate[usTransmitterID] + "\",\"" + sInOutTypeCode[usTransmitterID] + "\"";
                    break;
            }
        }
    }
}
