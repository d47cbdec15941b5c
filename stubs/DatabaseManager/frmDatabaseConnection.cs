// Stand-in for the maker's DatabaseManager library, which can't be had here: the database
// connection of a product, kept in a row of its connection table, for PostgreSQL through Npgsql.
using System;
using System.Data;
using System.Windows.Forms;
using Npgsql;

namespace DatabaseManager
{
    public enum enDatabaseConnectionResponse
    {
        Error = 0,
        Success = 1
    }

    public class frmDatabaseConnection : Form
    {
        /// <summary>
        /// Builds the connection string from the row's Server, Port, Database, UserName and
        /// Password, and returns whether a connection opens with it.
        /// </summary>
        public bool GetConnectionString(DataRow drConnection, ref string sConnectionString)
        {
            try
            {
                NpgsqlConnectionStringBuilder _NpgsqlConnectionStringBuilder = new NpgsqlConnectionStringBuilder();
                _NpgsqlConnectionStringBuilder.Host = drConnection["Server"].ToString().Trim();
                _NpgsqlConnectionStringBuilder.Port = int.Parse(drConnection["Port"].ToString().Trim());
                _NpgsqlConnectionStringBuilder.Database = drConnection["Database"].ToString().Trim();
                _NpgsqlConnectionStringBuilder.Username = drConnection["UserName"].ToString().Trim();
                _NpgsqlConnectionStringBuilder.Password = drConnection["Password"].ToString();
                sConnectionString = _NpgsqlConnectionStringBuilder.ConnectionString;

                using (NpgsqlConnection _NpgsqlConnection = new NpgsqlConnection(sConnectionString))
                {
                    _NpgsqlConnection.Open();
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
