/*
 * Dialog that edits the agent's interval and message level. The constructor loads the settings
 * file, keeping the defaults when it cannot be read, and clamps the values into the controls. OK
 * writes the file, then sends the agent service a custom command for each setting that changed, so
 * the running agent rereads just that one. A failed write keeps the dialog open; a failed command
 * only warns and still closes it.
 */
using System;
using System.Drawing;
using System.ServiceProcess;
using System.Windows.Forms;

namespace AgentService
{
    /// <summary>
    /// The agent's properties: OK saves the file that CAgent reads, and tells the agent service to
    /// read it again.
    /// </summary>
    public class frmAgentServiceProperties : Form
    {
        /// <summary>
        /// Agent service to notify; also used as the window title.
        /// </summary>
        private string sAgentServiceName;
        /// <summary>
        /// Holds the values as loaded, so OK can compare the controls against them before
        /// overwriting.
        /// </summary>
        private CAgentServiceProperties _CAgentServiceProperties;

        private Label lblTimeInterval;
        private Label lblMessageLevel;
        private NumericUpDown nudTimeInterval;
        private ComboBox cmbMessageLevel;
        private Button btnOk;
        private Button btnCancel;

        public frmAgentServiceProperties(string sAgentServiceName)
        {
            InitializeComponent();
            this.sAgentServiceName = sAgentServiceName;
            this.Text = sAgentServiceName;

            _CAgentServiceProperties = new CAgentServiceProperties();
            _CAgentServiceProperties.ReadAgentServicePropertyFile(Application.StartupPath);
            // Clamped to 1..86400 because setting Value outside Minimum and Maximum throws; e.g. 0
            // from the file is shown as 1.
            nudTimeInterval.Value = Math.Max(nudTimeInterval.Minimum, Math.Min(nudTimeInterval.Maximum, _CAgentServiceProperties.nTimeInterval));
            // Levels above 2 are shown as Everything, matching how CAgent filters them.
            cmbMessageLevel.SelectedIndex = Math.Min((int)_CAgentServiceProperties.byMessageLevel, 2);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Compared before the fields are overwritten; a clamped value, e.g. 0 shown as 1,
            // counts as a change.
            bool bTimeIntervalChanged = _CAgentServiceProperties.nTimeInterval != (int)nudTimeInterval.Value;
            bool bMessageLevelChanged = _CAgentServiceProperties.byMessageLevel != (byte)cmbMessageLevel.SelectedIndex;
            _CAgentServiceProperties.nTimeInterval = (int)nudTimeInterval.Value;
            _CAgentServiceProperties.byMessageLevel = (byte)cmbMessageLevel.SelectedIndex;

            // The file is written first, because the commands only make the agent reread it.
            if (!_CAgentServiceProperties.WriteAgentServicePropertyFile(Application.StartupPath))
            {
                MessageBox.Show("The properties can not be saved.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                using (ServiceController sc = new ServiceController(sAgentServiceName))
                {
                    // When neither setting changed, nothing is sent, though the file is still
                    // rewritten.
                    if (bTimeIntervalChanged)
                        sc.ExecuteCommand((int)SylaNiaServiceCommon.CustomAgentServiceCommand.AGENT_SERVICE_COMMAND_TIME_INTERVAL_CHANGED);
                    if (bMessageLevelChanged)
                        sc.ExecuteCommand((int)SylaNiaServiceCommon.CustomAgentServiceCommand.AGENT_SERVICE_COMMAND_MESSAGE_LEVEL_CHANGED);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("The properties are saved, but the agent service can not be told (" + ex.Message + "): it reads them when it starts again.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lblTimeInterval = new Label();
            this.lblMessageLevel = new Label();
            this.nudTimeInterval = new NumericUpDown();
            this.cmbMessageLevel = new ComboBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeInterval)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTimeInterval
            // 
            this.lblTimeInterval.Location = new Point(12, 15);
            this.lblTimeInterval.Name = "lblTimeInterval";
            this.lblTimeInterval.Size = new Size(140, 20);
            this.lblTimeInterval.Text = "Time interval (seconds):";
            // 
            // lblMessageLevel
            // 
            this.lblMessageLevel.Location = new Point(12, 45);
            this.lblMessageLevel.Name = "lblMessageLevel";
            this.lblMessageLevel.Size = new Size(140, 20);
            this.lblMessageLevel.Text = "Message level:";
            // 
            // nudTimeInterval
            // 
            this.nudTimeInterval.Location = new Point(158, 12);
            this.nudTimeInterval.Maximum = new decimal(new int[] { 86400, 0, 0, 0 });
            this.nudTimeInterval.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudTimeInterval.Name = "nudTimeInterval";
            this.nudTimeInterval.Size = new Size(120, 20);
            this.nudTimeInterval.TabIndex = 0;
            this.nudTimeInterval.Value = new decimal(new int[] { 60, 0, 0, 0 });
            // 
            // cmbMessageLevel
            // 
            this.cmbMessageLevel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMessageLevel.Items.AddRange(new object[] { "Nothing", "Errors", "Everything" });
            this.cmbMessageLevel.Location = new Point(158, 42);
            this.cmbMessageLevel.Name = "cmbMessageLevel";
            this.cmbMessageLevel.Size = new Size(120, 21);
            this.cmbMessageLevel.TabIndex = 1;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(122, 80);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(203, 80);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // frmAgentServiceProperties
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(290, 115);
            this.Controls.Add(this.lblTimeInterval);
            this.Controls.Add(this.lblMessageLevel);
            this.Controls.Add(this.nudTimeInterval);
            this.Controls.Add(this.cmbMessageLevel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAgentServiceProperties";
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeInterval)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
