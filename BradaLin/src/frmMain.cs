/*
 * The main window of a device command client. A hidden PADeviceClient control connects to a
 * server, and its packet and state events drive the form. Status texts and device-list replies are
 * pushed onto qDisplayStatusBarMessage, and device responses from CCalviTroSupport onto
 * qDisplayResponse. Each queue is drained by a thread-pool callback that fires about every
 * millisecond, passes one item through a BackgroundWorker and then marshals it onto the UI thread
 * with BeginInvoke. Typed commands go to CCommandManager, which raises either a frame to send or
 * an internal command for the form. The shared aDeviceProperty list maps checked names to device
 * IDs when sending, and transmitter IDs back to names when showing or saving responses, so devices
 * must be listed before either works.
 */
#region Using Directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.ServiceProcess;

using PADeviceClient;
using AgentService;

#endregion

namespace BradaLin
{
	public class frmMain : System.Windows.Forms.Form
	{
	    #region Variables And Properties

		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Hidden control that owns the server connection. Its ClientStateChangedEvent and
		/// PacketReceivedEvent feed DisplayConnectionStatus and the packet handler.
		/// </summary>
		private PADeviceClient.PADeviceClient paDeviceClient;
		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private System.Windows.Forms.MenuStrip mnuMain;
		private System.Windows.Forms.ToolStripMenuItem mnuMainClient;
		private System.Windows.Forms.ToolStripMenuItem mnuMainClientConnect;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem mnuMainClientExit;
		private System.Windows.Forms.ToolStripMenuItem mnuMainClientDisconnect;
		private System.Windows.Forms.ToolStripMenuItem mnuMainClientConnectionProperty;
		private System.Windows.Forms.StatusStrip stsMain;
		private System.Windows.Forms.ToolStripStatusLabel stsMainMessage;
		private System.Windows.Forms.ToolStripStatusLabel stsMainConnectionStatusMessage;
		private System.Windows.Forms.SplitContainer splitContainer1;
		/// <summary>
		/// Holds device names only, added in the same order as aDeviceProperty. Checked entries are
		/// turned back into IDs by matching names when a command is sent.
		/// </summary>
		private System.Windows.Forms.CheckedListBox lstDeviceList;
		private System.Windows.Forms.ToolStrip tlbDeviceList;
		private System.Windows.Forms.ToolStripButton tlbDeviceListGet;
		private System.Windows.Forms.ToolStripButton tlbDeviceListPingThisClient;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton tlbDeviceListSelectAll;
		private System.Windows.Forms.ToolStripButton tlbDeviceListDeselectAll;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton tlbDeviceListClear;

		/// <summary>
		/// Its DoWork only passes the argument through. RunWorkerAsync is started from a
		/// thread-pool callback, so the completion handler may not run on the UI thread, which is
		/// why DisplayStatusBarMessage still checks InvokeRequired.
		/// </summary>
		private System.ComponentModel.BackgroundWorker bgwUpdateStatusBar;

		private System.Windows.Forms.ContextMenuStrip cmnDeviceList;
		private System.Windows.Forms.ToolStripMenuItem cmnDeviceListRefresh;
		private System.Windows.Forms.ToolStripMenuItem cmnDeviceListClear;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem cmnDeviceListSelectAll;
		private System.Windows.Forms.ToolStripMenuItem cmnDeviceListDeselectAll;
		private System.Windows.Forms.ToolStrip tlbCommands;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.TextBox txtCommand;
		private System.Windows.Forms.Button btnCommands;
		private System.Windows.Forms.Button btnRun;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.RichTextBox rtxResponse;
		/// <summary>
		/// Same pass-through pattern as bgwUpdateStatusBar, used for device responses bound for
		/// rtxResponse.
		/// </summary>
		private System.ComponentModel.BackgroundWorker bgwDisplayResponse;
		private System.Windows.Forms.ContextMenuStrip cmnCommand;
		private System.Windows.Forms.ContextMenuStrip cmnResponse;
		private System.Windows.Forms.ToolStripMenuItem cmnResponseClear;
		private System.Windows.Forms.ToolStripMenuItem cmnCommandClear;
		private System.Windows.Forms.ToolStripButton tlbCommandsClearCommand;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton tlbCommandsClearResponse;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem cmnResponseSaveAs;
		private System.Windows.Forms.ToolStripButton tlbCommandsSaveAsResponseArea;
		private System.Windows.Forms.ToolStripMenuItem mnuMainHelp;
		private System.Windows.Forms.ToolStripMenuItem mnuMainHelpAbout;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
		private System.Windows.Forms.ToolStripMenuItem mnuMainClientMonitoringServiceManager;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		
		/// <summary>
		/// Inserts U+200F at the caret of txtCommand. CMessageConvert drops both direction marks
		/// before text reaches a device, so they only affect how the text box shows mixed text.
		/// </summary>
		private System.Windows.Forms.ToolStripButton tlbCommandsRightToLeftMark;
		private System.Windows.Forms.ToolStripButton tlbCommandsLeftToRightMark;
		private System.Windows.Forms.ToolStripMenuItem mnuMainClientAgentService;
		
		/// <summary>
		/// Current device list of boxed SDeviceProperty values. It is replaced as a whole when a
		/// device-list reply is displayed, and cleared on connect, disconnect and failure states.
		/// Both the packet handler and the send and display paths search it linearly by ID or name.
		/// </summary>
		private PADeviceClient.CARRAYLIST aDeviceProperty;

		/// <summary>
		/// Reads the command text box, which is passed to it by ref, and raises RunCommandEvent
		/// with a built frame or InternalCommandEvent for slash commands.
		/// </summary>
		private CCommandManager _CCommandManager;
		/// <summary>
		/// A single instance, shown modally again on each use, so its Command property keeps the
		/// last choice.
		/// </summary>
		private frmCommands _frmCommands;
		/// <summary>
		/// Receives packets from listed devices and raises DisplayResponseMessageEvent. It also
		/// keeps the dumping-mode state switched by "/dump" and "/exitdumping".
		/// </summary>
		private PADeviceClient.CCalviTroSupport _CCalviTroSupport;

		/// <summary>
		/// Server address and port, loaded from the connection property file in the startup folder
		/// and copied into paDeviceClient before each connect.
		/// </summary>
		private CClientConnectionProperties _CClientConnectionProperties;

	    /// <summary>
	    /// Base path for dump files, without extension. Saving adds "_" + device name + ".txt", or
	    /// only ".txt" in append mode. For example, base "C:\d\log" and device "Pump 1" give
	    /// "C:\d\log_Pump 1.txt". The default is the Data name in the startup folder until "/dump
	    /// /tofile" picks another.
	    /// </summary>
	    private string sRestoreToFilePath;

		/// <summary>
		/// Set by the "/append" switch and reset to false at the start of every "/dump". When true,
		/// every device's data goes into the one file base + ".txt" instead of a file per device.
		/// </summary>
		private bool bAppendMode;

		/// <summary>
		/// Written from the packet handler and the toolbar clicks. Each write of Data hands over
		/// one message, and DumpDisplayStatusBarMessage reads them back one at a time.
		/// </summary>
		private PADeviceClient.CQUEUE qDisplayStatusBarMessage;
		/// <summary>
		/// Registered with a 1 ms timeout and repeating waits, so the drain callback runs on each
		/// timeout whether or not the event is set.
		/// </summary>
		private System.Threading.AutoResetEvent eventDumpDisplayStatusBarMessage;
		
		/// <summary>
		/// One status-bar update. bShowMessage shows sMessage as is and wins over bShowMessageLink,
		/// which looks sMessageLink up as a resource key. bAddParameters1 appends oParameters1's
		/// trimmed text. bDeviceListReceived replaces the device list with aDeviceProperty.
		/// </summary>
		internal class CDisplayStatusbarMessage
		{
			internal bool bShowMessage;
			internal string sMessage;

			internal bool bShowMessageLink;
			internal string sMessageLink;

			internal bool bAddParameters1;
			internal object oParameters1;

			internal bool bDeviceListReceived;
			internal PADeviceClient.CARRAYLIST aDeviceProperty;

			internal CDisplayStatusbarMessage()
			{
				bShowMessage = false;
				sMessage = "";

				bShowMessageLink = false;
				sMessageLink = "";

				bAddParameters1 = false;
				oParameters1 = null;

				bDeviceListReceived = false;
				aDeviceProperty = null;
			}
		}

		/// <summary>
		/// Filled by _CCalviTroSupport_DisplayResponseMessageEvent and drained by
		/// DumpDisplayResponse.
		/// </summary>
		private PADeviceClient.CQUEUE qDisplayResponse;
		private System.Threading.AutoResetEvent eventDumpDisplayResponse;

		/// <summary>
		/// A value type stored boxed in CARRAYLIST. Reading an entry unboxes a copy, so changing
		/// that copy does not change the list.
		/// </summary>
		internal struct SDeviceProperty
		{
			internal ushort usDeviceID;
			internal string sDeviceName;
			internal PADeviceClient.DeviceType enDeviceType;
			internal PADeviceClient.CommunicationProtocol enCommunicationProtocol;
		}

	    #endregion

