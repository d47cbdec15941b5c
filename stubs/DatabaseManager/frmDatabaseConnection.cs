// Stand-in for the maker's DatabaseManager library, which can't be had here: the database
// connection of a product, kept in a row of its connection table, for PostgreSQL through Npgsql.
using System;
using System.Data;
using System.Drawing;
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
        private static readonly string[] sFields = { "Server", "Port", "Database", "UserName", "Password" };
        private TextBox[] txtFields;
        private Button btnOk;
        private Button btnCancel;

        public byte[] KeyA { get; set; }
        public byte[] KeyB { get; set; }
        public string FileName { get; set; }

        public frmDatabaseConnection()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the row's connection for editing. OK writes it into the row, tries it, sets the
        /// row's Status, and writes the row's table to FileName, encrypted with KeyA and KeyB;
        /// the answer is whether it connected.
        /// </summary>
        public bool EvaluateDatabaseConnection(DataRow drConnection)
        {
            for (int i = 0; i < sFields.Length; i++)
            {
                if (drConnection.Table.Columns.Contains(sFields[i]))
                    txtFields[i].Text = drConnection[sFields[i]].ToString();
            }
            if (txtFields[0].Text == "")
                txtFields[0].Text = "127.0.0.1";
            if (txtFields[1].Text == "")
                txtFields[1].Text = "5432";

            if (this.ShowDialog() != DialogResult.OK)
                return false;

            for (int i = 0; i < sFields.Length; i++)
            {
                if (!drConnection.Table.Columns.Contains(sFields[i]))
                    drConnection.Table.Columns.Add(sFields[i], typeof(string));
                drConnection[sFields[i]] = txtFields[i].Text.Trim();
            }

            string sConnectionString = "";
            bool bConnected = GetConnectionString(drConnection, ref sConnectionString);
            drConnection["Status"] = bConnected ? enDatabaseConnectionResponse.Success : enDatabaseConnectionResponse.Error;
            General.CXMLManagement.WriteXMLFile(FileName, drConnection.Table, KeyA, KeyB);
            return bConnected;
        }

        private void InitializeComponent()
        {
            this.txtFields = new TextBox[sFields.Length];
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            for (int i = 0; i < sFields.Length; i++)
            {
                Label lblField = new Label();
                lblField.Location = new Point(12, 15 + i * 30);
                lblField.Name = "lbl" + sFields[i];
                lblField.Size = new Size(90, 20);
                lblField.Text = sFields[i] + ":";
                this.txtFields[i] = new TextBox();
                this.txtFields[i].Location = new Point(108, 12 + i * 30);
                this.txtFields[i].Name = "txt" + sFields[i];
                this.txtFields[i].Size = new Size(160, 20);
                this.txtFields[i].TabIndex = i;
                this.Controls.Add(lblField);
                this.Controls.Add(this.txtFields[i]);
            }
            this.txtFields[4].UseSystemPasswordChar = true;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(112, 165);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 5;
            this.btnOk.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(193, 165);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            // 
            // frmDatabaseConnection
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(280, 200);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDatabaseConnection";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Database Connection";
            this.ResumeLayout(false);
        }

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
