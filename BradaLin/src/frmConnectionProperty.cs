/*
 * Dialog for editing a server address and port in masked boxes. The caller sets ServerIP and
 * ServerPort, shows the dialog and reads both back after OK. OK closes only when the port parses
 * as a ushort; otherwise it shows a warning taken from the resources and stays open. Cancel closes
 * with DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BradaLin
{
    /// <summary>
    /// Client > Connection Property: the device server's address and port.
    /// </summary>
    public class frmConnectionProperty : Form
    {
        private Label lblServerIP;
        private Label lblServerPort;
        private MaskedTextBox mtxServerIP;
        private MaskedTextBox mtxServerPort;
        private Button btnOk;
        private Button btnCancel;

        public frmConnectionProperty()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The masked box takes each part of the address in three digits: "127.0.0.1" is shown as
        /// "127.000.000.001".
        /// </summary>
        public string ServerIP
        {
            get { return mtxServerIP.Text; }
            set
            {
                string[] sParts = value.Split('.');
                for (int i = 0; i < sParts.Length; i++)
                {
                    // Padding makes each part fill its three-digit group of the mask, so "1"
                    // becomes "001".
                    sParts[i] = sParts[i].Trim().PadLeft(3, '0');
                }
                mtxServerIP.Text = string.Join(".", sParts);
            }
        }

        public ushort ServerPort
        {
            // Throws on an empty box or on a number above 65535, e.g. 70000, which the five-digit
            // mask still allows; btnOk_Click screens for both before OK is accepted.
            get { return ushort.Parse(mtxServerPort.Text.Trim()); }
            set { mtxServerPort.Text = value.ToString(); }
        }

        /// <summary>
        /// A port that is not a number from 0 to 65535 keeps the dialog open.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            ushort usServerPort;
            if (!ushort.TryParse(mtxServerPort.Text.Trim(), out usServerPort))
            {
                System.Resources.ResourceManager resources = new System.Resources.ResourceManager("BradaLin.Properties.BradaLin", System.Reflection.Assembly.GetExecutingAssembly());
                MessageBox.Show(resources.GetString("message_invalid_parameters"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // btnOk has no DialogResult of its own, so only this line closes the modal dialog.
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lblServerIP = new Label();
            this.lblServerPort = new Label();
            this.mtxServerIP = new MaskedTextBox();
            this.mtxServerPort = new MaskedTextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblServerIP
            // 
            this.lblServerIP.Location = new Point(12, 15);
            this.lblServerIP.Name = "lblServerIP";
            this.lblServerIP.Size = new Size(100, 20);
            this.lblServerIP.Text = "Server IP:";
            // 
            // lblServerPort
            // 
            this.lblServerPort.Location = new Point(12, 45);
            this.lblServerPort.Name = "lblServerPort";
            this.lblServerPort.Size = new Size(100, 20);
            this.lblServerPort.Text = "Server Port:";
            // 
            // mtxServerIP
            // 
            this.mtxServerIP.Location = new Point(118, 12);
            this.mtxServerIP.Mask = "000.000.000.000";
            this.mtxServerIP.Name = "mtxServerIP";
            this.mtxServerIP.Size = new Size(117, 20);
            this.mtxServerIP.TabIndex = 0;
            // 
            // mtxServerPort
            // 
            this.mtxServerPort.Location = new Point(118, 42);
            this.mtxServerPort.Mask = "00000";
            this.mtxServerPort.Name = "mtxServerPort";
            this.mtxServerPort.Size = new Size(117, 20);
            this.mtxServerPort.TabIndex = 1;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(79, 80);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(160, 80);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // frmConnectionProperty
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(250, 115);
            this.Controls.Add(this.lblServerIP);
            this.Controls.Add(this.lblServerPort);
            this.Controls.Add(this.mtxServerIP);
            this.Controls.Add(this.mtxServerPort);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmConnectionProperty";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Connection Property";
            this.ResumeLayout(false);
        }
    }
}
