/*
 * Edits the monitoring service's connection and automatic-dump settings in a modal dialog, and
 * starts or stops the Windows service the settings belong to. The constructor builds the controls,
 * applies localised texts, creates the shared settings object and fills it from the property file,
 * starts a 100 ms status poll on a thread-pool thread, and seeds a one-row connection table. The
 * Load handler copies the settings into the controls, and the option handlers decide which inputs
 * are editable. Apply parses the ports and dump times, writes them back into the same settings
 * object and saves it to the file beside the executable. Each poll result is posted to the UI
 * thread, where only a stopped service unlocks editing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PADeviceCommanderService;

namespace BradaLin
{
    /// <summary>
    /// Shown as a fixed dialog with no control box. Close is also the CancelButton, so Escape
    /// closes the form without saving.
    /// </summary>
    public class frmMonitoringServiceManager : System.Windows.Forms.Form
    {
        #region Designer Variables

        private System.ComponentModel.IContainer components = null;
        private ToolStripContainer toolStripContainer1;
        private Button btnClose;
        private GroupBox grpMonitoringServiceManagerProperty;
        private TableLayoutPanel tableLayoutPanel2;
        private Label lblServerIP;
        private MaskedTextBox mtxServerIP;
        private TableLayoutPanel tableLayoutPanel1;
        private Label lblServerPortNumber;
        private MaskedTextBox mtxServerPortNumber;
        private TableLayoutPanel tableLayoutPanel3;
        private Label lblMonitoringPortNumber;
        private MaskedTextBox mtxMonitoringPortNumber;
        private GroupBox grpMonitoringServiceStatus;
        private TableLayoutPanel tableLayoutPanel4;
        private Button btnStart;
        private Button btnStop;
        private Button btnApply;
        private RadioButton optUseTCPPort;
        private RadioButton optUseConnectionString;
        private Button btnConnectionStringProperty;
        private GroupBox grpAutomaticDumpingProperty;
        private TableLayoutPanel tableLayoutPanel5;
        private CheckBox chkAutomaticDumpingEnabled;
        private CheckBox chkAutomaticDumpingReset;
        private TextBox txtAutomaticDumpingTimes;
        private RadioButton optUseTextFile;
        private TextBox txtUseTextFile;
        private Button btnBrowseTextFile;

        #endregion;

        #region Variables

        /// <summary>
        /// KeyA and KeyB are passed unchanged to ReadXMLFile and to the connection dialog. The file
        /// one side writes can only be read by the other if both receive this same pair.
        /// </summary>
        private byte[] KeyA = { (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00 };
        private byte[] KeyB = { (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00 };
        
        /// <summary>
        /// Filled through ref by CalculateConnectionString. The constructor sets it to an empty
        /// string before any load.
        /// </summary>
        private string sConnectionString;
        /// <summary>
        /// The form's own connection table. The constructor seeds it with one row, the Property
        /// button merges the stored row into it, and the connection dialog edits that row.
        /// </summary>
        private System.Data.DataTable dtConnection;
        /// <summary>
        /// Serves only as the object the thread pool waits on, so the wait works as a repeating
        /// timer.
        /// </summary>
        private System.Threading.AutoResetEvent CheckServiceStatus;
        /// <summary>
        /// Handle for the repeating registration. Dispose unregisters it so the poll stops with the
        /// form.
        /// </summary>
        private System.Threading.RegisteredWaitHandle CheckServiceStatusWait;
        /// <summary>
        /// The last status applied to the controls. It starts as StartPending in UpdateService.
        /// </summary>
        private System.ServiceProcess.ServiceControllerStatus ServiceControllerCurrentStatus;
        /// <summary>
        /// The settings object shared by Load, Apply, RefreshMonitoringConnectionProperties and
        /// SaveMonitoringConnectionProperties. All of them read or write this one instance.
        /// </summary>
        private CMonitoringConnectionProperties _CMonitoringConnectionProperties;

        #endregion;

        #region Designer

        /// <summary>
        /// Frees the designer components, then stops the status poll, then lets the base form
        /// release its handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The status poll ends with the form.
            if (disposing && (CheckServiceStatusWait != null))
            {
                CheckServiceStatusWait.Unregister(null);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree: three group boxes plus the Apply and Close buttons in the
        /// tool-strip container's content panel. Layout is suspended while children are added and
        /// resumed at the end. Handlers are attached here, so any later change to Checked raises
        /// the option and checkbox handlers, including the changes made in the Load handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMonitoringServiceManager));
            this.toolStripContainer1 = new ToolStripContainer();
            this.grpAutomaticDumpingProperty = new GroupBox();
            this.tableLayoutPanel5 = new TableLayoutPanel();
            this.chkAutomaticDumpingEnabled = new CheckBox();
            this.chkAutomaticDumpingReset = new CheckBox();
            this.txtAutomaticDumpingTimes = new TextBox();
            this.btnApply = new Button();
            this.grpMonitoringServiceStatus = new GroupBox();
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.btnStart = new Button();
            this.btnStop = new Button();
            this.grpMonitoringServiceManagerProperty = new GroupBox();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.optUseTextFile = new RadioButton();
            this.mtxMonitoringPortNumber = new MaskedTextBox();
            this.lblMonitoringPortNumber = new Label();
            this.optUseTCPPort = new RadioButton();
            this.optUseConnectionString = new RadioButton();
            this.btnConnectionStringProperty = new Button();
            this.txtUseTextFile = new TextBox();
            this.btnBrowseTextFile = new Button();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.lblServerIP = new Label();
            this.mtxServerIP = new MaskedTextBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.lblServerPortNumber = new Label();
            this.mtxServerPortNumber = new MaskedTextBox();
            this.btnClose = new Button();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.grpAutomaticDumpingProperty.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.grpMonitoringServiceStatus.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.grpMonitoringServiceManagerProperty.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.grpAutomaticDumpingProperty);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.btnApply);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.grpMonitoringServiceStatus);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.grpMonitoringServiceManagerProperty);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.btnClose);
            this.toolStripContainer1.ContentPanel.Size = new Size(410, 420);
            this.toolStripContainer1.Dock = DockStyle.Fill;
            this.toolStripContainer1.Location = new Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new Size(410, 445);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // grpAutomaticDumpingProperty
            // 
            this.grpAutomaticDumpingProperty.Controls.Add(this.tableLayoutPanel5);
            this.grpAutomaticDumpingProperty.Location = new Point(12, 275);
            this.grpAutomaticDumpingProperty.Name = "grpAutomaticDumpingProperty";
            this.grpAutomaticDumpingProperty.Size = new Size(386, 128);
            this.grpAutomaticDumpingProperty.TabIndex = 4;
            this.grpAutomaticDumpingProperty.TabStop = false;
            this.grpAutomaticDumpingProperty.Text = "Automatic Dumping Property";
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.AutoSize = true;
            this.tableLayoutPanel5.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel5.ColumnCount = 1;
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel5.Controls.Add(this.chkAutomaticDumpingEnabled, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.chkAutomaticDumpingReset, 0, 1);
            this.tableLayoutPanel5.Controls.Add(this.txtAutomaticDumpingTimes, 0, 2);
            this.tableLayoutPanel5.Dock = DockStyle.Fill;
            this.tableLayoutPanel5.Location = new Point(3, 16);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 3;
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel5.Size = new Size(380, 109);
            this.tableLayoutPanel5.TabIndex = 0;
            // 
            // chkAutomaticDumpingEnabled
            // 
            this.chkAutomaticDumpingEnabled.AutoSize = true;
            this.chkAutomaticDumpingEnabled.Location = new Point(3, 3);
            this.chkAutomaticDumpingEnabled.Name = "chkAutomaticDumpingEnabled";
            this.chkAutomaticDumpingEnabled.Size = new Size(192, 17);
            this.chkAutomaticDumpingEnabled.TabIndex = 0;
            this.chkAutomaticDumpingEnabled.Text = "Dump Device(s) at specified time(s)";
            this.chkAutomaticDumpingEnabled.UseVisualStyleBackColor = true;
            this.chkAutomaticDumpingEnabled.CheckedChanged += new EventHandler(this.chkAutomaticDumpingEnabled_CheckedChanged);
            // 
            // chkAutomaticDumpingReset
            // 
            this.chkAutomaticDumpingReset.AutoSize = true;
            this.chkAutomaticDumpingReset.Location = new Point(3, 26);
            this.chkAutomaticDumpingReset.Name = "chkAutomaticDumpingReset";
            this.chkAutomaticDumpingReset.Size = new Size(208, 17);
            this.chkAutomaticDumpingReset.TabIndex = 1;
            this.chkAutomaticDumpingReset.Text = "Reset Device(s) after successful dump";
            this.chkAutomaticDumpingReset.UseVisualStyleBackColor = true;
            // 
            // txtAutomaticDumpingTimes
            // 
            this.txtAutomaticDumpingTimes.Dock = DockStyle.Fill;
            this.txtAutomaticDumpingTimes.Location = new Point(3, 49);
            this.txtAutomaticDumpingTimes.Multiline = true;
            this.txtAutomaticDumpingTimes.Name = "txtAutomaticDumpingTimes";
            this.txtAutomaticDumpingTimes.ScrollBars = ScrollBars.Both;
            this.txtAutomaticDumpingTimes.Size = new Size(374, 57);
            this.txtAutomaticDumpingTimes.TabIndex = 2;
            // 
            // btnApply
            // 
            this.btnApply.Location = new Point(208, 409);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new Size(73, 29);
            this.btnApply.TabIndex = 3;
            this.btnApply.Text = "&Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new EventHandler(this.btnApply_Click);
            // 
            // grpMonitoringServiceStatus
            // 
            this.grpMonitoringServiceStatus.Controls.Add(this.tableLayoutPanel4);
            this.grpMonitoringServiceStatus.Location = new Point(12, 12);
            this.grpMonitoringServiceStatus.Name = "grpMonitoringServiceStatus";
            this.grpMonitoringServiceStatus.Size = new Size(386, 70);
            this.grpMonitoringServiceStatus.TabIndex = 2;
            this.grpMonitoringServiceStatus.TabStop = false;
            this.grpMonitoringServiceStatus.Text = "Monitoring Service Status";
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 2;
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel4.Controls.Add(this.btnStart, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.btnStop, 1, 0);
            this.tableLayoutPanel4.Location = new Point(6, 19);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel4.Size = new Size(374, 45);
            this.tableLayoutPanel4.TabIndex = 0;
            // 
            // btnStart
            // 
            this.btnStart.Image = (Image)resources.GetObject("btnStart.Image");
            this.btnStart.Location = new Point(3, 3);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new Size(154, 39);
            this.btnStart.TabIndex = 1;
            this.btnStart.Text = "&Start";
            this.btnStart.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new EventHandler(this.btnStart_Click);
            // 
            // btnStop
            // 
            this.btnStop.Image = (Image)resources.GetObject("btnStop.Image");
            this.btnStop.Location = new Point(190, 3);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new Size(155, 39);
            this.btnStop.TabIndex = 0;
            this.btnStop.Text = "Sto&p";
            this.btnStop.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new EventHandler(this.btnStop_Click);
            // 
            // grpMonitoringServiceManagerProperty
            // 
            this.grpMonitoringServiceManagerProperty.Controls.Add(this.tableLayoutPanel3);
            this.grpMonitoringServiceManagerProperty.Controls.Add(this.tableLayoutPanel2);
            this.grpMonitoringServiceManagerProperty.Controls.Add(this.tableLayoutPanel1);
            this.grpMonitoringServiceManagerProperty.Location = new Point(12, 88);
            this.grpMonitoringServiceManagerProperty.Name = "grpMonitoringServiceManagerProperty";
            this.grpMonitoringServiceManagerProperty.Size = new Size(386, 181);
            this.grpMonitoringServiceManagerProperty.TabIndex = 1;
            this.grpMonitoringServiceManagerProperty.TabStop = false;
            this.grpMonitoringServiceManagerProperty.Text = "CalviTro Monitoring Service Manager Property";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel3.ColumnCount = 3;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel3.Controls.Add(this.optUseTextFile, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.mtxMonitoringPortNumber, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.lblMonitoringPortNumber, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.optUseConnectionString, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.btnConnectionStringProperty, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.txtUseTextFile, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.btnBrowseTextFile, 2, 2);
            this.tableLayoutPanel3.Controls.Add(this.optUseTCPPort, 0, 0);
            this.tableLayoutPanel3.Dock = DockStyle.Bottom;
            this.tableLayoutPanel3.Location = new Point(3, 93);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 3;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel3.Size = new Size(380, 85);
            this.tableLayoutPanel3.TabIndex = 2;
            // 
            // optUseTextFile
            // 
            this.optUseTextFile.AutoSize = true;
            this.optUseTextFile.Location = new Point(3, 60);
            this.optUseTextFile.Name = "optUseTextFile";
            this.optUseTextFile.Size = new Size(87, 17);
            this.optUseTextFile.TabIndex = 5;
            this.optUseTextFile.TabStop = true;
            this.optUseTextFile.Text = "Use Text File";
            this.optUseTextFile.UseVisualStyleBackColor = true;
            this.optUseTextFile.CheckedChanged += new EventHandler(this.optUseTextFile_CheckedChanged);
            // 
            // mtxMonitoringPortNumber
            // 
            this.mtxMonitoringPortNumber.Location = new Point(329, 3);
            this.mtxMonitoringPortNumber.Mask = "00000";
            this.mtxMonitoringPortNumber.Name = "mtxMonitoringPortNumber";
            this.mtxMonitoringPortNumber.Size = new Size(40, 20);
            this.mtxMonitoringPortNumber.TabIndex = 1;
            // 
            // lblMonitoringPortNumber
            // 
            this.lblMonitoringPortNumber.AutoSize = true;
            this.lblMonitoringPortNumber.Location = new Point(140, 0);
            this.lblMonitoringPortNumber.Name = "lblMonitoringPortNumber";
            this.lblMonitoringPortNumber.Size = new Size(118, 13);
            this.lblMonitoringPortNumber.TabIndex = 0;
            this.lblMonitoringPortNumber.Text = "Monitoring Port Number";
            // 
            // optUseTCPPort
            // 
            this.optUseTCPPort.AutoSize = true;
            this.optUseTCPPort.Location = new Point(3, 3);
            this.optUseTCPPort.Name = "optUseTCPPort";
            this.optUseTCPPort.Size = new Size(90, 17);
            this.optUseTCPPort.TabIndex = 2;
            this.optUseTCPPort.TabStop = true;
            this.optUseTCPPort.Text = "Use TCP Port";
            this.optUseTCPPort.UseVisualStyleBackColor = true;
            this.optUseTCPPort.CheckedChanged += new EventHandler(this.optUseTCPPort_CheckedChanged);
            // 
            // optUseConnectionString
            // 
            this.optUseConnectionString.AutoSize = true;
            this.optUseConnectionString.Location = new Point(3, 29);
            this.optUseConnectionString.Name = "optUseConnectionString";
            this.optUseConnectionString.Size = new Size(131, 17);
            this.optUseConnectionString.TabIndex = 3;
            this.optUseConnectionString.TabStop = true;
            this.optUseConnectionString.Text = "Use Connection String";
            this.optUseConnectionString.UseVisualStyleBackColor = true;
            this.optUseConnectionString.CheckedChanged += new EventHandler(this.optUseConnectionString_CheckedChanged);
            // 
            // btnConnectionStringProperty
            // 
            this.btnConnectionStringProperty.Location = new Point(140, 29);
            this.btnConnectionStringProperty.Name = "btnConnectionStringProperty";
            this.btnConnectionStringProperty.Size = new Size(113, 25);
            this.btnConnectionStringProperty.TabIndex = 4;
            this.btnConnectionStringProperty.Text = "Property";
            this.btnConnectionStringProperty.UseVisualStyleBackColor = true;
            this.btnConnectionStringProperty.Click += new EventHandler(this.btnConnectionStringProperty_Click);
            // 
            // txtUseTextFile
            // 
            this.txtUseTextFile.Location = new Point(140, 60);
            this.txtUseTextFile.Name = "txtUseTextFile";
            this.txtUseTextFile.Size = new Size(183, 20);
            this.txtUseTextFile.TabIndex = 6;
            // 
            // btnBrowseTextFile
            // 
            this.btnBrowseTextFile.Location = new Point(329, 60);
            this.btnBrowseTextFile.Name = "btnBrowseTextFile";
            this.btnBrowseTextFile.Size = new Size(40, 22);
            this.btnBrowseTextFile.TabIndex = 7;
            this.btnBrowseTextFile.Text = "...";
            this.btnBrowseTextFile.UseVisualStyleBackColor = true;
            this.btnBrowseTextFile.Click += new EventHandler(this.btnBrowseTextFile_Click);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 49.60938F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50.39063F));
            this.tableLayoutPanel2.Controls.Add(this.lblServerIP, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.mtxServerIP, 1, 0);
            this.tableLayoutPanel2.Dock = DockStyle.Top;
            this.tableLayoutPanel2.Location = new Point(3, 43);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel2.Size = new Size(380, 27);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // lblServerIP
            // 
            this.lblServerIP.AutoSize = true;
            this.lblServerIP.Location = new Point(3, 0);
            this.lblServerIP.Name = "lblServerIP";
            this.lblServerIP.Size = new Size(51, 13);
            this.lblServerIP.TabIndex = 0;
            this.lblServerIP.Text = "Server IP";
            // 
            // mtxServerIP
            // 
            this.mtxServerIP.Location = new Point(191, 3);
            this.mtxServerIP.Mask = "000.000.000.000";
            this.mtxServerIP.Name = "mtxServerIP";
            this.mtxServerIP.Size = new Size(117, 20);
            this.mtxServerIP.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 49.60938F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50.39063F));
            this.tableLayoutPanel1.Controls.Add(this.lblServerPortNumber, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.mtxServerPortNumber, 1, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Top;
            this.tableLayoutPanel1.Location = new Point(3, 16);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new Size(380, 27);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lblServerPortNumber
            // 
            this.lblServerPortNumber.AutoSize = true;
            this.lblServerPortNumber.Location = new Point(3, 0);
            this.lblServerPortNumber.Name = "lblServerPortNumber";
            this.lblServerPortNumber.Size = new Size(100, 13);
            this.lblServerPortNumber.TabIndex = 0;
            this.lblServerPortNumber.Text = "Server Port Number";
            // 
            // mtxServerPortNumber
            // 
            this.mtxServerPortNumber.Location = new Point(191, 3);
            this.mtxServerPortNumber.Mask = "00000";
            this.mtxServerPortNumber.Name = "mtxServerPortNumber";
            this.mtxServerPortNumber.Size = new Size(65, 20);
            this.mtxServerPortNumber.TabIndex = 1;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(129, 409);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(73, 29);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // frmMonitoringServiceManager
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(410, 445);
            this.ControlBox = false;
            this.Controls.Add(this.toolStripContainer1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMonitoringServiceManager";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Monitoring Service Manager";
            this.Load += new EventHandler(this.frmMonitoringServiceManager_Load);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.grpAutomaticDumpingProperty.ResumeLayout(false);
            this.grpAutomaticDumpingProperty.PerformLayout();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.grpMonitoringServiceStatus.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.grpMonitoringServiceManagerProperty.ResumeLayout(false);
            this.grpMonitoringServiceManagerProperty.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion;

        #region Constructor
        
        /// <summary>
        /// The order matters. Controls must exist before texts and settings touch them. The poll
        /// starts here, before the window handle exists, so ServiceMonitorComplete drops its early
        /// ticks until the form is shown.
        /// </summary>
        public frmMonitoringServiceManager()
        {
            InitializeComponent();

            // Mirrors the whole form for right-to-left cultures before the resource texts are
            // applied.
            if (System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.IsRightToLeft)
            {
                // Set on the form, this direction passes to child controls that do not set their
                // own.
                this.RightToLeft = RightToLeft.Yes;
            }

            // Resource texts replace the designer texts. A missing key leaves the designer text in
            // place.
            UpdateLayoutResource();
            
            // Creates the settings object and reads the file into it. Load reads the file again
            // before filling the controls.
            UpdateMonitoringConnectionProperties();
            
            // Starts the 100 ms service-status poll on a pool thread.
            UpdateService();
            
            sConnectionString = "";

            System.Windows.Forms.Application.DoEvents();
            System.Windows.Forms.Application.DoEvents();

            // The table holds a single row with ID 0 and an Error status. Later code always reads
            // and writes Rows[0].
            dtConnection = new System.Data.DataTable("ConnectionList");
            dtConnection.Columns.Add("ID", typeof(int));
            dtConnection.Columns.Add("Product", typeof(string));
            dtConnection.Columns.Add("ProductTitle", typeof(string));
            // Status holds the connection result enum from DatabaseManager. The Property button
            // may add further columns taken from the stored file.
            dtConnection.Columns.Add("Status", typeof(DatabaseManager.enDatabaseConnectionResponse));
            
            System.Windows.Forms.Application.DoEvents();

            // The table is empty at this point, so the new row gets ID 0.
            int iRowIndex = dtConnection.Rows.Count;
            System.Data.DataRow NewItem = dtConnection.NewRow();
            NewItem["ID"] = iRowIndex;
            // This Product value matches the one that CalculateConnectionString and the Property
            // button require in the stored file.
            NewItem["Product"] = "CalviTroDataCenter";
            NewItem["ProductTitle"] = "CalviTro Data Center";
            NewItem["Status"] = DatabaseManager.enDatabaseConnectionResponse.Error;
            dtConnection.Rows.Add(NewItem);
        }
        
        #endregion;

        #region Events

        /// <summary>
        /// Runs once the handle exists, after the constructor, so the poller's posts can reach the
        /// UI from here on.
        /// </summary>
        private void frmMonitoringServiceManager_Load(System.Object sender, System.EventArgs e)
        {
            // Reads the property file again, when it exists, into the same object the constructor
            // created.
            RefreshMonitoringConnectionProperties();

            mtxServerIP.Text = _CMonitoringConnectionProperties.sServerIP;
            // A stored port of 8080 becomes the text "8080". Apply turns the text back into a
            // ushort with ushort.Parse.
            mtxServerPortNumber.Text = _CMonitoringConnectionProperties.usServerPort.ToString().Trim();
            mtxMonitoringPortNumber.Text = _CMonitoringConnectionProperties.usMonitoringPort.ToString().Trim();
            // Each assignment raises that option's CheckedChanged. Every handler sets all four
            // dependent controls, so the last option that changes decides their state. Radio
            // buttons in the same panel uncheck each other.
            optUseTCPPort.Checked = _CMonitoringConnectionProperties.bUseTCPPort;
            // If none of the three stored flags is true, no option is checked here, and the
            // controls keep whatever state the handlers last set.
            optUseConnectionString.Checked = _CMonitoringConnectionProperties.bUseConnectionString;
            optUseTextFile.Checked = _CMonitoringConnectionProperties.bUseTextFile;

            // Setting true and then false makes CheckedChanged fire at least once, whatever the
            // stored value is. The reset checkbox and times box then match the final state.
            // Assigning the stored value alone would not raise the event when it equals the
            // current value.
            chkAutomaticDumpingEnabled.Checked = true;
            chkAutomaticDumpingEnabled.Checked = false;
            chkAutomaticDumpingEnabled.Checked = _CMonitoringConnectionProperties.bAutomaticDump;
            chkAutomaticDumpingReset.Checked = _CMonitoringConnectionProperties.bResetAfterSuccessfulDump;
            // The stored times are shown even when dumping is off. The box is then disabled but
            // still holds the text.
            txtAutomaticDumpingTimes.Text = _CMonitoringConnectionProperties.sAutomaticDumpTimes;

            txtUseTextFile.Text = _CMonitoringConnectionProperties.sTextFileName;
            // File paths stay left-to-right even when the form is mirrored.
            txtUseTextFile.RightToLeft = RightToLeft.No;            
            
            System.Windows.Forms.Application.DoEvents();

            // A database connection is only checked when the stored settings select a connection
            // string. A failure only warns, and the form stays open.
            if(_CMonitoringConnectionProperties.bUseConnectionString)
            {
                // On success sConnectionString holds the result. On failure only the warning below
                // follows.
                bool bConnectResult = CalculateConnectionString();
                if(!bConnectResult)
                {
                    // Message texts come from the same resource set as the layout texts in
                    // UpdateLayoutResource.
                    System.Resources.ResourceManager resources = new System.Resources.ResourceManager("BradaLin.Properties.BradaLin", System.Reflection.Assembly.GetExecutingAssembly());
                    resources.IgnoreCase = false;

                    MessageBox.Show(resources.GetObject("message_can_not_connect_to_database").ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            
            System.Windows.Forms.Application.DoEvents();
        }
        
        /// <summary>
        /// Looks up each control's text using the control's Name as the resource key. Renaming a
        /// control in the designer therefore changes the key it reads.
        /// </summary>
        private void UpdateLayoutResource()
        {
            // GetObject returns null for a missing key, so ToString throws. Each group has its own
            // try, so a missing key only skips the remaining texts of its own group.
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager("BradaLin.Properties.BradaLin", System.Reflection.Assembly.GetExecutingAssembly());
            resources.IgnoreCase = false;

            // set this form layout resource
            try
            {
                // The form's own Name is the key for the title bar text.
                this.Text = resources.GetObject(this.Name).ToString();
                btnClose.Text = resources.GetObject(btnClose.Name).ToString();
                btnApply.Text = resources.GetObject(btnApply.Name).ToString();
                grpMonitoringServiceManagerProperty.Text = resources.GetObject(grpMonitoringServiceManagerProperty.Name).ToString();
                lblServerIP.Text = resources.GetObject(lblServerIP.Name).ToString();
                lblServerPortNumber.Text = resources.GetObject(lblServerPortNumber.Name).ToString();
                lblMonitoringPortNumber.Text = resources.GetObject(lblMonitoringPortNumber.Name).ToString();
            }
            catch
            {
            }
            
            try
            {
                grpMonitoringServiceStatus.Text = resources.GetObject(grpMonitoringServiceStatus.Name).ToString();
                btnStart.Text = resources.GetObject(btnStart.Name).ToString();
                btnStop.Text = resources.GetObject(btnStop.Name).ToString();
            }
            catch
            {
            }
            
            try
            {
                optUseTCPPort.Text = resources.GetObject(optUseTCPPort.Name).ToString();
                optUseConnectionString.Text = resources.GetObject(optUseConnectionString.Name).ToString();
                btnConnectionStringProperty.Text = resources.GetObject(btnConnectionStringProperty.Name).ToString();
            }
            catch
            {
            }
            
            try
            {
                grpAutomaticDumpingProperty.Text = resources.GetObject(grpAutomaticDumpingProperty.Name).ToString();
                chkAutomaticDumpingEnabled.Text = resources.GetObject(chkAutomaticDumpingEnabled.Name).ToString();
                // If any of these three keys is missing, the RightToLeft setting that follows is
                // skipped too, and the times box then takes the form's direction.
                chkAutomaticDumpingReset.Text = resources.GetObject(chkAutomaticDumpingReset.Name).ToString();
                // Dump times are typed as digits and colons, so the box stays left-to-right even
                // under a right-to-left culture.
                txtAutomaticDumpingTimes.RightToLeft = RightToLeft.No;
            }
            catch
            {
            }

            try
            {
                // Alone in its own try, so a missing key here affects no other text.
                optUseTextFile.Text = resources.GetObject(optUseTextFile.Name).ToString();
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Fills sConnectionString from the stored connection file. Returns true only when the
        /// connection dialog produced a connection string. Any exception is swallowed and reported
        /// as false.
        /// </summary>
        private bool CalculateConnectionString()
        {
            bool bReturn = false;
            // The file sits in the executable's folder. The Property button builds the same path.
            string sConnectionStringFileFullName = System.Windows.Forms.Application.StartupPath + @"\CalviTroDataCenter.CS.dat";
            
            try
            {
                // A local table that hides the form's dtConnection field. The form's seeded row is
                // not touched here.
                System.Data.DataTable dtConnection = new System.Data.DataTable();
                // Both keys are passed through unchanged to read the file. The same pair is handed
                // to the property dialog so that it writes a file this form can read back.
                bool bFinalResult = General.CXMLManagement.ReadXMLFile(sConnectionStringFileFullName, ref dtConnection, KeyA, KeyB);
                if(bFinalResult)
                {
                    bFinalResult = false;
                    // Only a file holding exactly one row for the expected product is accepted.
                    // Anything else leaves the connection string unset and returns false.
                    if(dtConnection.Rows.Count == 1 && dtConnection.Rows[0]["Product"].ToString().Trim() == "CalviTroDataCenter")
                    {
                        DatabaseManager.frmDatabaseConnection frmDataCenter = new DatabaseManager.frmDatabaseConnection();
                        // GetConnectionString writes sConnectionString through ref, and its return
                        // value becomes this method's result.
                        bReturn = frmDataCenter.GetConnectionString(dtConnection.Rows[0], ref sConnectionString);
                    }
                }
            }
            catch
            {
            }
            
            return bReturn;
        }

        /// <summary>
        /// Loads the stored connection row into the form's table, then opens the database
        /// connection dialog on that row, whatever happened while loading.
        /// </summary>
        private void btnConnectionStringProperty_Click(System.Object sender, System.EventArgs e)
        {
            string sConnectionStringFileFullName = System.Windows.Forms.Application.StartupPath + @"\CalviTroDataCenter.CS.dat";
            
            try
            {
                // A local table for the file's contents. The form's table is reached through
                // this.dtConnection.
                System.Data.DataTable dtConnection = new System.Data.DataTable();
                bool bFinalResult = General.CXMLManagement.ReadXMLFile(sConnectionStringFileFullName, ref dtConnection, KeyA, KeyB);
                if (bFinalResult)
                {
                    bFinalResult = false;
                    if (dtConnection.Rows.Count == 1 && dtConnection.Rows[0]["Product"].ToString().Trim() == "CalviTroDataCenter")
                    {
                        // Copies every column of the stored row into row 0 of the form's table.
                        // Columns it lacks are added first. Values are trimmed strings, which must
                        // convert to each column's type.
                        foreach (System.Data.DataColumn dcItem in dtConnection.Columns)
                        {
                            System.Windows.Forms.Application.DoEvents();

                            if (this.dtConnection.Columns.IndexOf(dcItem.ColumnName) < 0)
                            {
                                this.dtConnection.Columns.Add(new System.Data.DataColumn(dcItem.ColumnName, dcItem.DataType));
                            }
                            // If a value fails to convert to its column type, the loop stops at
                            // that column. Columns already copied stay copied, the catch swallows
                            // the error, and the dialog still opens.
                            this.dtConnection.Rows[0][dcItem.ColumnName] = dtConnection.Rows[0][dcItem.ColumnName].ToString().Trim();
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                DatabaseManager.frmDatabaseConnection form = new DatabaseManager.frmDatabaseConnection();
                form.KeyA = this.KeyA;
                form.KeyB = this.KeyB;
                // The dialog gets the key pair and the path so it can write the file that
                // CalculateConnectionString reads later.
                form.FileName = sConnectionStringFileFullName;

                // Runs even when reading the file failed. The dialog then edits row 0 of
                // this.dtConnection with the defaults seeded in the constructor, so that row must
                // always exist.
                bool bFinalResult = form.EvaluateDatabaseConnection(this.dtConnection.Rows[0]);
                // A successful result only pumps messages. The settings object and its file are
                // not changed here.
                if (bFinalResult)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// The current stored file name is the starting choice. Overwrite is prompted because the
        /// chosen file becomes the service's output.
        /// </summary>
        private void btnBrowseTextFile_Click(System.Object sender, System.EventArgs e)
        {
            SaveFileDialog sfdLog = new SaveFileDialog();
            sfdLog.AddExtension = true;
            sfdLog.CheckPathExists = true;
            sfdLog.DefaultExt = "txt";
            // Label and pattern alternate in the filter string, so the first filter offers .txt
            // files and the second offers all files.
            sfdLog.Filter = "Text Files |*.txt|All files |*.*";
            sfdLog.OverwritePrompt = true;
            sfdLog.ValidateNames = true;
            sfdLog.FileName = _CMonitoringConnectionProperties.sTextFileName;

            // Passing the form as owner keeps the dialog above it.
            if(sfdLog.ShowDialog(this) == DialogResult.OK)
            {
                // Only the text box changes here. The stored properties change on Apply.
                txtUseTextFile.Text = sfdLog.FileName;
                System.Windows.Forms.Application.DoEvents();
            }
        }
        
        /// <summary>
        /// Selecting TCP makes the monitoring port editable and disables the connection and file
        /// controls. Unchecking runs the same code, but the newly checked option's handler sets the
        /// final state.
        /// </summary>
        private void optUseTCPPort_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            mtxMonitoringPortNumber.ReadOnly = !optUseTCPPort.Checked;
            btnConnectionStringProperty.Enabled = !optUseTCPPort.Checked;
            // The file box is made read-only rather than disabled, so its path can still be
            // selected and copied.
            txtUseTextFile.ReadOnly = optUseTCPPort.Checked;
            btnBrowseTextFile.Enabled = !optUseTCPPort.Checked;
        }
        
        /// <summary>
        /// Selecting a connection string enables only its Property button. The port box and the
        /// text file controls are locked.
        /// </summary>
        private void optUseConnectionString_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            // The checked state has the opposite meaning here from the TCP handler: checked makes
            // the port box read-only.
            mtxMonitoringPortNumber.ReadOnly = optUseConnectionString.Checked;
            btnConnectionStringProperty.Enabled = optUseConnectionString.Checked;
            txtUseTextFile.ReadOnly = optUseConnectionString.Checked;
            btnBrowseTextFile.Enabled = !optUseConnectionString.Checked;
        }

        /// <summary>
        /// Selecting a text file enables the file name box and the browse button, and locks the
        /// port box and the Property button.
        /// </summary>
        private void optUseTextFile_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            mtxMonitoringPortNumber.ReadOnly = optUseTextFile.Checked;
            btnConnectionStringProperty.Enabled = !optUseTextFile.Checked;
            txtUseTextFile.ReadOnly = !optUseTextFile.Checked;
            btnBrowseTextFile.Enabled = optUseTextFile.Checked;
        }

        /// <summary>
        /// The reset option and the dump times only matter when automatic dumping is on.
        /// </summary>
        private void chkAutomaticDumpingEnabled_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            chkAutomaticDumpingReset.Enabled = chkAutomaticDumpingEnabled.Checked;
            txtAutomaticDumpingTimes.Enabled = chkAutomaticDumpingEnabled.Checked;
        }
        
        /// <summary>
        /// The fields are copied into the shared settings object before the dump times are
        /// validated. If the times are rejected, the other new values stay in memory unsaved, and
        /// the next successful Apply writes them.
        /// </summary>
        private void btnApply_Click(System.Object sender, System.EventArgs e)
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager("BradaLin.Properties.BradaLin", System.Reflection.Assembly.GetExecutingAssembly());
            resources.IgnoreCase = false;

            try
            {
                // The IP text is not parsed. Whatever the mask lets through is stored as it
                // stands.
                string sServerIP = mtxServerIP.Text.Trim();
                // The "00000" mask allows up to 99999. Anything above 65535, or an empty box,
                // makes ushort.Parse throw. Any exception in this block, including one from
                // saving, ends in the port-number warning below.
                ushort usServerPort = ushort.Parse(mtxServerPortNumber.Text.Trim());
                // Parsed even when the TCP option is off, so an empty monitoring port blocks Apply
                // in every mode.
                ushort usMonitoringPort = ushort.Parse(mtxMonitoringPortNumber.Text.Trim());
                
                _CMonitoringConnectionProperties.sServerIP = sServerIP;
                _CMonitoringConnectionProperties.usServerPort = usServerPort;
                _CMonitoringConnectionProperties.usMonitoringPort = usMonitoringPort;
                _CMonitoringConnectionProperties.bUseTCPPort = optUseTCPPort.Checked;
                _CMonitoringConnectionProperties.bUseConnectionString = optUseConnectionString.Checked;
                _CMonitoringConnectionProperties.bUseTextFile = optUseTextFile.Checked;
                // The path is stored even when the text-file option is not selected.
                _CMonitoringConnectionProperties.sTextFileName = txtUseTextFile.Text.Trim();
                _CMonitoringConnectionProperties.bAutomaticDump = chkAutomaticDumpingEnabled.Checked;
                // The reset flag is stored even when automatic dumping is off.
                _CMonitoringConnectionProperties.bResetAfterSuccessfulDump = chkAutomaticDumpingReset.Checked;
                // With automatic dumping off, the times box is neither validated nor saved. Its
                // old stored value stays in the properties object.
                if(_CMonitoringConnectionProperties.bAutomaticDump)
                {
                    string sAutomaticDumpTimes = txtAutomaticDumpingTimes.Text.Trim();
                    string sTempTimesString = "";
                    
                    // Each comma-separated entry becomes "HH" or "HH:MM" and is rebuilt
                    // zero-padded, so "7, 13:5" is stored as "07:00, 13:05". byte.Parse accepts
                    // the space left after each comma. An empty box gives one empty entry, which
                    // fails to parse and is reported as invalid. Values above 255, negative values
                    // and "1:2:3" style entries are also rejected.
                    string[] sTimes = sAutomaticDumpTimes.Split(',');
                    bool bTimesOK = true;
                    bool bFirstItemInserted = false;
                    if(sTimes.Length >= 1)
                    {
                        foreach (string sTimesItem in sTimes)
                        {
                            string[] sTimesHMS = sTimesItem.Split(':');
                            if(sTimesHMS.Length == 1)
                            {
                                try
                                {
                                    byte byHour = byte.Parse(sTimesHMS[0]);
                                    // A value of 24 parses as a byte but fails this bound, so the
                                    // entry is rejected here rather than in Parse.
                                    if(byHour >= 0 && byHour <= 23)
                                    {
                                        // The separator goes before every entry except the first.
                                        // For example, "7,8" becomes "07:00, 08:00".
                                        if(bFirstItemInserted)
                                        {
                                            sTempTimesString = sTempTimesString + ", ";
                                        }
                                        sTempTimesString = sTempTimesString + byHour.ToString().Trim().PadLeft(2, '0');
                                        sTempTimesString = sTempTimesString + ":00";

                                        if(!bFirstItemInserted)
                                        {
                                            bFirstItemInserted = true;
                                        }
                                    }
                                    else
                                    {
                                        bTimesOK = false;
                                        // The first invalid entry ends the scan. Later entries are
                                        // not checked and not kept.
                                        break;
                                    }
                                }
                                catch
                                {
                                    bTimesOK = false;
                                    break;
                                }
                            }
                            else if(sTimesHMS.Length == 2)
                            {
                                try
                                {
                                    byte byHour = byte.Parse(sTimesHMS[0]);
                                    byte byMinute = byte.Parse(sTimesHMS[1]);
                                    // A value like "12:75" parses, but the minute fails the 59
                                    // bound and ends the scan.
                                    if(byHour >= 0 && byHour <= 23 && byMinute >= 0 && byMinute <= 59)
                                    {
                                        if(bFirstItemInserted)
                                        {
                                            sTempTimesString = sTempTimesString + ", ";
                                        }
                                        sTempTimesString = sTempTimesString + byHour.ToString().Trim().PadLeft(2, '0');
                                        sTempTimesString = sTempTimesString + ":";
                                        sTempTimesString = sTempTimesString + byMinute.ToString().Trim().PadLeft(2, '0');
                                        
                                        if(!bFirstItemInserted)
                                        {
                                            bFirstItemInserted = true;
                                        }
                                    }
                                    else
                                    {
                                        bTimesOK = false;
                                        break;
                                    }
                                }
                                catch
                                {
                                    bTimesOK = false;
                                    break;
                                }
                            }
                            else
                            {
                                bTimesOK = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        bTimesOK = false;
                    }
                    
                    // This is set only when every entry passed, so that the entries before a bad
                    // one never reach the file through a later save.
                    if (bTimesOK)
                    {
                        // The box is rewritten with the normalised text, so the user sees exactly
                        // what was stored.
                        _CMonitoringConnectionProperties.sAutomaticDumpTimes = sTempTimesString;
                        txtAutomaticDumpingTimes.Text = _CMonitoringConnectionProperties.sAutomaticDumpTimes;
                        SaveMonitoringConnectionProperties();
                    }
                    else
                    {
                        // Nothing is saved when the times are rejected. No exception reaches the
                        // outer catch, so the port warning is not shown as well.
                        MessageBox.Show(resources.GetObject("message_invalid_automatic_dump_times").ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    SaveMonitoringConnectionProperties();
                }
            }
            catch
            {
                MessageBox.Show(resources.GetObject("message_invalid_server_monitoring_port_number").ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        
        /// <summary>
        /// Closing does not save. Changes not applied are lost.
        /// </summary>
        private void btnClose_Click(System.Object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
        
        /// <summary>
        /// Opens a fresh controller for the named service on each click. The poll, not this
        /// handler, updates the buttons afterwards.
        /// </summary>
        private void btnStart_Click(System.Object sender, System.EventArgs e)
        {
            // A service that is not installed, or that this user may not control, throws: the
            // reason is shown.
            try
            {
                System.ServiceProcess.ServiceController ServiceController = new System.ServiceProcess.ServiceController("CalviTro Devices Commander Service");
                // A paused service must be resumed with Continue. Start on a service that is not
                // stopped throws. The polling keeps Start disabled while the service is running.
                if (ServiceController.Status == System.ServiceProcess.ServiceControllerStatus.Paused)
                {
                    ServiceController.Continue();
                }
                else
                {
                    // Start returns without waiting for the service to run. The next polls show
                    // StartPending and then Running.
                    ServiceController.Start();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Like Start, this returns at once. The poll reports StopPending and then Stopped, and
        /// Stopped re-enables editing.
        /// </summary>
        private void btnStop_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                System.ServiceProcess.ServiceController ServiceController = new System.ServiceProcess.ServiceController("CalviTro Devices Commander Service");
                // Stop is only enabled by the poller for Running and Paused.
                ServiceController.Stop();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        private void UpdateService()
        {
            CheckServiceStatus = new System.Threading.AutoResetEvent(false);
            // The event is never signalled, so the callback runs on a pool thread every 100 ms
            // timeout (executeOnlyOnce is false) until Dispose unregisters it. The callback must
            // not touch controls directly.
            CheckServiceStatusWait = System.Threading.ThreadPool.RegisterWaitForSingleObject(CheckServiceStatus, CheckServiceStatusEvent, null, 100, false);
            // StartPending is the starting value. The first real status read always differs from
            // it unless the service is itself starting.
            ServiceControllerCurrentStatus = System.ServiceProcess.ServiceControllerStatus.StartPending;
        }
        
        /// <summary>
        /// Runs on a thread-pool thread. Any failure to query the service, such as the service not
        /// being installed, is shown as StopPending. That falls into the default branch and
        /// disables every control.
        /// </summary>
        private void CheckServiceStatusEvent(System.Object oState, bool bTimedOut)
        {
            // The bTimedOut argument is not read, so every tick is handled the same way.
            try
            {
                // The controller is disposed after each read, so each tick opens the service anew
                // and reads its current status.
                using (System.ServiceProcess.ServiceController serviceController = new System.ServiceProcess.ServiceController("CalviTro Devices Commander Service"))
                {
                    ServiceMonitorComplete(serviceController.Status);
                }
                System.Windows.Forms.Application.DoEvents();
            }
            catch
            {
                ServiceMonitorComplete(System.ServiceProcess.ServiceControllerStatus.StopPending);
                System.Windows.Forms.Application.DoEvents();
            }
        }
        
        /// <summary>
        /// Matches ServiceMonitorComplete's signature so that BeginInvoke can call that method on
        /// the UI thread.
        /// </summary>
        private delegate void ServiceMonitorCompleteCallback(System.ServiceProcess.ServiceControllerStatus ServiceControllerStatusValue);
        
        /// <summary>
        /// Entered twice for each poll. On the pool thread it only posts itself to the UI thread.
        /// On the UI thread it sets the buttons and groups for the status.
        /// </summary>
        private void ServiceMonitorComplete(System.ServiceProcess.ServiceControllerStatus ServiceControllerStatusValue)
        {
            // Before the window handle exists, or after it is gone, there is no UI thread to post
            // to, and InvokeRequired would be false: the poll is dropped.
            if (!this.IsHandleCreated)
            {
                return;
            }
            // Calls from the pool thread are re-posted to the UI thread with BeginInvoke. The
            // poller does not block on the UI.
            if (this.InvokeRequired)
            {
                ServiceMonitorCompleteCallback stcb = new ServiceMonitorCompleteCallback(ServiceMonitorComplete);
                // BeginInvoke returns at once, so the pool thread goes on to its next tick without
                // waiting for the UI.
                this.BeginInvoke(stcb, new object[] { ServiceControllerStatusValue });
                System.Windows.Forms.Application.DoEvents();
            }
            else
            {
                // Stopped is the only status that enables Apply and both property groups. Settings
                // can only be edited while the service is not running. Paused enables both Start
                // (to resume) and Stop.
                switch (ServiceControllerStatusValue)
                {
                    // Each branch sets the same five controls. Reading from the status column:
                    // Running enables Stop only, Paused enables Start and Stop, Stopped enables
                    // Start, Apply and both groups, and every other status disables all five.
                    case System.ServiceProcess.ServiceControllerStatus.Paused:
                        {
                            btnStart.Enabled = true;
                            btnStop.Enabled = true;
                            btnApply.Enabled = false;
                            grpMonitoringServiceManagerProperty.Enabled = false;
                            grpAutomaticDumpingProperty.Enabled = false;

                            // Keeps the last status seen, so the state that is applied can be
                            // compared with the next poll.
                            if (ServiceControllerCurrentStatus != ServiceControllerStatusValue)
                            {
                                ServiceControllerCurrentStatus = ServiceControllerStatusValue;
                            }

                            break;
                        }
                    case System.ServiceProcess.ServiceControllerStatus.Running:
                        {
                            btnStart.Enabled = false;
                            btnStop.Enabled = true;
                            btnApply.Enabled = false;
                            grpMonitoringServiceManagerProperty.Enabled = false;
                            grpAutomaticDumpingProperty.Enabled = false;

                            if (ServiceControllerCurrentStatus != ServiceControllerStatusValue)
                            {
                                ServiceControllerCurrentStatus = ServiceControllerStatusValue;
                            }

                            break;
                        }
                    case System.ServiceProcess.ServiceControllerStatus.Stopped:
                        {
                            btnStart.Enabled = true;
                            btnStop.Enabled = false;
                            btnApply.Enabled = true;
                            grpMonitoringServiceManagerProperty.Enabled = true;
                            grpAutomaticDumpingProperty.Enabled = true;

                            if (ServiceControllerCurrentStatus != ServiceControllerStatusValue)
                            {
                                ServiceControllerCurrentStatus = ServiceControllerStatusValue;
                            }

                            break;
                        }
                    // During a start all controls are disabled, so Start or Stop cannot be pressed
                    // again before the service settles.
                    case System.ServiceProcess.ServiceControllerStatus.StartPending:
                        {
                            if (ServiceControllerCurrentStatus != ServiceControllerStatusValue)
                            {
                                ServiceControllerCurrentStatus = ServiceControllerStatusValue;
                            }
                            btnStart.Enabled = false;
                            btnStop.Enabled = false;
                            btnApply.Enabled = false;
                            grpMonitoringServiceManagerProperty.Enabled = false;
                            grpAutomaticDumpingProperty.Enabled = false;

                            break;
                        }
                    // Covers StopPending, ContinuePending, PausePending and the value used for
                    // query failures. Everything stays disabled until a settled status arrives.
                    default:
                        {
                            if (ServiceControllerCurrentStatus != ServiceControllerStatusValue)
                            {
                                ServiceControllerCurrentStatus = ServiceControllerStatusValue;
                            }
                            btnStart.Enabled = false;
                            btnStop.Enabled = false;
                            btnApply.Enabled = false;
                            grpMonitoringServiceManagerProperty.Enabled = false;
                            grpAutomaticDumpingProperty.Enabled = false;

                            break;
                        }
                }
            }

            System.Windows.Forms.Application.DoEvents();
        }
        
        /// <summary>
        /// The properties object must exist before the Load handler refreshes it and copies it into
        /// the controls.
        /// </summary>
        private void UpdateMonitoringConnectionProperties()
        {
            // A new object holds its defaults until RefreshMonitoringConnectionProperties
            // overwrites them from the file.
            _CMonitoringConnectionProperties = new CMonitoringConnectionProperties();
            RefreshMonitoringConnectionProperties();
        }
        
        private void RefreshMonitoringConnectionProperties()
        {
            // Settings are looked up in the executable's folder, the same folder
            // SaveMonitoringConnectionProperties writes to.
            CMonitoringConnectionProperty MonitoringConnectionProperty = new CMonitoringConnectionProperty();
            // When no property file exists, the fields keep the defaults of a freshly created
            // properties object.
            if (MonitoringConnectionProperty.CheckMonitoringConnectionPropertyFileExist(System.Windows.Forms.Application.StartupPath))
            {
                MonitoringConnectionProperty.ReadMonitoringConnectionPropertyFile(System.Windows.Forms.Application.StartupPath, _CMonitoringConnectionProperties);
            }
        }

        /// <summary>
        /// Writes every current field, including the dump times normalised by Apply.
        /// </summary>
        private void SaveMonitoringConnectionProperties()
        {
            CMonitoringConnectionProperty MonitoringConnectionProperty = new CMonitoringConnectionProperty();
            // Writes to the executable's folder, which is where
            // RefreshMonitoringConnectionProperties reads from the next time the form loads.
            MonitoringConnectionProperty.WriteMonitoringConnectionPropertyFile(System.Windows.Forms.Application.StartupPath, _CMonitoringConnectionProperties);
        }

        #endregion;
    }
}
