// Stand-in for the maker's General library (see CDateTimeUtility.cs): it writes one received
// record into the PostgreSQL table of PADeviceCommanderService/CalviTroDataCenter.sql.
using System;
using Npgsql;

namespace General
{
    public class CGlobal
    {
        /// <summary>
        /// Byte0..Byte2 are the Gregorian year (two digits), month and day; Byte3..Byte5 the hour,
        /// minute and second; Byte6 the in/out code; Byte9 the record's flag.
        /// </summary>
        public bool RestoreReceivedDataToDatabase(string sDeviceName, string sConnectionString, long Reader, byte Byte0, byte Byte1, byte Byte2, byte Byte3, byte Byte4, byte Byte5, byte Byte6, byte Byte9)
        {
            try
            {
                using (NpgsqlConnection _NpgsqlConnection = new NpgsqlConnection(sConnectionString))
                using (NpgsqlCommand _NpgsqlCommand = new NpgsqlCommand(
                    "INSERT INTO received_data (device_name, card_number, record_time, in_out_code, flag) VALUES (@device_name, @card_number, @record_time, @in_out_code, @flag)",
                    _NpgsqlConnection))
                {
                    _NpgsqlCommand.Parameters.AddWithValue("device_name", sDeviceName);
                    _NpgsqlCommand.Parameters.AddWithValue("card_number", Reader);
                    _NpgsqlCommand.Parameters.AddWithValue("record_time", new DateTime(2000 + Byte0, Byte1, Byte2, Byte3, Byte4, Byte5));
                    _NpgsqlCommand.Parameters.AddWithValue("in_out_code", (short)Byte6);
                    _NpgsqlCommand.Parameters.AddWithValue("flag", (short)Byte9);
                    _NpgsqlConnection.Open();
                    _NpgsqlCommand.ExecuteNonQuery();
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
