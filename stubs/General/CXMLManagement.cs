// Stand-in for the maker's General library (see CDateTimeUtility.cs): a table kept as its XML,
// AES-encrypted with KeyA as the key and KeyB as the IV.
using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;

namespace General
{
    public static class CXMLManagement
    {
        public static bool ReadXMLFile(string sFileName, ref DataTable dtData, byte[] KeyA, byte[] KeyB)
        {
            try
            {
                using (Aes _Aes = Aes.Create())
                using (FileStream _FileStream = File.OpenRead(sFileName))
                using (CryptoStream _CryptoStream = new CryptoStream(_FileStream, _Aes.CreateDecryptor(KeyA, KeyB), CryptoStreamMode.Read))
                {
                    DataTable dtRead = new DataTable();
                    dtRead.ReadXml(_CryptoStream);
                    dtData = dtRead;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool WriteXMLFile(string sFileName, DataTable dtData, byte[] KeyA, byte[] KeyB)
        {
            try
            {
                using (Aes _Aes = Aes.Create())
                using (FileStream _FileStream = File.Create(sFileName))
                using (CryptoStream _CryptoStream = new CryptoStream(_FileStream, _Aes.CreateEncryptor(KeyA, KeyB), CryptoStreamMode.Write))
                {
                    dtData.WriteXml(_CryptoStream, XmlWriteMode.WriteSchema);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
