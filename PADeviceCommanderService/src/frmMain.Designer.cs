namespace PADeviceCommanderService
{
    partial class frmMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.paDeviceClient = new global::PADeviceClient.PADeviceClient();
            this.btnGetDeviceList = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // paDeviceClient
            // 
            this.paDeviceClient.Location = new System.Drawing.Point(12, 12);
            this.paDeviceClient.Name = "paDeviceClient";
            this.paDeviceClient.ServerIP = "192.168.100.100";
            this.paDeviceClient.ServerPort = ((ushort)(10000));
            this.paDeviceClient.Size = new System.Drawing.Size(355, 87);
            this.paDeviceClient.TabIndex = 0;
            this.paDeviceClient.PacketReceivedEvent += new global::PADeviceClient.PacketTransceiverEventDelegate(this.paDeviceClient_PacketReceivedEvent);
            // 
            // btnGetDeviceList
            // 
            this.btnGetDeviceList.Location = new System.Drawing.Point(392, 16);
            this.btnGetDeviceList.Name = "btnGetDeviceList";
            this.btnGetDeviceList.Size = new System.Drawing.Size(115, 73);
            this.btnGetDeviceList.TabIndex = 1;
            this.btnGetDeviceList.Text = "Get Device List";
            this.btnGetDeviceList.UseVisualStyleBackColor = true;
            this.btnGetDeviceList.Click += new System.EventHandler(this.btnGetDeviceList_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 413);
            this.Controls.Add(this.btnGetDeviceList);
            this.Controls.Add(this.paDeviceClient);
            this.Name = "frmMain";
            this.Text = "frmMain";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.ResumeLayout(false);
        }

        private global::PADeviceClient.PADeviceClient paDeviceClient;
        private System.Windows.Forms.Button btnGetDeviceList;
    }
}
