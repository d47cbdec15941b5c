/*
 * A fixed About dialog whose label shows the program name and the version read from the assembly's
 * metadata when it is built; OK closes it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BradaLin
{
    /// <summary>
    /// Help > About: the program's name and version.
    /// </summary>
    public class frmAbout : Form
    {
        private Label lblProduct;
        private Button btnOk;

        public frmAbout()
        {
            InitializeComponent();
            lblProduct.Text = "CalviTro Devices Commander\r\nBradaLin " + typeof(frmAbout).Assembly.GetName().Version;
        }

        private void InitializeComponent()
        {
            this.lblProduct = new Label();
            this.btnOk = new Button();
            this.SuspendLayout();
            // 
            // lblProduct
            // 
            this.lblProduct.Location = new Point(12, 12);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new Size(260, 40);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(197, 60);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            // 
            // frmAbout
            // 
            this.AcceptButton = this.btnOk;
            this.ClientSize = new Size(284, 95);
            this.Controls.Add(this.lblProduct);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About";
            this.ResumeLayout(false);
        }
    }
}
