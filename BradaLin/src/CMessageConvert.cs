using System.Text;

namespace BradaLin
{
    /// <summary>
    /// Turns text into the device's DOS character set (code page 864), one char a byte.
    /// </summary>
    public class CMessageConvert
    {
        public string ConvertWinMessageToDosMessage(string sMessage)
        {
            Encoding _Encoding = Encoding.GetEncoding(864);
            StringBuilder sbDosMessage = new StringBuilder();
            foreach (char cChar in sMessage)
            {
                // The direction marks only steer the text box: the device has no use for them.
                if (cChar == '\u200E' || cChar == '\u200F')
                    continue;

                if (cChar < 0x80)
                    sbDosMessage.Append(cChar);
                else
                    sbDosMessage.Append((char)_Encoding.GetBytes(cChar.ToString())[0]);
            }
            return sbDosMessage.ToString();
        }
    }
}