	    #region Windows Form Designer Generated Code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.stsMain = new System.Windows.Forms.StatusStrip();
			this.stsMainMessage = new System.Windows.Forms.ToolStripStatusLabel();
			this.stsMainConnectionStatusMessage = new System.Windows.Forms.ToolStripStatusLabel();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.lstDeviceList = new System.Windows.Forms.CheckedListBox();
			this.cmnDeviceList = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cmnDeviceListRefresh = new System.Windows.Forms.ToolStripMenuItem();
			this.cmnDeviceListClear = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.cmnDeviceListSelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.cmnDeviceListDeselectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.tlbDeviceList = new System.Windows.Forms.ToolStrip();
			this.tlbDeviceListGet = new System.Windows.Forms.ToolStripButton();
			this.tlbDeviceListPingThisClient = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tlbDeviceListSelectAll = new System.Windows.Forms.ToolStripButton();
			this.tlbDeviceListDeselectAll = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.tlbDeviceListClear = new System.Windows.Forms.ToolStripButton();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.txtCommand = new System.Windows.Forms.TextBox();
			this.cmnCommand = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cmnCommandClear = new System.Windows.Forms.ToolStripMenuItem();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.btnCommands = new System.Windows.Forms.Button();
			this.btnRun = new System.Windows.Forms.Button();
			this.rtxResponse = new System.Windows.Forms.RichTextBox();
			this.cmnResponse = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cmnResponseClear = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.cmnResponseSaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.tlbCommands = new System.Windows.Forms.ToolStrip();
			this.tlbCommandsClearCommand = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.tlbCommandsClearResponse = new System.Windows.Forms.ToolStripButton();
			this.tlbCommandsSaveAsResponseArea = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.tlbCommandsRightToLeftMark = new System.Windows.Forms.ToolStripButton();
			this.tlbCommandsLeftToRightMark = new System.Windows.Forms.ToolStripButton();
			this.mnuMain = new System.Windows.Forms.MenuStrip();
			this.mnuMainClient = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMainClientConnect = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMainClientDisconnect = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMainClientConnectionProperty = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuMainClientMonitoringServiceManager = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMainClientAgentService = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuMainClientExit = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMainHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMainHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.paDeviceClient = new PADeviceClient.PADeviceClient();
			this.bgwUpdateStatusBar = new System.ComponentModel.BackgroundWorker();
			this.bgwDisplayResponse = new System.ComponentModel.BackgroundWorker();
			this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.stsMain.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.cmnDeviceList.SuspendLayout();
			this.tlbDeviceList.SuspendLayout();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.cmnCommand.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.cmnResponse.SuspendLayout();
			this.tlbCommands.SuspendLayout();
			this.mnuMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripContainer1
			// 
			// 
			// toolStripContainer1.BottomToolStripPanel
			// 
			this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.stsMain);
			// 
			// toolStripContainer1.ContentPanel
			// 
			this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer1);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(866, 656);
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new System.Drawing.Size(866, 702);
			this.toolStripContainer1.TabIndex = 1;
			this.toolStripContainer1.Text = "toolStripContainer1";
			// 
			// toolStripContainer1.TopToolStripPanel
			// 
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.mnuMain);
			// 
			// stsMain
			// 
			this.stsMain.Dock = DockStyle.None;
			this.stsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stsMainMessage,
            this.stsMainConnectionStatusMessage});
			this.stsMain.Location = new System.Drawing.Point(0, 0);
			this.stsMain.Name = "stsMain";
			this.stsMain.Size = new System.Drawing.Size(866, 22);
			this.stsMain.TabIndex = 0;
			// 
			// stsMainMessage
			// 
			this.stsMainMessage.Name = "stsMainMessage";
			this.stsMainMessage.Size = new System.Drawing.Size(752, 17);
			this.stsMainMessage.Spring = true;
			this.stsMainMessage.Text = "Ready";
			this.stsMainMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// stsMainConnectionStatusMessage
			// 
			this.stsMainConnectionStatusMessage.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left)));
			this.stsMainConnectionStatusMessage.Name = "stsMainConnectionStatusMessage";
			this.stsMainConnectionStatusMessage.Size = new System.Drawing.Size(99, 17);
			this.stsMainConnectionStatusMessage.Text = "Connection Status";
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.lstDeviceList);
			this.splitContainer1.Panel1.Controls.Add(this.tlbDeviceList);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
			this.splitContainer1.Panel2.Controls.Add(this.tlbCommands);
			this.splitContainer1.Size = new System.Drawing.Size(866, 656);
			this.splitContainer1.SplitterDistance = 298;
			this.splitContainer1.TabIndex = 0;
			// 
			// lstDeviceList
			// 
			this.lstDeviceList.ContextMenuStrip = this.cmnDeviceList;
			this.lstDeviceList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstDeviceList.FormattingEnabled = true;
			this.lstDeviceList.HorizontalScrollbar = true;
			this.lstDeviceList.Location = new System.Drawing.Point(0, 25);
			this.lstDeviceList.Name = "lstDeviceList";
			this.lstDeviceList.Size = new System.Drawing.Size(298, 619);
			this.lstDeviceList.TabIndex = 7;
			// 
			// cmnDeviceList
			// 
			this.cmnDeviceList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnDeviceListRefresh,
            this.cmnDeviceListClear,
            this.toolStripMenuItem2,
            this.cmnDeviceListSelectAll,
            this.cmnDeviceListDeselectAll});
			this.cmnDeviceList.Name = "cmnDeviceList";
			this.cmnDeviceList.Size = new System.Drawing.Size(130, 98);
			// 
			// cmnDeviceListRefresh
			// 
			this.cmnDeviceListRefresh.Image = ((System.Drawing.Image)(resources.GetObject("cmnDeviceListRefresh.Image")));
			this.cmnDeviceListRefresh.Name = "cmnDeviceListRefresh";
			this.cmnDeviceListRefresh.Size = new System.Drawing.Size(129, 22);
			this.cmnDeviceListRefresh.Text = "&Refresh";
			this.cmnDeviceListRefresh.Click += new System.EventHandler(this.cmnDeviceListRefresh_Click);
			// 
			// cmnDeviceListClear
			// 
			this.cmnDeviceListClear.Image = ((System.Drawing.Image)(resources.GetObject("cmnDeviceListClear.Image")));
			this.cmnDeviceListClear.Name = "cmnDeviceListClear";
			this.cmnDeviceListClear.Size = new System.Drawing.Size(129, 22);
			this.cmnDeviceListClear.Text = "&Clear";
			this.cmnDeviceListClear.Click += new System.EventHandler(this.cmnDeviceListClear_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(126, 6);
			// 
			// cmnDeviceListSelectAll
			// 
			this.cmnDeviceListSelectAll.Image = ((System.Drawing.Image)(resources.GetObject("cmnDeviceListSelectAll.Image")));
			this.cmnDeviceListSelectAll.Name = "cmnDeviceListSelectAll";
			this.cmnDeviceListSelectAll.Size = new System.Drawing.Size(129, 22);
			this.cmnDeviceListSelectAll.Text = "&Select All";
			this.cmnDeviceListSelectAll.Click += new System.EventHandler(this.cmnDeviceListSelectAll_Click);
			// 
			// cmnDeviceListDeselectAll
			// 
			this.cmnDeviceListDeselectAll.Image = ((System.Drawing.Image)(resources.GetObject("cmnDeviceListDeselectAll.Image")));
			this.cmnDeviceListDeselectAll.Name = "cmnDeviceListDeselectAll";
			this.cmnDeviceListDeselectAll.Size = new System.Drawing.Size(129, 22);
			this.cmnDeviceListDeselectAll.Text = "&Deselect All";
			this.cmnDeviceListDeselectAll.Click += new System.EventHandler(this.cmnDeviceListDeselectAll_Click);
			// 
			// tlbDeviceList
			// 
			this.tlbDeviceList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlbDeviceListGet,
            this.tlbDeviceListPingThisClient,
            this.toolStripSeparator1,
            this.tlbDeviceListSelectAll,
            this.tlbDeviceListDeselectAll,
            this.toolStripSeparator2,
            this.tlbDeviceListClear});
			this.tlbDeviceList.Location = new System.Drawing.Point(0, 0);
			this.tlbDeviceList.Name = "tlbDeviceList";
			this.tlbDeviceList.Size = new System.Drawing.Size(298, 25);
			this.tlbDeviceList.TabIndex = 7;
			this.tlbDeviceList.Text = "toolStrip1";
			// 
			// tlbDeviceListGet
			// 
			this.tlbDeviceListGet.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tlbDeviceListGet.Image = ((System.Drawing.Image)(resources.GetObject("tlbDeviceListGet.Image")));
			this.tlbDeviceListGet.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tlbDeviceListGet.Name = "tlbDeviceListGet";
			this.tlbDeviceListGet.Size = new System.Drawing.Size(23, 22);
			this.tlbDeviceListGet.Text = "toolStripButton1";
			this.tlbDeviceListGet.Click += new System.EventHandler(this.tlbDeviceListGet_Click);
			// 
			// tlbDeviceListPingThisClient
			// 
			this.tlbDeviceListPingThisClient.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tlbDeviceListPingThisClient.Image = ((System.Drawing.Image)(resources.GetObject("tlbDeviceListPingThisClient.Image")));
			this.tlbDeviceListPingThisClient.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tlbDeviceListPingThisClient.Name = "tlbDeviceListPingThisClient";
			this.tlbDeviceListPingThisClient.Size = new System.Drawing.Size(23, 22);
			this.tlbDeviceListPingThisClient.Text = "toolStripButton2";
			this.tlbDeviceListPingThisClient.Click += new System.EventHandler(this.tlbDeviceListPingThisClient_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// tlbDeviceListSelectAll
			// 
			this.tlbDeviceListSelectAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tlbDeviceListSelectAll.Image = ((System.Drawing.Image)(resources.GetObject("tlbDeviceListSelectAll.Image")));
			this.tlbDeviceListSelectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tlbDeviceListSelectAll.Name = "tlbDeviceListSelectAll";
			this.tlbDeviceListSelectAll.Size = new System.Drawing.Size(23, 22);
			this.tlbDeviceListSelectAll.Text = "toolStripButton3";
			this.tlbDeviceListSelectAll.Click += new System.EventHandler(this.tlbDeviceListSelectAll_Click);
			// 
			// tlbDeviceListDeselectAll
			// 
			this.tlbDeviceListDeselectAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tlbDeviceListDeselectAll.Image = ((System.Drawing.Image)(resources.GetObject("tlbDeviceListDeselectAll.Image")));
			this.tlbDeviceListDeselectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tlbDeviceListDeselectAll.Name = "tlbDeviceListDeselectAll";
			this.tlbDeviceListDeselectAll.Size = new System.Drawing.Size(23, 22);
			this.tlbDeviceListDeselectAll.Text = "toolStripButton4";
			this.tlbDeviceListDeselectAll.Click += new System.EventHandler(this.tlbDeviceListDeselectAll_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// tlbDeviceListClear
			// 
			this.tlbDeviceListClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tlbDeviceListClear.Image = ((System.Drawing.Image)(resources.GetObject("tlbDeviceListClear.Image")));
			this.tlbDeviceListClear.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tlbDeviceListClear.Name = "tlbDeviceListClear";
			this.tlbDeviceListClear.Size = new System.Drawing.Size(23, 22);
			this.tlbDeviceListClear.Text = "toolStripButton5";
			this.tlbDeviceListClear.Click += new System.EventHandler(this.tlbDeviceListClear_Click);
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.Location = new System.Drawing.Point(0, 25);
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add(this.tableLayoutPanel1);
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.rtxResponse);
			this.splitContainer2.Size = new System.Drawing.Size(564, 631);
			this.splitContainer2.SplitterDistance = 73;
			this.splitContainer2.TabIndex = 1;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 84.92908F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.07092F));
			this.tableLayoutPanel1.Controls.Add(this.txtCommand, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(564, 73);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// txtCommand
			// 
			this.txtCommand.AcceptsReturn = true;
			this.txtCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtCommand.ContextMenuStrip = this.cmnCommand;
			this.txtCommand.Location = new System.Drawing.Point(3, 3);
			this.txtCommand.Multiline = true;
			this.txtCommand.Name = "txtCommand";
			this.txtCommand.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtCommand.Size = new System.Drawing.Size(472, 67);
			this.txtCommand.TabIndex = 2;
			this.txtCommand.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCommand_KeyPress);
			// 
			// cmnCommand
			// 
			this.cmnCommand.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnCommandClear});
			this.cmnCommand.Name = "cmnCommand";
			this.cmnCommand.Size = new System.Drawing.Size(100, 26);
			// 
			// cmnCommandClear
			// 
			this.cmnCommandClear.Image = ((System.Drawing.Image)(resources.GetObject("cmnCommandClear.Image")));
			this.cmnCommandClear.Name = "cmnCommandClear";
			this.cmnCommandClear.Size = new System.Drawing.Size(99, 22);
			this.cmnCommandClear.Text = "&Clear";
			this.cmnCommandClear.Click += new System.EventHandler(this.cmnCommandClear_Click);
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.ColumnCount = 1;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel2.Controls.Add(this.btnCommands, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.btnRun, 0, 0);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel2.Location = new System.Drawing.Point(481, 3);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 2;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel2.Size = new System.Drawing.Size(80, 67);
			this.tableLayoutPanel2.TabIndex = 3;
			// 
			// btnCommands
			// 
			this.btnCommands.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCommands.Location = new System.Drawing.Point(3, 36);
			this.btnCommands.Name = "btnCommands";
			this.btnCommands.Size = new System.Drawing.Size(74, 28);
			this.btnCommands.TabIndex = 1;
			this.btnCommands.Text = "&Commands";
			this.btnCommands.UseVisualStyleBackColor = true;
			this.btnCommands.Click += new System.EventHandler(this.btnCommands_Click);
			// 
			// btnRun
			// 
			this.btnRun.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRun.Location = new System.Drawing.Point(3, 3);
			this.btnRun.Name = "btnRun";
			this.btnRun.Size = new System.Drawing.Size(74, 27);
			this.btnRun.TabIndex = 0;
			this.btnRun.Text = "&Run";
			this.btnRun.UseVisualStyleBackColor = true;
			this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
			// 
			// rtxResponse
			// 
			this.rtxResponse.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.rtxResponse.ContextMenuStrip = this.cmnResponse;
			this.rtxResponse.Location = new System.Drawing.Point(3, 3);
			this.rtxResponse.Name = "rtxResponse";
			this.rtxResponse.Size = new System.Drawing.Size(555, 539);
			this.rtxResponse.TabIndex = 0;
			this.rtxResponse.Text = "";
			// 
			// cmnResponse
			// 
			this.cmnResponse.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnResponseClear,
            this.toolStripMenuItem3,
            this.cmnResponseSaveAs});
			this.cmnResponse.Name = "cmnResponse";
			this.cmnResponse.Size = new System.Drawing.Size(129, 54);
			// 
			// cmnResponseClear
			// 
			this.cmnResponseClear.Image = ((System.Drawing.Image)(resources.GetObject("cmnResponseClear.Image")));
			this.cmnResponseClear.Name = "cmnResponseClear";
			this.cmnResponseClear.Size = new System.Drawing.Size(128, 22);
			this.cmnResponseClear.Text = "&Clear";
			this.cmnResponseClear.Click += new System.EventHandler(this.cmnResponseClear_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(125, 6);
			// 
			// cmnResponseSaveAs
			// 
			this.cmnResponseSaveAs.Image = ((System.Drawing.Image)(resources.GetObject("cmnResponseSaveAs.Image")));
			this.cmnResponseSaveAs.Name = "cmnResponseSaveAs";
			this.cmnResponseSaveAs.Size = new System.Drawing.Size(128, 22);
			this.cmnResponseSaveAs.Text = "&Save As ...";
			this.cmnResponseSaveAs.Click += new System.EventHandler(this.cmnResponseSaveAs_Click);
			// 
			// tlbCommands
			// 
			this.tlbCommands.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlbCommandsClearCommand,
            this.toolStripSeparator3,
            this.tlbCommandsClearResponse,
            this.tlbCommandsSaveAsResponseArea,
            this.toolStripSeparator4,
            this.tlbCommandsRightToLeftMark,
            this.tlbCommandsLeftToRightMark});
			this.tlbCommands.Location = new System.Drawing.Point(0, 0);
			this.tlbCommands.Name = "tlbCommands";
			this.tlbCommands.Size = new System.Drawing.Size(564, 25);
			this.tlbCommands.TabIndex = 0;
			this.tlbCommands.Text = "toolStrip1";
			// 
			// tlbCommandsClearCommand
			// 
			this.tlbCommandsClearCommand.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tlbCommandsClearCommand.Image = ((System.Drawing.Image)(resources.GetObject("tlbCommandsClearCommand.Image")));
			this.tlbCommandsClearCommand.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tlbCommandsClearCommand.Name = "tlbCommandsClearCommand";
			this.tlbCommandsClearCommand.Size = new System.Drawing.Size(23, 22);
			this.tlbCommandsClearCommand.Text = "toolStripButton1";
			this.tlbCommandsClearCommand.Click += new System.EventHandler(this.tlbCommandsClearCommand_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// tlbCommandsClearResponse
			// 
			this.tlbCommandsClearResponse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tlbCommandsClearResponse.Image = ((System.Drawing.Image)(resources.GetObject("tlbCommandsClearResponse.Image")));
			this.tlbCommandsClearResponse.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tlbCommandsClearResponse.Name = "tlbCommandsClearResponse";
			this.tlbCommandsClearResponse.Size = new System.Drawing.Size(23, 22);
			this.tlbCommandsClearResponse.Text = "toolStripButton1";
			this.tlbCommandsClearResponse.Click += new System.EventHandler(this.tlbCommandsClearResponse_Click);
			// 
			// tlbCommandsSaveAsResponseArea
			// 
			this.tlbCommandsSaveAsResponseArea.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tlbCommandsSaveAsResponseArea.Image = ((System.Drawing.Image)(resources.GetObject("tlbCommandsSaveAsResponseArea.Image")));
			this.tlbCommandsSaveAsResponseArea.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tlbCommandsSaveAsResponseArea.Name = "tlbCommandsSaveAsResponseArea";
			this.tlbCommandsSaveAsResponseArea.Size = new System.Drawing.Size(23, 22);
			this.tlbCommandsSaveAsResponseArea.Text = "toolStripButton1";
			this.tlbCommandsSaveAsResponseArea.Click += new System.EventHandler(this.tlbCommandsSaveAsResponseArea_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// tlbCommandsRightToLeftMark
			// 
			this.tlbCommandsRightToLeftMark.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tlbCommandsRightToLeftMark.Image = ((System.Drawing.Image)(resources.GetObject("tlbCommandsRightToLeftMark.Image")));
			this.tlbCommandsRightToLeftMark.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tlbCommandsRightToLeftMark.Name = "tlbCommandsRightToLeftMark";
			this.tlbCommandsRightToLeftMark.Size = new System.Drawing.Size(55, 22);
			this.tlbCommandsRightToLeftMark.Text = "RTL Mark";
			this.tlbCommandsRightToLeftMark.Click += new System.EventHandler(this.tlbCommandsRightToLeftMark_Click);
			// 
			// tlbCommandsLeftToRightMark
			// 
			this.tlbCommandsLeftToRightMark.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tlbCommandsLeftToRightMark.Image = ((System.Drawing.Image)(resources.GetObject("tlbCommandsLeftToRightMark.Image")));
			this.tlbCommandsLeftToRightMark.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tlbCommandsLeftToRightMark.Name = "tlbCommandsLeftToRightMark";
			this.tlbCommandsLeftToRightMark.Size = new System.Drawing.Size(55, 22);
			this.tlbCommandsLeftToRightMark.Text = "LTR Mark";
			this.tlbCommandsLeftToRightMark.Click += new System.EventHandler(this.tlbCommandsLeftToRightMark_Click);
			// 
			// mnuMain
			// 
			this.mnuMain.Dock = DockStyle.None;
			this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuMainClient,
            this.mnuMainHelp});
			this.mnuMain.Location = new System.Drawing.Point(0, 0);
			this.mnuMain.Name = "mnuMain";
			this.mnuMain.Size = new System.Drawing.Size(866, 24);
			this.mnuMain.TabIndex = 0;
			this.mnuMain.Text = "menuStrip1";
			// 
			// mnuMainClient
			// 
			this.mnuMainClient.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuMainClientConnect,
            this.mnuMainClientDisconnect,
            this.mnuMainClientConnectionProperty,
            this.toolStripMenuItem1,
            this.mnuMainClientMonitoringServiceManager,
            this.mnuMainClientAgentService,
            this.toolStripMenuItem4,
            this.mnuMainClientExit});
			this.mnuMainClient.Name = "mnuMainClient";
			this.mnuMainClient.Size = new System.Drawing.Size(46, 20);
			this.mnuMainClient.Text = "&Client";
			// 
			// mnuMainClientConnect
			// 
			this.mnuMainClientConnect.Name = "mnuMainClientConnect";
			this.mnuMainClientConnect.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.mnuMainClientConnect.Size = new System.Drawing.Size(222, 22);
			this.mnuMainClientConnect.Text = "&Connect";
			this.mnuMainClientConnect.Click += new System.EventHandler(this.mnuMainClientConnect_Click);
			// 
			// mnuMainClientDisconnect
			// 
			this.mnuMainClientDisconnect.Name = "mnuMainClientDisconnect";
			this.mnuMainClientDisconnect.ShortcutKeys = System.Windows.Forms.Keys.F6;
			this.mnuMainClientDisconnect.Size = new System.Drawing.Size(222, 22);
			this.mnuMainClientDisconnect.Text = "&Disconnect";
			this.mnuMainClientDisconnect.Click += new System.EventHandler(this.mnuMainClientDisconnect_Click);
			// 
			// mnuMainClientConnectionProperty
			// 
			this.mnuMainClientConnectionProperty.Name = "mnuMainClientConnectionProperty";
			this.mnuMainClientConnectionProperty.ShortcutKeys = System.Windows.Forms.Keys.F7;
			this.mnuMainClientConnectionProperty.Size = new System.Drawing.Size(222, 22);
			this.mnuMainClientConnectionProperty.Text = "Connection &Property";
			this.mnuMainClientConnectionProperty.Click += new System.EventHandler(this.mnuMainClientConnectionProperty_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(219, 6);
			// 
			// mnuMainClientMonitoringServiceManager
			// 
			this.mnuMainClientMonitoringServiceManager.Name = "mnuMainClientMonitoringServiceManager";
			this.mnuMainClientMonitoringServiceManager.Size = new System.Drawing.Size(222, 22);
			this.mnuMainClientMonitoringServiceManager.Text = "&Monitoring Service Manager ...";
			this.mnuMainClientMonitoringServiceManager.Click += new System.EventHandler(this.mnuMainClientMonitoringServiceManager_Click);
			// 
			// mnuMainClientAgentService
			// 
			this.mnuMainClientAgentService.Name = "mnuMainClientAgentService";
			this.mnuMainClientAgentService.Size = new System.Drawing.Size(222, 22);
			this.mnuMainClientAgentService.Text = "A&gent Service ...";
			this.mnuMainClientAgentService.Click += new System.EventHandler(this.mnuMainClientAgentService_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new System.Drawing.Size(219, 6);
			// 
			// mnuMainClientExit
			// 
			this.mnuMainClientExit.Name = "mnuMainClientExit";
			this.mnuMainClientExit.Size = new System.Drawing.Size(222, 22);
			this.mnuMainClientExit.Text = "E&xit";
			this.mnuMainClientExit.Click += new System.EventHandler(this.mnuMainClientExit_Click);
			// 
			// mnuMainHelp
			// 
			this.mnuMainHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuMainHelpAbout});
			this.mnuMainHelp.Name = "mnuMainHelp";
			this.mnuMainHelp.Size = new System.Drawing.Size(40, 20);
			this.mnuMainHelp.Text = "&Help";
			// 
			// mnuMainHelpAbout
			// 
			this.mnuMainHelpAbout.Name = "mnuMainHelpAbout";
			this.mnuMainHelpAbout.Size = new System.Drawing.Size(103, 22);
			this.mnuMainHelpAbout.Text = "&About";
			this.mnuMainHelpAbout.Click += new System.EventHandler(this.mnuMainHelpAbout_Click);
			// 
			// paDeviceClient
			// 
			this.paDeviceClient.ClientTag = "";
			this.paDeviceClient.Location = new System.Drawing.Point(59, 149);
			this.paDeviceClient.Name = "paDeviceClient";
			this.paDeviceClient.ServerIP = "192.168.100.100";
			this.paDeviceClient.ServerPort = ((ushort)(10000));
			this.paDeviceClient.Size = new System.Drawing.Size(414, 72);
			this.paDeviceClient.TabIndex = 0;
			this.paDeviceClient.Visible = false;
			this.paDeviceClient.ClientStateChangedEvent += new PADeviceClient.ClientStateChangedEventDelegate(this.paDeviceClient_ClientStateChangedEvent);
			this.paDeviceClient.PacketReceivedEvent += new PADeviceClient.PacketTransceiverEventDelegate(this.paDeviceClient_PacketReceivedEvent);
			// 
			// bgwUpdateStatusBar
			// 
			this.bgwUpdateStatusBar.WorkerReportsProgress = true;
			this.bgwUpdateStatusBar.WorkerSupportsCancellation = true;
			this.bgwUpdateStatusBar.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwUpdateStatusBar_DoWork);
			this.bgwUpdateStatusBar.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwUpdateStatusBar_RunWorkerCompleted);
			this.bgwUpdateStatusBar.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgwUpdateStatusBar_ProgressChanged);
			// 
			// bgwDisplayResponse
			// 
			this.bgwDisplayResponse.WorkerReportsProgress = true;
			this.bgwDisplayResponse.WorkerSupportsCancellation = true;
			this.bgwDisplayResponse.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwDisplayResponse_DoWork);
			this.bgwDisplayResponse.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwDisplayResponse_RunWorkerCompleted);
			this.bgwDisplayResponse.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgwDisplayResponse_ProgressChanged);
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(866, 702);
			this.Controls.Add(this.toolStripContainer1);
			this.Controls.Add(this.paDeviceClient);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.mnuMain;
			this.Name = "frmMain";
			this.Text = "BradaLin";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
			this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.stsMain.ResumeLayout(false);
			this.stsMain.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			this.splitContainer1.ResumeLayout(false);
			this.cmnDeviceList.ResumeLayout(false);
			this.tlbDeviceList.ResumeLayout(false);
			this.tlbDeviceList.PerformLayout();
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.cmnCommand.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.cmnResponse.ResumeLayout(false);
			this.tlbCommands.ResumeLayout(false);
			this.tlbCommands.PerformLayout();
			this.mnuMain.ResumeLayout(false);
			this.mnuMain.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

	    #region Form Event Handling

		public frmMain()
		{
			// Must come first, because everything below touches the designer-created controls.
			InitializeComponent();

			// For a right-to-left culture the whole form is mirrored except the command panel,
			// which stays left-to-right for typing commands. The status label's border moves to
			// the right side because the label order is mirrored.
			if (Thread.CurrentThread.CurrentCulture.TextInfo.IsRightToLeft)
			{
				this.RightToLeft = RightToLeft.Yes;
				this.splitContainer2.Panel1.RightToLeft = RightToLeft.No;
				
				this.stsMainConnectionStatusMessage.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
			}

			// Replaces designer texts with localized resource texts keyed by control name.
			UpdateLayoutResource();

			// Creates the properties object before frmMain_Load, which reads its address and port.
			UpdateClientConnectionProperties();

			// Each queue is created before its callback is registered, because the callback reads
			// the queue as soon as the first timeout passes.
			this.qDisplayResponse = new PADeviceClient.CQUEUE();
			this.eventDumpDisplayResponse = new System.Threading.AutoResetEvent(false);
			// With a 1 ms timeout and executeOnlyOnce false, DumpDisplayResponse keeps running on
			// pool threads about every millisecond for the life of the process.
			ThreadPool.RegisterWaitForSingleObject(eventDumpDisplayResponse, new WaitOrTimerCallback(DumpDisplayResponse), null, 1, false);
			
			this.qDisplayStatusBarMessage = new PADeviceClient.CQUEUE();
			this.eventDumpDisplayStatusBarMessage = new System.Threading.AutoResetEvent(false);
			ThreadPool.RegisterWaitForSingleObject(eventDumpDisplayStatusBarMessage, new WaitOrTimerCallback(DumpDisplayStatusBarMessage), null, 1, false);

			// Default dump base. With no "/tofile" a device named "A" is saved to the Data name
			// plus "_A.txt" in the startup folder.
			this.sRestoreToFilePath = Application.StartupPath + @"\Data";
			
			this.bAppendMode = false;
			
			this.aDeviceProperty = new PADeviceClient.CARRAYLIST();
			
			// Both event handlers must be attached before any Run call, or built frames and slash
			// commands would have no receiver.
			this._CCommandManager = new CCommandManager(ref this.txtCommand);
			this._CCommandManager.RunCommandEvent += new RunCommandEventDelegate(_CCommandManager_RunCommandEvent);
			this._CCommandManager.InternalCommandEvent += new InternalCommandEventDelegate(_CCommandManager_InternalCommandEvent);

			this._frmCommands = new frmCommands();
			
			this._CCalviTroSupport = new PADeviceClient.CCalviTroSupport();
			this._CCalviTroSupport.DisplayResponseMessageEvent += new PADeviceClient.DisplayResponseMessageDelegate(_CCalviTroSupport_DisplayResponseMessageEvent);

			// The clear commands stay hidden, so the list is emptied only by connection-state
			// changes or a new device list.
			this.cmnDeviceListClear.Visible = false;
			this.tlbDeviceListClear.Visible = false;
			this.toolStripSeparator2.Visible = false;
		}

		private void frmMain_Load(object sender, EventArgs e)
		{
			// Re-reads the file so the address used is the one last saved, then toggles Running: a
			// running client is stopped, otherwise a connection is started.
			RefreshClientConnectionProperties();
			paDeviceClient.ServerIP = _CClientConnectionProperties.sServerIP;
			paDeviceClient.ServerPort = _CClientConnectionProperties.usServerPort;
			if (paDeviceClient.Running)
			{
				paDeviceClient.Running = false;
			}
			else
			{
				paDeviceClient.Running = true;
			}
		}

		private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Stops the client so the connection ends before the form goes away.
			this.paDeviceClient.Running = false;
			
		}

		private void UpdateLayoutResource()
		{
			// Each control's text is looked up under its own Name. If a key is missing, GetObject
			// returns null and ToString throws. The rest of that try block is skipped, leaving
			// designer texts, while the next block still runs.
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager("BradaLin.Properties.BradaLin", System.Reflection.Assembly.GetExecutingAssembly());

			resources.IgnoreCase = false;

			try
			{
				this.Text = resources.GetObject(this.Name).ToString();
				this.mnuMainClient.Text = resources.GetObject(mnuMainClient.Name).ToString();
				this.mnuMainClientConnect.Text = resources.GetObject(mnuMainClientConnect.Name).ToString();
				this.mnuMainClientDisconnect.Text = resources.GetObject(mnuMainClientDisconnect.Name).ToString();
				this.mnuMainClientConnectionProperty.Text = resources.GetObject(mnuMainClientConnectionProperty.Name).ToString();
				this.mnuMainClientMonitoringServiceManager.Text = resources.GetObject(mnuMainClientMonitoringServiceManager.Name).ToString();
				this.mnuMainClientAgentService.Text = resources.GetObject(mnuMainClientAgentService.Name).ToString();
				this.mnuMainClientExit.Text = resources.GetObject(mnuMainClientExit.Name).ToString();
				this.mnuMainHelp.Text = resources.GetObject(mnuMainHelp.Name).ToString();
				this.mnuMainHelpAbout.Text = resources.GetObject(mnuMainHelpAbout.Name).ToString();
				
				this.stsMainMessage.Text = resources.GetObject(stsMainMessage.Name).ToString();
			}
            catch { }

			try
			{
				this.tlbDeviceListClear.ToolTipText = resources.GetObject(tlbDeviceListClear.Name).ToString();
				this.tlbDeviceListDeselectAll.ToolTipText = resources.GetObject(tlbDeviceListDeselectAll.Name).ToString();
				this.tlbDeviceListGet.ToolTipText = resources.GetObject(tlbDeviceListGet.Name).ToString();
				this.tlbDeviceListPingThisClient.ToolTipText = resources.GetObject(tlbDeviceListPingThisClient.Name).ToString();
				this.tlbDeviceListSelectAll.ToolTipText = resources.GetObject(tlbDeviceListSelectAll.Name).ToString();
				this.tlbCommandsRightToLeftMark.ToolTipText = resources.GetObject(tlbCommandsRightToLeftMark.Name).ToString();
				this.tlbCommandsLeftToRightMark.ToolTipText = resources.GetObject(tlbCommandsLeftToRightMark.Name).ToString();
				
				this.cmnDeviceListClear.Text = resources.GetObject(cmnDeviceListClear.Name).ToString();
				this.cmnDeviceListDeselectAll.Text = resources.GetObject(cmnDeviceListDeselectAll.Name).ToString();
				this.cmnDeviceListRefresh.Text = resources.GetObject(cmnDeviceListRefresh.Name).ToString();
				this.cmnDeviceListSelectAll.Text = resources.GetObject(cmnDeviceListSelectAll.Name).ToString();
			}
            catch { }

			try
			{
				this.btnCommands.Text = resources.GetObject(btnCommands.Name).ToString();
				this.btnRun.Text = resources.GetObject(btnRun.Name).ToString();
				
				this.cmnCommandClear.Text = resources.GetObject(cmnCommandClear.Name).ToString();
				this.cmnResponseClear.Text = resources.GetObject(cmnResponseClear.Name).ToString();
				this.cmnResponseSaveAs.Text = resources.GetObject(cmnResponseSaveAs.Name).ToString();

				this.tlbCommandsClearCommand.ToolTipText = resources.GetObject(tlbCommandsClearCommand.Name).ToString();
				this.tlbCommandsClearResponse.ToolTipText = resources.GetObject(tlbCommandsClearResponse.Name).ToString();
				this.tlbCommandsSaveAsResponseArea.ToolTipText = resources.GetObject(tlbCommandsSaveAsResponseArea.Name).ToString();
			}
			catch { }
		}
		
		private void UpdateClientConnectionProperties()
		{
			// A fresh object keeps its constructor defaults when no property file exists, because
			// the refresh then reads nothing.
			_CClientConnectionProperties = new CClientConnectionProperties();

			RefreshClientConnectionProperties();
		}

		private void RefreshClientConnectionProperties()
	    {
			// Fills the existing _CClientConnectionProperties in place. If the file is absent, the
			// current values stay, including ones set earlier in this session.
			CConnectionProperty _CConnectionProperty = new CConnectionProperty();

			if (_CConnectionProperty.CheckClientConnectionPropertyFileExist(Application.StartupPath))
			{
				_CConnectionProperty.ReadClientConnectionPropertyFile(Application.StartupPath, _CClientConnectionProperties);
			}
		}

		private void SaveClientConnectionProperties()
		{
			// Writes the current values over the property file in the startup folder. Reconnecting
			// re-reads it.
			CConnectionProperty _CConnectionProperty = new CConnectionProperty();
			_CConnectionProperty.WriteClientConnectionPropertyFile(Application.StartupPath, _CClientConnectionProperties);
		}

		#endregion

	    #region Client Event Handling

		private void _CCalviTroSupport_DisplayResponseMessageEvent(CDisplayResponseMessage _CDisplayResponseMessage)
		{
			// Runs on whatever thread CCalviTroSupport raises the event on, so it only queues.
			// Showing the message happens later on the UI thread.
			this.qDisplayResponse.Data = _CDisplayResponseMessage;
		}

		private void paDeviceClient_PacketReceivedEvent(PADeviceClient.CCalviTroPacket cCalviTroPacket)
		{
			// A transmitter ID of 1024 or more sent to receiver 65535 or 65533 is treated as
			// device traffic. It is forwarded only when the ID is in the current device list, and
			// it returns either way, so such packets never reach the switch below.
			if (cCalviTroPacket.usTransmitterID >= 1024)
			{
				if ((cCalviTroPacket.usReceiverID == 65535) || (cCalviTroPacket.usReceiverID == 65533))
				{
					// A linear search by ID. A device that has not been listed yet has its packets
					// dropped, so the device list must be fetched before responses can appear.
					for (int i = 0; i < this.aDeviceProperty.Count; i++)
					{
						SDeviceProperty _SDeviceProperty = (SDeviceProperty)this.aDeviceProperty[i];
						if (_SDeviceProperty.usDeviceID == cCalviTroPacket.usTransmitterID)
						{
							this._CCalviTroSupport.CalviTroPacketReceived(cCalviTroPacket);
							
							break;
						}
					}
					return;
				}
			}
			
			// Any other packet is a control reply chosen by transmitter ID. IDs of 1024 and above
			// with other receivers fall to the default case.
			switch (cCalviTroPacket.usTransmitterID)
			{
				case 1023:
					
					// Client ID.
					
					ushort usClientID = 0;
					
					CDisplayStatusbarMessage _CDisplayStatusbarMessage01 = new CDisplayStatusbarMessage();
					_CDisplayStatusbarMessage01.bShowMessageLink = true;
					
					// The client ID is two little-endian bytes. For example, bytes 0x2A, 0x01 give
					// 1*256+42 = 298, which is shown after the "message_client_id_is" text. Any
					// other data length reports failure.
					if (cCalviTroPacket.byData.Length == 2)
					{
						usClientID = (ushort)(cCalviTroPacket.byData[1] * 256 + cCalviTroPacket.byData[0]);
						
						_CDisplayStatusbarMessage01.sMessageLink = "message_client_id_is";
						_CDisplayStatusbarMessage01.bAddParameters1 = true;
						_CDisplayStatusbarMessage01.oParameters1 = usClientID;
					}
					else
					{
						_CDisplayStatusbarMessage01.sMessageLink = "message_getting_client_id_failed";
					}
					this.qDisplayStatusBarMessage.Data = _CDisplayStatusbarMessage01;
					
					break;
				case 1021:
					
					// Device List: RS-232
					
					ushort usDeviceID = 0;
					// Each record is: 2-byte little-endian ID, 2-byte type, 1-byte protocol,
					// 1-byte name length N, then N UTF-16 little-endian characters, making 6+2N
					// bytes. For example, 05 00 01 00 02 03 41 00 42 00 43 00 gives ID 5, type 1,
					// protocol 2 and name "ABC".
					DeviceType enDeviceType = (DeviceType)0;
					CommunicationProtocol enCommunicationProtocol = (CommunicationProtocol) 0;
					string sDeviceName = "";
					int iCharCount = 0;
					
					int iArrayLength = 0;
					int iCurrIndex = 0;

					bool bBreakLoop = false;

					// This local hides the field of the same name. The new list travels inside the
					// status message, so the field is only replaced on the UI thread in
					// DisplayStatusBarMessage.
					PADeviceClient.CARRAYLIST aDeviceProperty = new CARRAYLIST();
					
					char cTemp = ' ';
					
					if (cCalviTroPacket.byData != null)
					{
						iArrayLength = cCalviTroPacket.byData.Length;

						// Parsing stops when fewer than 2 bytes remain at a record start, or no
						// length byte follows the protocol byte. An exactly consumed buffer ends
						// on the ID check.
						do
						{
							// Device ID.
							if ((iCurrIndex + 2) <= iArrayLength)
							{
								usDeviceID = (ushort)(cCalviTroPacket.byData[iCurrIndex + 1] * 256 + cCalviTroPacket.byData[iCurrIndex]);
								iCurrIndex += 2;
							}
							else
							{
								bBreakLoop = true;
								break;
							}
							
							// Device Type.
							enDeviceType = (DeviceType)(cCalviTroPacket.byData[iCurrIndex + 1] * 256 + cCalviTroPacket.byData[iCurrIndex]);
							iCurrIndex += 2;
							
							// Communication Protocol.
							enCommunicationProtocol = (CommunicationProtocol)cCalviTroPacket.byData[iCurrIndex];
							iCurrIndex += 1;
							
							// Device Name.
							if ((iCurrIndex + 1) <= iArrayLength)
							{
								iCharCount = cCalviTroPacket.byData[iCurrIndex];
								iCurrIndex += 1;

								sDeviceName = "";
								// The loop runs N times in steps of 2, taking two bytes per
								// character, so iCurrIndex moves forward by 2N.
								for (int i = 0; i < (iCharCount * 2); i = i + 2)
								{
									cTemp = (char)(cCalviTroPacket.byData[iCurrIndex + 1] * 256 + cCalviTroPacket.byData[iCurrIndex]);
									sDeviceName += cTemp.ToString();
									iCurrIndex += 2;
								}

								// Records of other types are still read, so the index stays
								// aligned, but they are not kept.
								if (enDeviceType == DeviceType.RS232)
								{
									SDeviceProperty _SDeviceProperty =  new SDeviceProperty();
									_SDeviceProperty.sDeviceName = sDeviceName;
									_SDeviceProperty.usDeviceID = usDeviceID;
									_SDeviceProperty.enDeviceType = enDeviceType;
									_SDeviceProperty.enCommunicationProtocol = enCommunicationProtocol;
									aDeviceProperty.Add(_SDeviceProperty);
								}
							}
							else
							{
								bBreakLoop = true;
								break;
							}
						}
						while (!bBreakLoop);
					}
					
					CDisplayStatusbarMessage _CDisplayStatusbarMessage04 = new CDisplayStatusbarMessage();
					_CDisplayStatusbarMessage04.bShowMessageLink = true;

					// An empty result covers null data, no records and no RS-232 records. It
					// reports failure and leaves bDeviceListReceived false, so the shown list
					// stays as it was.
					if (aDeviceProperty.Count <= 0)
					{
						_CDisplayStatusbarMessage04.sMessageLink = "message_getting_device_list_failed";
					}
					else
					{
						_CDisplayStatusbarMessage04.sMessageLink = "message_getting_device_list_succeed";
						_CDisplayStatusbarMessage04.bDeviceListReceived = true;
						_CDisplayStatusbarMessage04.aDeviceProperty = aDeviceProperty;
					}
					this.qDisplayStatusBarMessage.Data = _CDisplayStatusbarMessage04;
					
					break;
				case 508:
					
					// Device List RS-232/TCP/UDP.
					
					ushort usDeviceID2 = 0;
					// Same record layout and parsing as case 1021, with separate locals because
					// all cases share one scope.
					DeviceType enDeviceType2 = (DeviceType) 0;
					CommunicationProtocol enCommunicationProtocol2 = (CommunicationProtocol) 0;
					string sDeviceName2 = "";
					int iCharCount2 = 0;
					
					int iArrayLength2 = 0;
					int iCurrIndex2 = 0;
					
					bool bBreakLoop2 = false;
					
					PADeviceClient.CARRAYLIST aDeviceProperty2 = new CARRAYLIST();
					
					char cTemp2 = ' ';
					
					if (cCalviTroPacket.byData != null)
					{
						iArrayLength2 = cCalviTroPacket.byData.Length;
						
						do
						{
							// Device ID.
							if ((iCurrIndex2 + 2) <= iArrayLength2)
							{
								usDeviceID2 = (ushort)(cCalviTroPacket.byData[iCurrIndex2 + 1] * 256 + cCalviTroPacket.byData[iCurrIndex2]);
								iCurrIndex2 += 2;
							}
							else
							{
								bBreakLoop2 = true;
								break;
							}
							
							// Device Type.
							enDeviceType2 = (DeviceType)(cCalviTroPacket.byData[iCurrIndex2 + 1] * 256 + cCalviTroPacket.byData[iCurrIndex2]);
							iCurrIndex2 += 2;
							
							// Communication Protocol.
							enCommunicationProtocol2 = (CommunicationProtocol)cCalviTroPacket.byData[iCurrIndex2];
							iCurrIndex2 += 1;
							
							// Device Name.
							if ((iCurrIndex2 + 1) <= iArrayLength2)
							{
								iCharCount2 = cCalviTroPacket.byData[iCurrIndex2];
								iCurrIndex2 += 1;
								
								sDeviceName2 = "";
								for (int i = 0; i < (iCharCount2 * 2); i = i + 2)
								{
									cTemp2 = (char)(cCalviTroPacket.byData[iCurrIndex2 + 1] * 256 + cCalviTroPacket.byData[iCurrIndex2]);
									sDeviceName2 += cTemp2.ToString();
									iCurrIndex2 += 2;
								}
								
								// Every device type of this list is kept: RS-232, TCP and UDP.
								SDeviceProperty _SDeviceProperty2 =  new SDeviceProperty();
								_SDeviceProperty2.sDeviceName = sDeviceName2;
								_SDeviceProperty2.usDeviceID = usDeviceID2;
								_SDeviceProperty2.enDeviceType = enDeviceType2;
								_SDeviceProperty2.enCommunicationProtocol = enCommunicationProtocol2;
								aDeviceProperty2.Add(_SDeviceProperty2);
							}
							else
							{
								bBreakLoop2 = true;
								break;
							}
						}
						while (!bBreakLoop2);
					}
					
					CDisplayStatusbarMessage _CDisplayStatusbarMessage05 = new CDisplayStatusbarMessage();
					_CDisplayStatusbarMessage05.bShowMessageLink = true;
					
					if (aDeviceProperty2.Count <= 0)
					{
						_CDisplayStatusbarMessage05.sMessageLink = "message_getting_device_list_failed";
					}
					else
					{
						_CDisplayStatusbarMessage05.sMessageLink = "message_getting_device_list_succeed";
						_CDisplayStatusbarMessage05.bDeviceListReceived = true;
						_CDisplayStatusbarMessage05.aDeviceProperty = aDeviceProperty2;
					}
					this.qDisplayStatusBarMessage.Data = _CDisplayStatusbarMessage05;
					
					break;
				case 1:
					
					// The only reply that reports a missing connection. Nothing else changes.
					CDisplayStatusbarMessage _CDisplayStatusbarMessage03 = new CDisplayStatusbarMessage();
					_CDisplayStatusbarMessage03.bShowMessageLink = true;
					
					_CDisplayStatusbarMessage03.sMessageLink = "message_no_connection_exist";
					this.qDisplayStatusBarMessage.Data = _CDisplayStatusbarMessage03;
					
					break;
				case 509:
				case 510:
				case 511:
				case 1022:
					// These replies are received but not shown.
					break;
				default:
					
					// Every unmatched transmitter ID is reported as a successful loop test.
					CDisplayStatusbarMessage _CDisplayStatusbarMessage02 = new CDisplayStatusbarMessage();
					_CDisplayStatusbarMessage02.bShowMessageLink = true;
					
					_CDisplayStatusbarMessage02.sMessageLink = "message_loop_test_ok";
					this.qDisplayStatusBarMessage.Data = _CDisplayStatusbarMessage02;
					
					break;
			}
			
		}
		
		private void paDeviceClient_ClientStateChangedEvent(CommunicationCurrentState enNewState)
		{
			this.DisplayConnectionStatus(enNewState);

		}

		private delegate void DisplayConnectionStatusCallback(CommunicationCurrentState enNewState);

		/// <summary>
		/// Enables controls to fit the state. Connected enables the device list and command area.
		/// Disconnected enables Connect and Connection Property. Failed, timeout and unknown states
		/// leave only Disconnect enabled. The transitional states disable all three menu items. The
		/// list and aDeviceProperty are cleared together so stale IDs from another session are
		/// never used.
		/// </summary>
		private void DisplayConnectionStatus(CommunicationCurrentState enNewState)
		{
			try
			{
				// The DisplayConnectionStatus method may be called by a different thread than
				// the one used to create the controls, so use Invoke if necessary.

				if (this.InvokeRequired)
				{
					DisplayConnectionStatusCallback d = new DisplayConnectionStatusCallback(DisplayConnectionStatus);
					// BeginInvoke returns at once, so the event thread is not blocked. The state
					// is applied later on the UI thread, in the order posted.
					this.BeginInvoke(d, new object[] { enNewState });
				}
				else
				{
					System.Resources.ResourceManager resources = new System.Resources.ResourceManager("BradaLin.Properties.BradaLin", System.Reflection.Assembly.GetExecutingAssembly());

					resources.IgnoreCase = false;

					string sText = "";
				
					try
					{
						// If a resource key is missing, the inner catch skips the rest of that
						// case's enable changes, but the text built so far is still shown below.
						sText = resources.GetObject("message_connection_status").ToString();
						switch (enNewState)
						{
							case CommunicationCurrentState.eConnecting :
								sText += resources.GetObject("message_connecting").ToString();
						
								this.mnuMainClientConnect.Enabled = false;
								this.mnuMainClientDisconnect.Enabled = false;
								this.mnuMainClientConnectionProperty.Enabled = false;
								
								this.tlbDeviceList.Enabled = false;
								this.lstDeviceList.Enabled = false;
								
								this.tlbCommands.Enabled = false;
								this.splitContainer2.Panel1.Enabled = false;
								this.splitContainer2.Panel2.Enabled = false;
								break;
							case CommunicationCurrentState.eDialing :
								sText += resources.GetObject("message_dialing").ToString();
							
								this.mnuMainClientConnect.Enabled = false;
								this.mnuMainClientDisconnect.Enabled = false;
								this.mnuMainClientConnectionProperty.Enabled = false;
								
								this.tlbDeviceList.Enabled = false;
								this.lstDeviceList.Enabled = false;
								
								this.tlbCommands.Enabled = false;
								this.splitContainer2.Panel1.Enabled = false;
								this.splitContainer2.Panel2.Enabled = false;
								break;
							case CommunicationCurrentState.eConnected :
								sText += resources.GetObject("message_connected").ToString();

								this.mnuMainClientConnect.Enabled = false;
								this.mnuMainClientDisconnect.Enabled = true;
								this.mnuMainClientConnectionProperty.Enabled = false;

								this.tlbDeviceList.Enabled = true;
								this.lstDeviceList.Enabled = true;
								// Clearing both keeps list-box positions and aDeviceProperty
								// entries in step until a new device list arrives.
								this.lstDeviceList.Items.Clear();
								this.aDeviceProperty.Clear();
                                Application.DoEvents();

                                this.tlbCommands.Enabled = true;
								this.splitContainer2.Panel1.Enabled = true;
								this.splitContainer2.Panel2.Enabled = true;
								break;
							case CommunicationCurrentState.eDisconnecting :
								sText += resources.GetObject("message_disconnecting").ToString();
						
								this.mnuMainClientConnect.Enabled = false;
								this.mnuMainClientDisconnect.Enabled = false;
								this.mnuMainClientConnectionProperty.Enabled = false;
								
								this.tlbDeviceList.Enabled = false;
								this.lstDeviceList.Enabled = false;
								
								this.tlbCommands.Enabled = false;
								this.splitContainer2.Panel1.Enabled = false;
								this.splitContainer2.Panel2.Enabled = false;
								break;
							case CommunicationCurrentState.eDisconnected :
								sText += resources.GetObject("message_disconnected").ToString();

								this.mnuMainClientConnect.Enabled = true;
								this.mnuMainClientDisconnect.Enabled = false;
								this.mnuMainClientConnectionProperty.Enabled = true;
								
								this.tlbDeviceList.Enabled = false;
								this.lstDeviceList.Enabled = false;
								this.lstDeviceList.Items.Clear();
								this.aDeviceProperty.Clear();
                                Application.DoEvents();

                                this.tlbCommands.Enabled = false;
								this.splitContainer2.Panel1.Enabled = false;
								this.splitContainer2.Panel2.Enabled = false;
								break;
							case CommunicationCurrentState.eFailed :
								sText += resources.GetObject("message_failed").ToString();

								this.mnuMainClientConnect.Enabled = false;
								this.mnuMainClientDisconnect.Enabled = true;
								this.mnuMainClientConnectionProperty.Enabled = false;

								this.tlbDeviceList.Enabled = false;
								this.lstDeviceList.Enabled = false;
								this.lstDeviceList.Items.Clear();
								this.aDeviceProperty.Clear();
                                Application.DoEvents();

                                this.tlbCommands.Enabled = false;
								this.splitContainer2.Panel1.Enabled = false;
								this.splitContainer2.Panel2.Enabled = false;
                            
								break;
							case CommunicationCurrentState.eTimeout :
								sText += resources.GetObject("message_timeout").ToString();

								this.mnuMainClientConnect.Enabled = false;
								this.mnuMainClientDisconnect.Enabled = true;
								this.mnuMainClientConnectionProperty.Enabled = false;

								this.tlbDeviceList.Enabled = false;
								this.lstDeviceList.Enabled = false;
								this.lstDeviceList.Items.Clear();
								this.aDeviceProperty.Clear();
                                Application.DoEvents();

                                this.tlbCommands.Enabled = false;
								this.splitContainer2.Panel1.Enabled = false;
								this.splitContainer2.Panel2.Enabled = false;
                            
								break;
							default :
                            
								sText += resources.GetObject("message_unspecified").ToString();

								this.mnuMainClientConnect.Enabled = false;
								this.mnuMainClientDisconnect.Enabled = true;
								this.mnuMainClientConnectionProperty.Enabled = false;

								this.tlbDeviceList.Enabled = false;
								this.lstDeviceList.Enabled = false;
								this.lstDeviceList.Items.Clear();
								this.aDeviceProperty.Clear();
                                Application.DoEvents();

                                this.tlbCommands.Enabled = false;
								this.splitContainer2.Panel1.Enabled = false;
								this.splitContainer2.Panel2.Enabled = false;
							
								break;
						}
					}
					catch { }

					this.stsMainConnectionStatusMessage.Text = sText;
                    Application.DoEvents();
                
					Console.WriteLine(sText);
                }
			}
			catch { }
		}

		#endregion

	    #region Main Menu Event Handling

		private void mnuMainClientConnect_Click(object sender, EventArgs e)
		{
			// Same toggle as frmMain_Load. Re-reading the file picks up changes saved through
			// Connection Property since the last connect.
			RefreshClientConnectionProperties();
			paDeviceClient.ServerIP = _CClientConnectionProperties.sServerIP;
			paDeviceClient.ServerPort = _CClientConnectionProperties.usServerPort;
			if (paDeviceClient.Running)
			{
				paDeviceClient.Running = false;
			}
			else
			{
				paDeviceClient.Running = true;
			}
		}
		
		private void mnuMainClientDisconnect_Click(object sender, EventArgs e)
		{
			this.paDeviceClient.Running = false;
		}

		private void mnuMainClientConnectionProperty_Click(object sender, EventArgs e)
		{
			// On OK the trimmed address and port are saved to the file only. The running client
			// keeps its old settings until the next connect reads the file.
			frmConnectionProperty _frmNetworkClientProperty = new frmConnectionProperty();
			_frmNetworkClientProperty.ServerIP = _CClientConnectionProperties.sServerIP;
			_frmNetworkClientProperty.ServerPort = _CClientConnectionProperties.usServerPort;

			DialogResult _DialogResult = _frmNetworkClientProperty.ShowDialog();
			if (_DialogResult == DialogResult.OK)
			{
				_CClientConnectionProperties.sServerIP = _frmNetworkClientProperty.ServerIP.Trim();
				_CClientConnectionProperties.usServerPort = _frmNetworkClientProperty.ServerPort;
				SaveClientConnectionProperties();
			}
		}

		private void mnuMainClientMonitoringServiceManager_Click(object sender, EventArgs e)
		{
			try
			{
				// Reading Status throws when the service is not installed. The catch then shows
				// the not-installed warning, and it shows it for any other failure too.
				ServiceController sc = new ServiceController("CalviTro Devices Commander Service");
				ServiceControllerStatus sccStatus = sc.Status;

                // Disposed when it closes, which ends its status poll.
                using (frmMonitoringServiceManager _frmMonitoringServiceManager = new frmMonitoringServiceManager())
				{
					_frmMonitoringServiceManager.ShowDialog();
				}
			}
			catch
			{
				System.Resources.ResourceManager resources = new System.Resources.ResourceManager("BradaLin.Properties.BradaLin", System.Reflection.Assembly.GetExecutingAssembly());
				
				resources.IgnoreCase = false;
				
				MessageBox.Show(resources.GetObject("message_service_not_installed").ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void mnuMainClientAgentService_Click(object sender, EventArgs e)
		{
			try
			{
				// The same existence check as the service manager, applied to the agent service
				// before its properties dialog opens with this form as owner.
				ServiceController sc = new ServiceController("CalviTro Devices Commander Service Agent");
				ServiceControllerStatus sccStatus = sc.Status;
				
				AgentService.frmAgentServiceProperties _frmAgentServiceProperties = new AgentService.frmAgentServiceProperties("CalviTro Devices Commander Service Agent");
				_frmAgentServiceProperties.ShowDialog(this);
			}
			catch
			{
				System.Resources.ResourceManager resources = new System.Resources.ResourceManager("BradaLin.Properties.BradaLin", System.Reflection.Assembly.GetExecutingAssembly());
				
				resources.IgnoreCase = false;
				
				MessageBox.Show(resources.GetObject("message_agent_service_not_installed").ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}


		private void mnuMainClientExit_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}
		
		private void mnuMainHelpAbout_Click(object sender, EventArgs e)
		{
			frmAbout _frmAbout = new frmAbout();
			_frmAbout.ShowDialog();
		}

		#endregion

	    #region Device List Event Handling

		private void tlbDeviceListGet_Click(object sender, EventArgs e)
		{
			// The "getting" text is queued before the request, so the success or failure text
			// queued by case 1021 or 508 replaces it later.
			CDisplayStatusbarMessage _CDisplayStatusbarMessage = new CDisplayStatusbarMessage();
			_CDisplayStatusbarMessage.bShowMessageLink = true;
			
			_CDisplayStatusbarMessage.sMessageLink = "message_getting_device_list";
			this.qDisplayStatusBarMessage.Data = _CDisplayStatusbarMessage;

			paDeviceClient.GetDeviceIDList();
			
            Application.DoEvents();
        }
		
		private void tlbDeviceListPingThisClient_Click(object sender, EventArgs e)
		{
			// The answer comes back as a packet from transmitter 1023 and is shown by that case.
			CDisplayStatusbarMessage _CDisplayStatusbarMessage = new CDisplayStatusbarMessage();
			_CDisplayStatusbarMessage.bShowMessageLink = true;
			
			_CDisplayStatusbarMessage.sMessageLink = "message_getting_client_id";
			this.qDisplayStatusBarMessage.Data = _CDisplayStatusbarMessage;
			
			paDeviceClient.GetClientID();
			
            Application.DoEvents();
        }

		private void tlbDeviceListSelectAll_Click(object sender, EventArgs e)
		{
			// DoEvents after each item lets queued UI messages, including posted status and
			// response updates, run in the middle of the loop.
			for (int i = 0; i < this.lstDeviceList.Items.Count; i++)
			{
				this.lstDeviceList.SetItemChecked(i, true);
                Application.DoEvents();
            }
		}

		private void tlbDeviceListDeselectAll_Click(object sender, EventArgs e)
		{
			for (int i = 0; i < this.lstDeviceList.Items.Count; i++)
			{
				this.lstDeviceList.SetItemChecked(i, false);
                Application.DoEvents();
            }
		}
		
		private void tlbDeviceListClear_Click(object sender, EventArgs e)
		{
			// Both are cleared together to keep positions and IDs in step.
			this.lstDeviceList.Items.Clear();
			this.aDeviceProperty.Clear();
            Application.DoEvents();
        }

		private void cmnDeviceListRefresh_Click(object sender, System.EventArgs e)
		{
			// The context menu items reuse the toolbar handlers, so both paths behave the same.
			tlbDeviceListGet_Click(sender, e);
		}

		private void cmnDeviceListClear_Click(object sender, System.EventArgs e)
		{
			tlbDeviceListClear_Click(sender, e);
		}

		private void cmnDeviceListSelectAll_Click(object sender, System.EventArgs e)
		{
			tlbDeviceListSelectAll_Click(sender, e);
		}

		private void cmnDeviceListDeselectAll_Click(object sender, System.EventArgs e)
		{
			tlbDeviceListDeselectAll_Click(sender, e);
		}
		
		#endregion

	    #region Queue Handling

		private void DumpDisplayStatusBarMessage(Object state, bool timedOut)
		{
			// Runs on a pool thread about every millisecond. A message is read only when the
			// worker is idle, so at most one is in flight, and the rest wait in the queue for
			// later ticks.
			if (this.qDisplayStatusBarMessage.Count > 0)
			{

				if (!this.bgwUpdateStatusBar.IsBusy)
				{
					CDisplayStatusbarMessage _CDisplayStatusbarMessage = (CDisplayStatusbarMessage)this.qDisplayStatusBarMessage.Data;

					try
					{
						// RunWorkerAsync throws if the worker became busy after the IsBusy check.
						// The message has already been read from the queue, so the catch
						// busy-waits until the worker is idle and retries rather than drop it.
						this.bgwUpdateStatusBar.RunWorkerAsync(_CDisplayStatusbarMessage);
					}
					catch
					{
                        while (this.bgwUpdateStatusBar.IsBusy)
						{
                        }

                        this.bgwUpdateStatusBar.RunWorkerAsync(_CDisplayStatusbarMessage);
					}
                }
			}
		}

		#endregion

	    #region Background Update Status Bar Event Handling

		private void bgwUpdateStatusBar_DoWork(object sender, DoWorkEventArgs e)
		{
			// Pass-through only. All display work happens in the completion handler through
			// DisplayStatusBarMessage.
			e.Result = (CDisplayStatusbarMessage)e.Argument;
		}

		private void bgwUpdateStatusBar_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// no need
		}
		
		private void bgwUpdateStatusBar_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// A worker error or cancellation is shown as its own status text instead of the
			// original message.
			if (e.Error != null)
			{
				CDisplayStatusbarMessage _CDisplayStatusbarMessage = new CDisplayStatusbarMessage();
				_CDisplayStatusbarMessage.bShowMessage = true;
				_CDisplayStatusbarMessage.sMessage = e.Error.Message;

				this.DisplayStatusBarMessage(_CDisplayStatusbarMessage);
			}
			else if (e.Cancelled)
			{
				CDisplayStatusbarMessage _CDisplayStatusbarMessage = new CDisplayStatusbarMessage();
				_CDisplayStatusbarMessage.bShowMessageLink = true;
				_CDisplayStatusbarMessage.sMessageLink = "message_task_canceled";

				this.DisplayStatusBarMessage(_CDisplayStatusbarMessage);
			}
			else
			{
				lock (this)
				{
					this.DisplayStatusBarMessage((CDisplayStatusbarMessage)e.Result);
				}
				
			}
		}
		
		private delegate void DisplayStatusBarMessageCallback(CDisplayStatusbarMessage _CDisplayStatusbarMessage);
		
		private void DisplayStatusBarMessage(CDisplayStatusbarMessage _CDisplayStatusbarMessage)
		{
			try
			{
				// Marshals onto the UI thread with BeginInvoke, so this can be called from
				// completion handlers on pool threads.
				if (this.InvokeRequired)
				{
					DisplayStatusBarMessageCallback d = new DisplayStatusBarMessageCallback(DisplayStatusBarMessage);
					this.BeginInvoke(d, new object[] { _CDisplayStatusbarMessage });
				}
				else
				{
					System.Resources.ResourceManager resources = new System.Resources.ResourceManager("BradaLin.Properties.BradaLin", System.Reflection.Assembly.GetExecutingAssembly());

					resources.IgnoreCase = false;

                    string sText = "";
					
					if (_CDisplayStatusbarMessage.bShowMessage)
					{
						try
						{
							sText = _CDisplayStatusbarMessage.sMessage;
						}
						catch { }

						if (_CDisplayStatusbarMessage.bAddParameters1)
						{
							sText += _CDisplayStatusbarMessage.oParameters1.ToString().Trim();
						}

						this.stsMainMessage.Text = sText;
					}
					else if (_CDisplayStatusbarMessage.bShowMessageLink)
					{
						try
						{
							// A missing key leaves sText empty, so with bAddParameters1 only the
							// parameter is shown, for example "298".
							sText = resources.GetObject(_CDisplayStatusbarMessage.sMessageLink).ToString();
						}
						catch { }

						if (_CDisplayStatusbarMessage.bAddParameters1)
						{
							sText += _CDisplayStatusbarMessage.oParameters1.ToString().Trim();
						}

						this.stsMainMessage.Text = sText;
					}

					if (_CDisplayStatusbarMessage.bDeviceListReceived)
					{
						// The old list object is emptied, then the field takes the message's list
						// by reference. Names are added in list order, so list-box index i names
						// aDeviceProperty[i].
						this.lstDeviceList.Items.Clear();
                        Application.DoEvents();
                        this.aDeviceProperty.Clear();
                        Application.DoEvents();

                        this.aDeviceProperty = _CDisplayStatusbarMessage.aDeviceProperty;
                        Application.DoEvents();

                        

						string sDeviceName = "";
						for (int i = 0; i < this.aDeviceProperty.Count; i++)
						{
							SDeviceProperty _SDeviceProperty = (SDeviceProperty)this.aDeviceProperty[i];
							sDeviceName = _SDeviceProperty.sDeviceName;
							this.lstDeviceList.Items.Add(sDeviceName);
                            Application.DoEvents();
                        }
					}
                }
			}
			catch { }
		}
		
		#endregion

	    #region Send Command Event Handling

		private void tlbCommandsClearCommand_Click(object sender, EventArgs e)
		{
			cmnCommandClear_Click(sender, e);
		}

		private void tlbCommandsClearResponse_Click(object sender, EventArgs e)
		{
			cmnResponseClear_Click(sender, e);
		}

		private void tlbCommandsSaveAsResponseArea_Click(object sender, EventArgs e)
		{
			cmnResponseSaveAs_Click(sender, e);
		}
		
		private void tlbCommandsRightToLeftMark_Click(object sender, System.EventArgs e)
		{
			// Paste inserts at the caret, replacing any selection, so the mark lands where the
			// user is typing.
			txtCommand.Paste("\u200F");
		}
		
		private void tlbCommandsLeftToRightMark_Click(object sender, System.EventArgs e)
		{
			txtCommand.Paste("\u200E");
		}

		private void txtCommand_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Only Enter runs the command text. Other keys are left to the text box.
			if (e.KeyChar != '\r')
			{
				return;
			}

			// Cleared before every run, so the "/fromtodate" switch applies only to the "/dump" it
			// appears in, which sets the flag again.
			this._CCalviTroSupport.ShowExistDateOnDevice = false;
			this._CCommandManager.Run(sender, e);
		}
		
		private void btnRun_Click(object sender, System.EventArgs e)
		{
			this._CCalviTroSupport.ShowExistDateOnDevice = false;
			// Fakes an Enter key press so CCommandManager runs the same path as typing Enter.
			this._CCommandManager.Run(sender, new KeyPressEventArgs((char)13));
		}

		private void btnCommands_Click(object sender, System.EventArgs e)
		{
			DialogResult _DialogResult = this._frmCommands.ShowDialog();
			if (_DialogResult == DialogResult.OK)
			{
				// Adds the chosen command on a new line after the existing text, leaving earlier
				// commands in place.
				this.txtCommand.Text += "\r\n";
				this.txtCommand.SelectionStart = this.txtCommand.TextLength;
				this.txtCommand.Text += this._frmCommands.Command;
                Application.DoEvents();
            }
		}

		private void cmnCommandClear_Click(object sender, System.EventArgs e)
		{
			this.txtCommand.Clear();
		}

		private void cmnResponseClear_Click(object sender, System.EventArgs e)
		{
			this.rtxResponse.Clear();
		}

		private void cmnResponseSaveAs_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog _SaveFileDialog = new SaveFileDialog();

			_SaveFileDialog.AddExtension = true;
			_SaveFileDialog.CheckFileExists = false;
			_SaveFileDialog.CheckPathExists = true;
			_SaveFileDialog.DefaultExt = "rtf";
			_SaveFileDialog.CreatePrompt = false;
			_SaveFileDialog.ShowHelp = false;
			_SaveFileDialog.OverwritePrompt = true;
			_SaveFileDialog.ValidateNames = true;
			_SaveFileDialog.Filter = "Rich Text Files *.rtf|*.rtf";

			DialogResult _DialogResult = _SaveFileDialog.ShowDialog();
			if (_DialogResult == DialogResult.OK)
			{
				// Saves the response area as rich text. The dialog adds ".rtf" when the name has
				// no extension.
				this.rtxResponse.SaveFile(_SaveFileDialog.FileName);
                Application.DoEvents();
            }
		}

		#endregion

	    #region Command Manager Event Handling

		private void _CCommandManager_RunCommandEvent(byte[] byCommand, bool bSendToAllDevice)
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager("BradaLin.Properties.BradaLin", System.Reflection.Assembly.GetExecutingAssembly());

			resources.IgnoreCase = false;

			// A single packet object is reused for every send, and only usReceiverID changes
			// between sends. The transmitter is set to 65535.
			CCalviTroPacket cCalviTroPacketTx = new CCalviTroPacket();
			cCalviTroPacketTx.usTransmitterID = 65535;
			cCalviTroPacketTx.byData = byCommand;

			if (bSendToAllDevice)
			{
				// Receiver 65534 sends the frame once for all devices, without looking at checked
				// items.
				cCalviTroPacketTx.usReceiverID = 65534;
				this.paDeviceClient.SendCommand(cCalviTroPacketTx);
                Application.DoEvents();

            }
			else
			{
				CheckedListBox.CheckedItemCollection _CheckedItemCollection = this.lstDeviceList.CheckedItems;
				if (_CheckedItemCollection.Count <= 0)
				{
					try
					{
						MessageBox.Show(resources.GetObject("message_no_device_is_selected").ToString(), resources.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					catch { }
				}
				else
				{
					// Each checked name is matched to the first device with that name. Names with
					// no match are skipped silently, and duplicate names always reach the first
					// such device.
					foreach (string sDeviceName in _CheckedItemCollection)
					{
						for (int i = 0; i < this.aDeviceProperty.Count; i++)
						{
							SDeviceProperty _SDeviceProperty = (SDeviceProperty)this.aDeviceProperty[i];
							if (_SDeviceProperty.sDeviceName.Equals(sDeviceName))
							{
								cCalviTroPacketTx.usReceiverID = _SDeviceProperty.usDeviceID;
								this.paDeviceClient.SendCommand(cCalviTroPacketTx);
                                Application.DoEvents();
                                break;
							}
						}
                        Application.DoEvents();
                    }
				}
			}
		}

		private bool _CCommandManager_InternalCommandEvent(string sInternalCommand, string sText)
		{
			// Returns true unless a "/dump /tofile" file dialog is cancelled, which tells
			// CCommandManager not to ask the device for its records.
			bool bDispatchData = true;

			switch (sInternalCommand)
			{
				case "/?" :

					this.txtCommand.Text += "\r\n";
					this.txtCommand.SelectionStart = this.txtCommand.TextLength;
					this.txtCommand.Text += sText;
					this.txtCommand.SelectionStart = this.txtCommand.TextLength;
					this.txtCommand.Text += "\r\n";
					this.txtCommand.SelectionStart = this.txtCommand.TextLength;

					break;
				case "/cc" :

					this.txtCommand.Clear();

					break;
				case "/cr" :

					this.rtxResponse.Clear();

					break;
				case "/ca" :

					this.txtCommand.Clear();
					this.rtxResponse.Clear();

					break;
				case "/commands" :
					this.btnCommands_Click(null, null);
					break;
				case "/dump":

					// Switches are split on single spaces and may come in any order. Empty tokens
					// from double spaces and unknown switches fall to default and are ignored.
					string[] tArgument = sText.Trim().Split(' ');

					bAppendMode = false;

					// Dumping mode starts before the switches are read, so it is entered even when
					// the file dialog is later cancelled.
					this._CCalviTroSupport.EnterDumpingMode();
					
					foreach (string sStr in tArgument)
					{
						switch (sStr.Trim())
						{
							case "/tofile":
								
								SaveFileDialog _SaveFileDialog = new SaveFileDialog();

								_SaveFileDialog.AddExtension = false;
								_SaveFileDialog.CheckFileExists = false;
								_SaveFileDialog.CheckPathExists = true;
								_SaveFileDialog.DefaultExt = "txt";
								_SaveFileDialog.CreatePrompt = false;
								_SaveFileDialog.ShowHelp = false;
								_SaveFileDialog.OverwritePrompt = true;
								_SaveFileDialog.ValidateNames = true;
								_SaveFileDialog.Filter = "Data Files *.txt|*.txt";

								DialogResult _DialogResult = _SaveFileDialog.ShowDialog();
								if (_DialogResult == DialogResult.OK)
								{
									// With AddExtension false the chosen name is used as the base
									// as typed. For example "log.txt" for device "A" becomes
									// "log.txt_A.txt".
									sRestoreToFilePath = _SaveFileDialog.FileName;
								}
								else
								{
									// Returning false stops the dump request. A later
									// "/fromtodate" in the same arguments can still set the flag
									// back to true.
									this._CCalviTroSupport.ShowExistDateOnDevice = false;
									bDispatchData = false;
								}

								break;
							case "/append":
								
								// For example, "/dump /tofile /append" asks for a file, then
								// writes all devices' data into that base + ".txt".
								bAppendMode = true;

								break;
							case "/fromtodate" :

								this._CCalviTroSupport.ShowExistDateOnDevice = true;

								break;
							default :
								break;
						}
					}

					break;
				case "/exitdumping" :

					this._CCalviTroSupport.ShowExistDateOnDevice = false;
					this._CCalviTroSupport.ExitDumpingMode();

					break;
				default:
					break;
			}

			return bDispatchData;
		}
		#endregion

	    #region Queue Handling

		private void DumpDisplayResponse(Object state, bool timedOut)
		{
			// The same drain scheme as DumpDisplayStatusBarMessage: one response in flight, with a
			// busy-wait and retry if the worker was taken after the check.
			if (this.qDisplayResponse.Count > 0)
			{

				if (!this.bgwDisplayResponse.IsBusy)
				{
					PADeviceClient.CDisplayResponseMessage _CDisplayResponseMessage = (CDisplayResponseMessage)this.qDisplayResponse.Data;
                    
					try
					{
						this.bgwDisplayResponse.RunWorkerAsync(_CDisplayResponseMessage);
					}
					catch
					{
                        while (this.bgwDisplayResponse.IsBusy)
						{
                        }

                        this.bgwDisplayResponse.RunWorkerAsync(_CDisplayResponseMessage);
					}
					
                }
			}
		}

		#endregion

	    #region Background Display Response Event Handling

		private void bgwDisplayResponse_DoWork(object sender, DoWorkEventArgs e)
		{
			// Pass-through only. The completion handler does the display and file writes.
			e.Result = (CDisplayResponseMessage)e.Argument;
		}

		private void bgwDisplayResponse_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// no need
		}
		
		private void bgwDisplayResponse_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				CDisplayResponseMessage _CDisplayResponseMessage = new CDisplayResponseMessage();
				_CDisplayResponseMessage.bShowMessage = true;
				_CDisplayResponseMessage.sMessage = e.Error.Message;
				this.DisplayResponseMessage(_CDisplayResponseMessage);
			}
			else if (e.Cancelled)
			{
				CDisplayResponseMessage _CDisplayResponseMessage = new CDisplayResponseMessage();
				_CDisplayResponseMessage.bShowMessageLink = true;
				_CDisplayResponseMessage.sMessageLink = "message_task_canceled";
				this.DisplayResponseMessage(_CDisplayResponseMessage);
			}
			else
			{
				lock (this)
				{
					this.DisplayResponseMessage((CDisplayResponseMessage)e.Result);
				}
				
			}
		}
		
		private delegate void DisplayResponseMessageCallback(PADeviceClient.CDisplayResponseMessage _CDisplayResponseMessage);
		
		private void DisplayResponseMessage(PADeviceClient.CDisplayResponseMessage _CDisplayResponseMessage)
		{
			try
			{
				// Marshals onto the UI thread, because completion handlers started from pool
				// threads may run off it.
				if (this.InvokeRequired)
				{
					DisplayResponseMessageCallback d = new DisplayResponseMessageCallback(DisplayResponseMessage);
					this.BeginInvoke(d, new object[] { _CDisplayResponseMessage });
				}
				else
				{
					System.Resources.ResourceManager resources = new System.Resources.ResourceManager("BradaLin.Properties.BradaLin", System.Reflection.Assembly.GetExecutingAssembly());

					resources.IgnoreCase = false;
					
					string sText = "";
					
					bool bCancel = true;
					
					string sDeviceName = "";
					// When a device name is wanted, the transmitter must be in the current list.
					// Otherwise only the "device list is not update" text is shown, and nothing is
					// displayed or saved for that response.
					if (_CDisplayResponseMessage.bShowDeviceID)
					{
						for (int i = 0; i < this.aDeviceProperty.Count; i++)
						{
							SDeviceProperty _SDeviceProperty = (SDeviceProperty)this.aDeviceProperty[i];
							if (_SDeviceProperty.usDeviceID == _CDisplayResponseMessage.usTransmitterID)
							{
								sDeviceName = _SDeviceProperty.sDeviceName;
								// The device name prefix is written as "[[[ Pump 1 ]]] " before
								// the message.
								sText = "[[[ " + sDeviceName + " ]]] ";
                                bCancel = false;
                                break;
							}
						}
					}
					else
					{
						// Without a device name, sDeviceName stays empty. A file save then uses
						// base + "_" + ".txt".
						bCancel = false;
					}
                
					if (bCancel)
					{
                    
						try
						{
							sText += resources.GetObject("message_device_list_is_not_update").ToString();
							sText += "\n";
						}
						catch { }
                    
						this.rtxResponse.AppendText(sText);
						return;
					}
                
					if (_CDisplayResponseMessage.bShowMessage)
					{
						try
						{
							sText += _CDisplayResponseMessage.sMessage;
						}
						catch { }

						if (_CDisplayResponseMessage.bAddParameters1)
						{
							sText += _CDisplayResponseMessage.oParameters1.ToString().Trim();
						}

						sText += "\n";
                    
						this.rtxResponse.AppendText(sText);
					}
					else if (_CDisplayResponseMessage.bShowMessageLink)
					{
						try
						{
							sText += resources.GetObject(_CDisplayResponseMessage.sMessageLink).ToString();
						}
						catch { }

						if (_CDisplayResponseMessage.bAddParameters1)
						{
							sText += _CDisplayResponseMessage.oParameters1.ToString().Trim();
						}

						sText += "\n";

						this.rtxResponse.AppendText(sText);
					}

					if (_CDisplayResponseMessage.bSaveDataToFile)
					{
						StreamWriter _StreamWriter = null;
						
						// A file that can not be written is told under the device's name, so
						// that the dumped records are not taken as saved.
						try
						{
							// Append mode adds to base + ".txt". Otherwise CreateText replaces any
							// existing file, so each save for one device starts that device's file
							// over.
							if (bAppendMode)
							{
								_StreamWriter = File.AppendText(sRestoreToFilePath + ".txt");
							}
							else
							{
								_StreamWriter = File.CreateText(sRestoreToFilePath + "_" + ToFileNamePart(sDeviceName) + ".txt");
							}
							
							lock (this)
							{
								// Each double backslash in the data becomes a comma and the quoted
								// device name. For example `12,34\\` with device "Pump 1" becomes
								// `12,34,"Pump 1"`.
								_CDisplayResponseMessage.sbData.Replace("\\\\", ",\"" + sDeviceName + "\"");
								_StreamWriter.Write(_CDisplayResponseMessage.sbData);
								_StreamWriter.Flush();
								_StreamWriter.Close();
							}
						}
						catch (Exception ex)
						{
							// Write failures are shown under the device's name in the response
							// area instead of being swallowed.
							this.rtxResponse.AppendText("[[[ " + sDeviceName + " ]]] " + ex.Message + "\n");
						}
					}
				}
			}
			catch { }
		}

		private static string ToFileNamePart(string sName)
		{
			// Replaces each character that is not allowed in a file name with '_'. For example
			// "A/B:1" becomes "A_B_1" on Windows, and an empty name stays empty.
			char[] tInvalid = Path.GetInvalidFileNameChars();
			char[] tChars = sName.ToCharArray();
			for (int i = 0; i < tChars.Length; i++)
			{
				if (Array.IndexOf(tInvalid, tChars[i]) >= 0)
				{
					tChars[i] = '_';
				}
			}
			return new string(tChars);
		}

		#endregion
	}
}
