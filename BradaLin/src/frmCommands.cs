/*
 * Builds one text command for a device from the operator's choices on five tabs (General, Dumping,
 * SendMessage, Cards, Security) and hands it out through the Command property. The constructor
 * lays out the controls, mirrors them for right-to-left cultures, loads localized text and the tab
 * Tag keys, and then sets default choices. Their CheckedChanged handlers enable or lock the
 * matching input panels. When Ok is pressed, btnOk_Click picks a branch from the selected tab's
 * Tag, checks the typed fields, writes Command and closes with DialogResult.OK only if nothing was
 * rejected; Cancel closes with DialogResult.Cancel. The day list filled in UpdateGeneralTabPage
 * and the day codes chosen in btnOk_Click share one index order, which depends on the current
 * culture.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Resources;
using System.Reflection;

namespace BradaLin
{
	/// <summary>
	/// Modal dialog whose result is the pair DialogResult and Command. Command is meaningful only
	/// after an OK close, because a cancelled or rejected attempt leaves an older value in it. A
	/// date rejected for having no day selected leaves a partly built value such as "Date
	/// 01/02/03/".
	/// </summary>
	public class frmCommands : Form
    {
        #region Source Code Form Designer
        /// <summary>
        /// Designer container; Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
		private Button btnOk;
		private Button btnCancel;
		/// <summary>
		/// Docked to fill the form; its content panel holds the tab control, the apply-to-all panel
		/// and both buttons.
		/// </summary>
		private ToolStripContainer toolStripContainer1;
		private TableLayoutPanel tableLayoutPanel2;
		/// <summary>
		/// When checked, btnOk_Click appends " /all" to whatever command the selected tab produced.
		/// </summary>
		private CheckBox chkApplyToAllDevice;
		/// <summary>
		/// Five pages, with General first. btnOk_Click reads only SelectedTab, so controls on the
		/// other pages have no effect on the command.
		/// </summary>
		private TabControl tabCommand;
		private TabPage pagCommandGeneral;
		private TableLayoutPanel tableLayoutPanel1;
		private RadioButton optConnectionTest;
		private RadioButton optSetTime;
		private RadioButton optSetDate;
		/// <summary>
		/// Enabled only while optSetTime is the checked option, through the option handlers further
		/// down.
		/// </summary>
		private TableLayoutPanel tlySetTime;
		private CheckBox chkCurrentTime;
		private TableLayoutPanel tlySetDate;
		private CheckBox chkCurrentDate;
		/// <summary>
		/// The "00:00:00" mask fixes two digits per part, so btnOk_Click can split the text on ':'
		/// into exactly three parts.
		/// </summary>
		private MaskedTextBox mtxTime;
		/// <summary>
		/// Same "00/00/00" mask as the dump range boxes; its text is sent as typed, followed by a
		/// day code.
		/// </summary>
		private MaskedTextBox mtxDate;
		/// <summary>
		/// DropDownList style, so SelectedIndex is -1 or an index into the day names added by
		/// UpdateGeneralTabPage.
		/// </summary>
		private ComboBox cmbDayOfWeek;
		private RadioButton optMonitoring;
		private TableLayoutPanel tlyMonitoring;
		private RadioButton optMonitoringOff;
		private RadioButton optMonitoringOn;
		private TabPage pagCommandDumping;
		private TableLayoutPanel tableLayoutPanel3;
		private RadioButton optDumping;
		private RadioButton optResetMemory;
		/// <summary>
		/// Holds the file switches, the whole-memory box and both date boxes; optDumping enables it
		/// and optResetMemory disables it.
		/// </summary>
		private TableLayoutPanel tlyDumping;
		/// <summary>
		/// The range is sent in the order From then To, and the two dates are never compared with
		/// each other.
		/// </summary>
		private MaskedTextBox mtxDateTo;
		private MaskedTextBox mtxDateFrom;
		private CheckBox chkRestoreToFile;
		private CheckBox chkAppendNewRecord;
		private CheckBox chkDumpWholeMemory;
		private TableLayoutPanel tableLayoutPanel4;
		private Label lblDateFrom;
		private TableLayoutPanel tableLayoutPanel5;
		private Label lblDateTo;
		private TabPage pagCommandSendMessage;
		private TableLayoutPanel tableLayoutPanel6;
		/// <summary>
		/// MaxLength is 16 for the first line and 15 for the second; the RTL and LTR mark buttons
		/// insert into these boxes.
		/// </summary>
		private TextBox txtSendMessageFirstLine;
		private Label lblSendMessageCardNumber;
		private Label lblSendMessageFirstLine1;
		private Label lblSendMessageSecondLine1;
		/// <summary>
		/// Mask "9999" takes up to four digits, so a parsed card number is at most 9999 and
		/// PadLeft(4) never has to cut anything.
		/// </summary>
		private MaskedTextBox mtxSendMessageCardNumber;
		private TextBox txtSendMessageSecondLine;
		private Button btnFirstLineRTLM;
		private Button btnFirstLineLTRM;
		private Button btnSecondLineRTLM;
		private Button btnSecondLineLTRM;
		private TabPage pagCommandCards;
		private TabPage pagCommandSecurity;
		private TableLayoutPanel tableLayoutPanel7;
		private RadioButton optCardsAddCard;
		private RadioButton optCardsDeleteCard;
		/// <summary>
		/// Mask "0000", four digits, parsed as an int in the Cards case.
		/// </summary>
		private MaskedTextBox mtxCardsCardNumber;
		private Label lblCardsCardNumber;
		private TableLayoutPanel tableLayoutPanel8;
		private Label lblSecurityPassword;
		/// <summary>
		/// Mask "00000000", eight digits, parsed as a long in the Security case.
		/// </summary>
		private MaskedTextBox mtxSecurityPassword;
		#endregion
		#region Source Code Others

        /// <summary>
        /// Backing field for Command. It stays null until btnOk_Click or outside code assigns it,
        /// and btnOk_Click does not reset it before building a new command.
        /// </summary>
        private string sCommand;

        /// <summary>
        /// Public read and write; btnOk_Click writes through this setter, including the += steps
        /// that add switches.
        /// </summary>
        public string Command
        {
            set
            {
                this.sCommand = value;
            }
            get
            {
                return this.sCommand;
            }
        }
	
		/// <summary>
		/// InitializeComponent must run before any other step here, because every control field is
		/// null until it creates them.
		/// </summary>
		public frmCommands()
		{
			// Required for Windows Form Designer support
			this.InitializeComponent();
            // For right-to-left cultures the form is mirrored. The TabControl also needs
            // RightToLeftLayout set for its tabs to be mirrored.
            if (Thread.CurrentThread.CurrentCulture.TextInfo.IsRightToLeft)
            {
                this.RightToLeft = RightToLeft.Yes;
                this.tabCommand.RightToLeftLayout = true;
            }

			// Localized text is loaded before the tab pages are initialized, because the General
			// tab page fills the day list from the same resource set.
			this.UpdateLayoutResource();
			// Setting the defaults here raises the CheckedChanged handlers, which bring the panel
			// Enabled and ReadOnly states into line with the initial choices.
			this.UpdateGeneralTabPage();
			this.UpdateDumpingTabPage();
            // Its body is empty, so the Send Message tab keeps the state that InitializeComponent
            // gave it.
            this.UpdateSendMessageTabPage();
            // The apply-to-all option is both cleared and hidden, so the form starts with no "
            // /all" suffix unless other code changes the box.
            this.chkApplyToAllDevice.Checked = false;
            this.chkApplyToAllDevice.Visible = false;
		} // frmCommands
		
		/// <summary>
		/// Wired to Load in InitializeComponent but empty; all setup runs in the constructor before
		/// the form is shown.
		/// </summary>
		private void frmCommands_Load(object sender, EventArgs e)
		{
        } // frmCommands_Load

        /// <summary>
        /// Takes each control's text from the "BradaLin.Properties.BradaLin" resource set, looked up by
        /// the control's Name, with case-sensitive keys.
        /// </summary>
        private void UpdateLayoutResource()
		{
			// Each method that needs text builds its own ResourceManager on the same base name
			// from the running assembly; none is kept in a field.
			ResourceManager oMessageManager;
                
			oMessageManager = new ResourceManager("BradaLin.Properties.BradaLin", System.Reflection.Assembly.GetExecutingAssembly());
			oMessageManager.IgnoreCase = false;
			
			// Each group of controls has its own try block, so a missing resource key leaves only
			// that group with the text set in InitializeComponent and does not stop the later
			// groups from being localized.
			try
			{
                // The key is the form's Name, "frmCommands". A lookup that returns null makes
                // ToString throw, which jumps to the empty catch and skips the button texts after
                // it.
                this.Text = oMessageManager.GetObject(this.Name).ToString();

				btnOk.Text = oMessageManager.GetObject(btnOk.Name).ToString();
				btnCancel.Text = oMessageManager.GetObject(btnCancel.Name).ToString();
            }
            catch
			{
			}

            // These Tag values are the keys that btnOk_Click switches on, so they must stay in
            // step with its case labels. They are set before the try below, so that a missing
            // resource key can not leave them null. The Text set from resources is free to vary
            // by language.
            pagCommandGeneral.Tag = "General";
            pagCommandDumping.Tag = "Dumping";
            pagCommandSendMessage.Tag = "SendMessage";
            pagCommandCards.Tag = "Cards";
            pagCommandSecurity.Tag = "Security";

			try
			{
				// Only Text is localized for the tab captions, so changing them cannot affect the
				// Tag values that btnOk_Click relies on.
				pagCommandGeneral.Text = oMessageManager.GetObject(pagCommandGeneral.Name).ToString();
				pagCommandDumping.Text = oMessageManager.GetObject(pagCommandDumping.Name).ToString();
                pagCommandSendMessage.Text = oMessageManager.GetObject(pagCommandSendMessage.Name).ToString();
                pagCommandCards.Text = oMessageManager.GetObject(pagCommandCards.Name).ToString();
                pagCommandSecurity.Text = oMessageManager.GetObject(pagCommandSecurity.Name).ToString();
				
				// The box is localized even though the constructor hides it afterwards.
				this.chkApplyToAllDevice.Text = oMessageManager.GetObject(chkApplyToAllDevice.Name).ToString();
			}
			catch
			{
			}

			try
			{
				// General tab captions. The first missing key in this block leaves that caption
				// and every later caption in the block with its designer text.
				optConnectionTest.Text = oMessageManager.GetObject(optConnectionTest.Name).ToString();
				optSetTime.Text = oMessageManager.GetObject(optSetTime.Name).ToString();
				optSetDate.Text = oMessageManager.GetObject(optSetDate.Name).ToString();
				optMonitoring.Text = oMessageManager.GetObject(optMonitoring.Name).ToString();
				chkCurrentTime.Text = oMessageManager.GetObject(chkCurrentTime.Name).ToString();
				chkCurrentDate.Text = oMessageManager.GetObject(chkCurrentDate.Name).ToString();
				optMonitoringOn.Text = oMessageManager.GetObject(optMonitoringOn.Name).ToString();
				optMonitoringOff.Text = oMessageManager.GetObject(optMonitoringOff.Name).ToString();
			}
			catch
			{
			}

            try
            {
                // Dumping tab captions and the two date labels, localized as one group.
                optDumping.Text = oMessageManager.GetObject(optDumping.Name).ToString();
                optResetMemory.Text = oMessageManager.GetObject(optResetMemory.Name).ToString();
                chkRestoreToFile.Text = oMessageManager.GetObject(chkRestoreToFile.Name).ToString();
                chkAppendNewRecord.Text = oMessageManager.GetObject(chkAppendNewRecord.Name).ToString();
                chkDumpWholeMemory.Text = oMessageManager.GetObject(chkDumpWholeMemory.Name).ToString();
                lblDateFrom.Text = oMessageManager.GetObject(lblDateFrom.Name).ToString();
                lblDateTo.Text = oMessageManager.GetObject(lblDateTo.Name).ToString();
            }
            catch
            {
            }

            try
            {
                // Send Message tab labels.
                lblSendMessageCardNumber.Text = oMessageManager.GetObject(lblSendMessageCardNumber.Name).ToString();
                // These labels have a "1" suffix in their control names, so the resource keys are
                // spelled out here instead of being taken from Name.
                lblSendMessageFirstLine1.Text = oMessageManager.GetObject("lblSendMessageFirstLine").ToString();
                lblSendMessageSecondLine1.Text = oMessageManager.GetObject("lblSendMessageSecondLine").ToString();
            }
            catch
            {
            }

            try
            {
                // Cards tab label and the two option captions.
                lblCardsCardNumber.Text = oMessageManager.GetObject(lblCardsCardNumber.Name).ToString();

                optCardsAddCard.Text = oMessageManager.GetObject(optCardsAddCard.Name).ToString();
                optCardsDeleteCard.Text = oMessageManager.GetObject(optCardsDeleteCard.Name).ToString();
            }
            catch
            {
            }


            try
            {
                // The Security tab has only this label to localize.
                lblSecurityPassword.Text = oMessageManager.GetObject(lblSecurityPassword.Name).ToString();

            }
            catch
            {
            }
        } // UpdateLayoutResource

        /// <summary>
        /// Builds Command from the selected tab and its options. On any invalid field it shows a
        /// warning and keeps the dialog open.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Used only for the warning boxes: the title comes from "message_command_manager" and
            // the body is chosen by which field was rejected.
            ResourceManager oMessageManager;
            oMessageManager = new ResourceManager("BradaLin.Properties.BradaLin", System.Reflection.Assembly.GetExecutingAssembly());
            oMessageManager.IgnoreCase = false;
            
            // Set by each catch below. It blocks the Dumping file switches and keeps the dialog
            // from closing.
            bool blnInvalidInput = false;
            string[] arrInputVariables, arrDateFrom, arrDateTo;

            // The switch keys on the Tag strings set in UpdateLayoutResource, not on the localized
            // tab text, so each case label must match one of those Tag values exactly.
            switch (this.tabCommand.SelectedTab.Tag.ToString().Trim())
            {
                case "General":
                    // These four options share tableLayoutPanel1, so as radio buttons at most one
                    // is checked, and each if below writes Command only for its own option.
                    if (optConnectionTest.Checked)
                        Command = "Test";
                    if (optSetTime.Checked)
                    {
                        // With the current-time box checked, the command carries no value
                        // ("Time"), and mtxTime is not read.
                        if (this.chkCurrentTime.Checked)
                            Command = "Time";
                        else
                        {
                            try
                            {
                                // An unfilled mask position comes through as a space. A part that
                                // is blank after Trim makes Byte.Parse throw, so a partly typed
                                // time is rejected.
                                arrInputVariables = this.mtxTime.Text.Trim().Split(':');
                                if (arrInputVariables.Length != 3)
                                    throw (new Exception());
                                // Parsing each part as a Byte only checks that it is a number from
                                // 0 to 255. It does not check the hour, minute or second range, so
                                // "99:99:99" still passes.
                                Byte byTemp = Byte.Parse(arrInputVariables[0].Trim());
                                byTemp = Byte.Parse(arrInputVariables[1].Trim());
                                byTemp = Byte.Parse(arrInputVariables[2].Trim());
                                // The text is sent as typed, for example "Time 13:05:00".
                                Command = "Time " + mtxTime.Text.Trim();
                            }
                            catch
                            {
                                // Any failure in the try, whether a wrong part count or a part
                                // that Byte.Parse refuses, ends here with the time warning.
                                blnInvalidInput = true;
                                MessageBox.Show(oMessageManager.GetObject("message_invalid_time").ToString(), oMessageManager.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }
                    if (optSetDate.Checked)
                    {
                        // As with the time, the current-date box gives the bare "Date" and reads
                        // neither the date text nor the day list.
                        if (this.chkCurrentDate.Checked)
                            Command = "Date";
                        else
                        {
                            try
                            {
                                // The split is on '/', so "01/02/03" gives three parts; this code
                                // does not fix which part is the day, the month or the year.
                                arrInputVariables = this.mtxDate.Text.Trim().Split('/');
                                if (arrInputVariables.Length != 3)
                                    throw (new Exception());

                                // As with the time, each part only has to fit in a byte; neither
                                // the day and month range nor the year order is checked.
                                Byte byTemp = Byte.Parse(arrInputVariables[0].Trim());
                                byTemp = Byte.Parse(arrInputVariables[1].Trim());
                                byTemp = Byte.Parse(arrInputVariables[2].Trim());

                                // The day abbreviation is appended after an extra "/", for example
                                // "Date 01/02/03/Mon" for date text 01/02/03 with Monday selected.
                                Command = "Date " + mtxDate.Text.Trim() + "/";
                                // The day-index mapping here must follow the order in which
                                // UpdateGeneralTabPage fills cmbDayOfWeek. Under "fa" the list
                                // starts on Saturday, so index 0 is "Sat"; otherwise it starts on
                                // Sunday.
                                switch (System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName)
                                {
                                    case "fa":
                                        switch (cmbDayOfWeek.SelectedIndex)
                                        {
                                            case 0: // Saturday
                                                Command += "Sat";
                                                break;
                                            case 1: // Sunday
                                                Command += "Sun";
                                                break;
                                            case 2: // Monday
                                                Command += "Mon";
                                                break;
                                            case 3: // Tuesday
                                                Command += "Tus";
                                                break;
                                            case 4: // Wednesday
                                                Command += "Wed";
                                                break;
                                            case 5: // Thursday
                                                Command += "Thr";
                                                break;
                                            case 6: // Friday
                                                Command += "Fri";
                                                break;
                                            // With no day selected, the throw jumps to the catch
                                            // below, which reports the input as an invalid date.
                                            default:
                                                throw (new Exception());
                                        }
                                        break;
                                    default:
                                        switch (cmbDayOfWeek.SelectedIndex)
                                        {
                                            case 0: // Sunday
                                                Command+= "Sun";
                                                break;
                                            case 1: // Monday
                                                Command += "Mon";
                                                break;
                                            case 2: // Tuesday
                                                Command += "Tus";
                                                break;
                                            case 3: // Wednesday
                                                Command += "Wed";
                                                break;
                                            case 4: // Thursday
                                                Command += "Thr";
                                                break;
                                            case 5: // Friday
                                                Command += "Fri";
                                                break;
                                            case 6: // Saturday
                                                Command += "Sat";
                                                break;
                                            default:
                                                throw (new Exception());
                                        }
                                        break;
                                }                                
                            }
                            catch
                            {
                                blnInvalidInput = true;
                                MessageBox.Show(oMessageManager.GetObject("message_invalid_date").ToString(), oMessageManager.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }
                    // The On and Off options share tlyMonitoring. Anything other than On being
                    // checked gives "Monitoring /off".
                    if (optMonitoring.Checked)
                    {
                        if (optMonitoringOn.Checked)
                            Command = "Monitoring /on";
                        else
                            Command = "Monitoring /off";
                    }
                    break;
                case "Dumping":
                    if (optDumping.Checked)
                    {
                        // A whole-memory dump sends "Dump" with no range. The date boxes are
                        // read-only then and are not read here, but the file switches below still
                        // apply, for example "Dump /tofile /append".
                        if (this.chkDumpWholeMemory.Checked)
                            Command = "Dump";
                        else
                        {
                            try
                            {
                                Byte byTemp;
                                arrDateFrom = this.mtxDateFrom.Text.Trim().Split('/');
                                // The parts are parsed when the text splits into exactly three;
                                // any other text is refused as an invalid date, as is a part
                                // that Byte.Parse refuses.
                                if (arrDateFrom.Length == 3)
                                {
                                    byTemp = Byte.Parse(arrDateFrom[0].Trim());
                                    byTemp = Byte.Parse(arrDateFrom[1].Trim());
                                    byTemp = Byte.Parse(arrDateFrom[2].Trim());
                                }
                                else
                                    throw (new Exception());

                                // The To date is checked only after the From date passes, and a
                                // failure in either gives the same invalid-date warning.
                                arrDateTo = this.mtxDateTo.Text.Trim().Split('/');
                                if (arrDateTo.Length == 3)
                                {
                                    byTemp = Byte.Parse(arrDateTo[0].Trim());
                                    byTemp = Byte.Parse(arrDateTo[1].Trim());
                                    byTemp = Byte.Parse(arrDateTo[2].Trim());
                                }
                                else
                                    throw (new Exception());

                                // Example: with From 01/02/03 and To 04/05/06 this gives "Dump
                                // 01/02/03 04/05/06". The file switches may be appended below.
                                Command = "Dump " + mtxDateFrom.Text.Trim() + " " + mtxDateTo.Text.Trim();
                            }
                            catch
                            {
                                blnInvalidInput = true;
                                MessageBox.Show(oMessageManager.GetObject("message_invalid_date").ToString(), oMessageManager.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                        // The file switches are added only when the range was accepted, so a
                        // rejected range leaves no partial command behind.
                        if (!blnInvalidInput)
                        {
                            if (this.chkRestoreToFile.Checked)
                            {
                                Command += " /tofile";
                                // /append is added only together with /tofile, which matches the
                                // enabling rule in chkRestoreToFile_CheckedChanged.
                                if (chkAppendNewRecord.Checked)
                                    Command += " /append";
                            }
                        }
                    }
                    // optResetMemory shares tableLayoutPanel3 with optDumping, so at most one of
                    // the two branches runs. "Reset" never gets the file switches.
                    if (optResetMemory.Checked)
                        Command = "Reset";
                    break;
                case "SendMessage":
                    // This variable is declared in the SendMessage case but is visible in every
                    // case of the switch, which is why the Cards case assigns it without declaring
                    // it.
                    int iCardNumber = 0;
                    try
                    {
                        // The four-digit mask caps the value at 9999, so together with the check
                        // below the accepted range is 1 to 9999.
                        iCardNumber = int.Parse(this.mtxSendMessageCardNumber.Text.Trim());
                        // Zero and negative values are rejected, and so is blank text, because
                        // int.Parse throws on it.
                        if (iCardNumber <= 0)
                            throw (new Exception());
                        // The card number is padded to four digits and each line is wrapped in
                        // single quotes. For example, card 12 with lines Hi and There gives
                        // "Message 0012 'Hi' 'There'". The line text is not trimmed, so spaces and
                        // direction marks are kept.
                        Command = "Message " + iCardNumber.ToString().Trim().PadLeft(4, '0') + " '" + this.txtSendMessageFirstLine.Text + "' '" + this.txtSendMessageSecondLine.Text + "'";
                    }
                    catch
                    {
                        // Blank text, a non-number, or a value of zero or less all end here with
                        // the card-number warning.
                        blnInvalidInput = true;
                        MessageBox.Show(oMessageManager.GetObject("message_invalid_card_number").ToString(), oMessageManager.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    break;
                case "Cards":
                    // Assigned again here because C# requires the shared variable to be assigned
                    // on this path before it is used.
                    iCardNumber = 0;
                    try
                    {
                        // Same range rule as Send Message: blank or zero text is refused, and the
                        // "0000" mask allows at most 9999.
                        iCardNumber = int.Parse(this.mtxCardsCardNumber.Text.Trim());
                        if (iCardNumber <= 0)
                            throw (new Exception());
                        // The two options share tableLayoutPanel7. Anything but Add being checked,
                        // including neither, gives "Delete ".
                        if (optCardsAddCard.Checked)
                            Command = "Add ";
                        else
                            Command = "Delete ";
                        // Example: card 7 with Add selected gives "Add 0007".
                        Command += iCardNumber.ToString().Trim().PadLeft(4, '0');
                    }
                    catch
                    {
                        blnInvalidInput = true;
                        MessageBox.Show(oMessageManager.GetObject("message_invalid_card_number").ToString(), oMessageManager.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    break;
                case "Security":
                    long lPassword = 0;
                    try
                    {
                        // Going through long drops leading zeros, so "00001234" is sent as
                        // "Password 1234". The eight-digit mask keeps the value well inside the
                        // range of long.
                        lPassword = long.Parse(this.mtxSecurityPassword.Text.Trim());
                        // Zero is refused, so "00000000" gives the password warning. Blank text
                        // already makes long.Parse throw above.
                        if (lPassword <= 0)
                            throw (new Exception());
                        Command = "Password " + lPassword.ToString().Trim();
                    }
                    catch
                    {
                        blnInvalidInput = true;
                        MessageBox.Show(oMessageManager.GetObject("message_invalid_password").ToString(), oMessageManager.GetObject("message_command_manager").ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    break;
            }

            // The constructor hides this box and clears it, so " /all" is added only if some other
            // code checks it.
            if (chkApplyToAllDevice.Checked)
                Command += " /all";

            // When input was rejected the dialog stays open with DialogResult unchanged, so the
            // operator can correct the field and press Ok again.
            if (!blnInvalidInput)
            {
                // DialogResult is set before Close so that ShowDialog returns OK, and the new
                // Command is then ready to be read.
                base.DialogResult = DialogResult.OK;
                base.Close();
            }
        } // btnOk_Click

        /// <summary>
        /// Command is left as it was. The designer also gives btnCancel DialogResult.Cancel and
        /// makes it the form's CancelButton, so Escape ends the dialog with the same result.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        /// <summary>
        /// Fills the day list for the current culture and sets the General tab defaults; the
        /// constructor calls it after UpdateLayoutResource.
        /// </summary>
        private void UpdateGeneralTabPage()
        {
            ResourceManager oMessageManager;
                
			oMessageManager = new ResourceManager("BradaLin.Properties.BradaLin", System.Reflection.Assembly.GetExecutingAssembly());
			oMessageManager.IgnoreCase = false;

            // A missing day key stops the fill at that day. The list can then hold fewer than
            // seven names, while the earlier indexes keep the mapping used in btnOk_Click.
            try
            {
                // The items are cleared first, so calling this method again does not add duplicate
                // entries.
                cmbDayOfWeek.Items.Clear();
                // The week starts on Saturday for "fa" and on Sunday otherwise. The case order in
                // btnOk_Click depends on this order.
                switch (System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName)
                {
                    case "fa":
                        // Each resource key is the English DayOfWeek name, for example "Saturday".
                        cmbDayOfWeek.Items.Add(oMessageManager.GetObject(DayOfWeek.Saturday.ToString()).ToString());
                        cmbDayOfWeek.Items.Add(oMessageManager.GetObject(DayOfWeek.Sunday.ToString()).ToString());
                        cmbDayOfWeek.Items.Add(oMessageManager.GetObject(DayOfWeek.Monday.ToString()).ToString());
                        cmbDayOfWeek.Items.Add(oMessageManager.GetObject(DayOfWeek.Tuesday.ToString()).ToString());
                        cmbDayOfWeek.Items.Add(oMessageManager.GetObject(DayOfWeek.Wednesday.ToString()).ToString());
                        cmbDayOfWeek.Items.Add(oMessageManager.GetObject(DayOfWeek.Thursday.ToString()).ToString());
                        cmbDayOfWeek.Items.Add(oMessageManager.GetObject(DayOfWeek.Friday.ToString()).ToString());
                        break;
                    default:
                        cmbDayOfWeek.Items.Add(oMessageManager.GetObject(DayOfWeek.Sunday.ToString()).ToString());
                        cmbDayOfWeek.Items.Add(oMessageManager.GetObject(DayOfWeek.Monday.ToString()).ToString());
                        cmbDayOfWeek.Items.Add(oMessageManager.GetObject(DayOfWeek.Tuesday.ToString()).ToString());
                        cmbDayOfWeek.Items.Add(oMessageManager.GetObject(DayOfWeek.Wednesday.ToString()).ToString());
                        cmbDayOfWeek.Items.Add(oMessageManager.GetObject(DayOfWeek.Thursday.ToString()).ToString());
                        cmbDayOfWeek.Items.Add(oMessageManager.GetObject(DayOfWeek.Friday.ToString()).ToString());
                        cmbDayOfWeek.Items.Add(oMessageManager.GetObject(DayOfWeek.Saturday.ToString()).ToString());
                        break;
                }
            }
            catch
            {
			}

            // Checking this option raises optConnectionTest_CheckedChanged, which disables all
            // three side panels.
            optConnectionTest.Checked = true;
            // The change from unchecked to checked raises chkCurrentTime_CheckedChanged, which
            // makes mtxTime read-only.
            chkCurrentTime.Checked = true;
            // Likewise raises chkCurrentDate_CheckedChanged, which makes mtxDate read-only and
            // disables the day list.
            chkCurrentDate.Checked = true;
            // Index 0 is selected by default. If the list stayed empty because a resource lookup
            // failed, nothing is selected, and btnOk_Click refuses a typed date.
            if (cmbDayOfWeek.Items.Count > 0)
                cmbDayOfWeek.SelectedIndex = 0;
            // Sets the Monitoring sub-choice; tlyMonitoring stays disabled until optMonitoring is
            // chosen.
            optMonitoringOn.Checked = true;
        }

        /// <summary>
        /// Sets the Dumping and Cards defaults and relies on the CheckedChanged handlers to bring
        /// the panels into line.
        /// </summary>
        private void UpdateDumpingTabPage()
        {
            // Raises optDumping_CheckedChanged, which enables tlyDumping.
            optDumping.Checked = true;
            // Setting the box to true and then back to false makes sure CheckedChanged fires.
            // Setting false alone would not change the default value, so chkAppendNewRecord would
            // not be disabled.
            chkRestoreToFile.Checked = true;
            chkRestoreToFile.Checked = false;
            // Raises chkDumpWholeMemory_CheckedChanged, making both date boxes read-only, so the
            // default dump covers the whole memory.
            chkDumpWholeMemory.Checked = true;
            // The default for the Cards tab is set here, alongside the Dumping defaults.
            optCardsAddCard.Checked = true;
		}

        private void UpdateSendMessageTabPage()
        {
            
        }

        /// <summary>
        /// Each option button turns on only its own settings panel and turns off the other two.
        /// This handler also runs when the option is cleared; the option that becomes checked then
        /// sets the final state.
        /// </summary>
        private void optConnectionTest_CheckedChanged(object sender, EventArgs e)
        {
            this.tlySetTime.Enabled = false;
            this.tlySetDate.Enabled = false;
            this.tlyMonitoring.Enabled = false;
        }

        /// <summary>
        /// The time panel is the only one left enabled, so the date and monitoring fields cannot be
        /// edited while Set Time is chosen.
        /// </summary>
        private void optSetTime_CheckedChanged(object sender, EventArgs e)
        {
            this.tlySetTime.Enabled = true;
            this.tlySetDate.Enabled = false;
            this.tlyMonitoring.Enabled = false;
        }

        private void chkCurrentTime_CheckedChanged(object sender, EventArgs e)
        {
            // ReadOnly is used instead of Enabled, so the typed value stays visible but cannot be
            // edited while the current time is used.
            this.mtxTime.ReadOnly = this.chkCurrentTime.Checked;
        }

        private void optSetDate_CheckedChanged(object sender, EventArgs e)
        {
            this.tlySetTime.Enabled = false;
            this.tlySetDate.Enabled = true;
            this.tlyMonitoring.Enabled = false;
        }

        private void chkCurrentDate_CheckedChanged(object sender, EventArgs e)
        {
            this.mtxDate.ReadOnly = this.chkCurrentDate.Checked;
            // The day is only needed for an explicit date, so the list is disabled while the
            // current date is used.
            this.cmbDayOfWeek.Enabled = !this.chkCurrentDate.Checked;
        }

        private void optMonitoring_CheckedChanged(object sender, EventArgs e)
        {
            this.tlySetTime.Enabled = false;
            this.tlySetDate.Enabled = false;
            this.tlyMonitoring.Enabled = true;
        }

        /// <summary>
        /// Only enables the panel; turning it off again is left to optResetMemory_CheckedChanged.
        /// </summary>
        private void optDumping_CheckedChanged(object sender, EventArgs e)
        {
            this.tlyDumping.Enabled = true;
        }

        /// <summary>
        /// Disabling does not clear chkAppendNewRecord.Checked. btnOk_Click adds /append only
        /// together with /tofile, so a box that is disabled but checked has no effect.
        /// </summary>
        private void chkRestoreToFile_CheckedChanged(object sender, EventArgs e)
        {
            this.chkAppendNewRecord.Enabled =  this.chkRestoreToFile.Checked;
        }

        private void chkDumpWholeMemory_CheckedChanged(object sender, EventArgs e)
        {
            // Whole-memory dumps ignore the range, so both date boxes are made read-only.
            this.mtxDateFrom.ReadOnly = this.chkDumpWholeMemory.Checked;
            this.mtxDateTo.ReadOnly = this.chkDumpWholeMemory.Checked;
        }

        /// <summary>
        /// Disabling the panel disables every box inside it, so none of the dump options can change
        /// while Reset is chosen.
        /// </summary>
        private void optResetMemory_CheckedChanged(object sender, EventArgs e)
        {
            this.tlyDumping.Enabled = false;
        }

        private void optSendTextNormalText_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void optSendTextSpecialBytes_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void btnFirstLineRTLM_Click(object sender, EventArgs e)
        {
            // U+200F is the right-to-left mark. Paste inserts it at the caret and replaces any
            // selected text. It uses one character of the line's MaxLength.
            this.txtSendMessageFirstLine.Paste("\u200f");
        }

        private void btnFirstLineLTRM_Click(object sender, EventArgs e)
        {
            // U+200E is the left-to-right mark. It is inserted at the caret in the same way.
            this.txtSendMessageFirstLine.Paste("\u200e");
        }

        /// <summary>
        /// Works like the first-line button, but for the second line, whose MaxLength is 15.
        /// </summary>
        private void btnSecondLineRTLM_Click(object sender, EventArgs e)
        {
            this.txtSendMessageSecondLine.Paste("\u200f");
        }

        private void btnSecondLineLTRM_Click(object sender, EventArgs e)
        {
            this.txtSendMessageSecondLine.Paste("\u200e");
        }
        #endregion
        #region Source Code Form Designer
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			// Only the designer's component container is disposed here; the child controls are
			// disposed by the base Form.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Creates every control, sets masks, lengths and default texts, and wires the event
		/// handlers. It must run first in the constructor, and its Text values are what stays shown
		/// when a resource key is missing.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.chkApplyToAllDevice = new System.Windows.Forms.CheckBox();
			this.tabCommand = new System.Windows.Forms.TabControl();
			this.pagCommandGeneral = new System.Windows.Forms.TabPage();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.optConnectionTest = new System.Windows.Forms.RadioButton();
			this.optSetTime = new System.Windows.Forms.RadioButton();
			this.optSetDate = new System.Windows.Forms.RadioButton();
			this.tlySetTime = new System.Windows.Forms.TableLayoutPanel();
			this.chkCurrentTime = new System.Windows.Forms.CheckBox();
			this.mtxTime = new System.Windows.Forms.MaskedTextBox();
			this.tlySetDate = new System.Windows.Forms.TableLayoutPanel();
			this.chkCurrentDate = new System.Windows.Forms.CheckBox();
			this.mtxDate = new System.Windows.Forms.MaskedTextBox();
			this.cmbDayOfWeek = new System.Windows.Forms.ComboBox();
			this.optMonitoring = new System.Windows.Forms.RadioButton();
			this.tlyMonitoring = new System.Windows.Forms.TableLayoutPanel();
			this.optMonitoringOff = new System.Windows.Forms.RadioButton();
			this.optMonitoringOn = new System.Windows.Forms.RadioButton();
			this.pagCommandDumping = new System.Windows.Forms.TabPage();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.optDumping = new System.Windows.Forms.RadioButton();
			this.optResetMemory = new System.Windows.Forms.RadioButton();
			this.tlyDumping = new System.Windows.Forms.TableLayoutPanel();
			this.chkRestoreToFile = new System.Windows.Forms.CheckBox();
			this.chkAppendNewRecord = new System.Windows.Forms.CheckBox();
			this.chkDumpWholeMemory = new System.Windows.Forms.CheckBox();
			this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
			this.mtxDateFrom = new System.Windows.Forms.MaskedTextBox();
			this.lblDateFrom = new System.Windows.Forms.Label();
			this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
			this.mtxDateTo = new System.Windows.Forms.MaskedTextBox();
			this.lblDateTo = new System.Windows.Forms.Label();
			this.pagCommandSendMessage = new System.Windows.Forms.TabPage();
			this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
			this.lblSendMessageSecondLine1 = new System.Windows.Forms.Label();
			this.txtSendMessageSecondLine = new System.Windows.Forms.TextBox();
			this.lblSendMessageFirstLine1 = new System.Windows.Forms.Label();
			this.lblSendMessageCardNumber = new System.Windows.Forms.Label();
			this.mtxSendMessageCardNumber = new System.Windows.Forms.MaskedTextBox();
			this.txtSendMessageFirstLine = new System.Windows.Forms.TextBox();
			this.btnFirstLineRTLM = new System.Windows.Forms.Button();
			this.btnFirstLineLTRM = new System.Windows.Forms.Button();
			this.btnSecondLineRTLM = new System.Windows.Forms.Button();
			this.btnSecondLineLTRM = new System.Windows.Forms.Button();
			this.pagCommandCards = new System.Windows.Forms.TabPage();
			this.pagCommandSecurity = new System.Windows.Forms.TabPage();
			this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
			this.optCardsAddCard = new System.Windows.Forms.RadioButton();
			this.optCardsDeleteCard = new System.Windows.Forms.RadioButton();
			this.mtxCardsCardNumber = new System.Windows.Forms.MaskedTextBox();
			this.lblCardsCardNumber = new System.Windows.Forms.Label();
			this.tableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
			this.lblSecurityPassword = new System.Windows.Forms.Label();
			this.mtxSecurityPassword = new System.Windows.Forms.MaskedTextBox();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.tabCommand.SuspendLayout();
			this.pagCommandGeneral.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.tlySetTime.SuspendLayout();
			this.tlySetDate.SuspendLayout();
			this.tlyMonitoring.SuspendLayout();
			this.pagCommandDumping.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.tlyDumping.SuspendLayout();
			this.tableLayoutPanel4.SuspendLayout();
			this.tableLayoutPanel5.SuspendLayout();
			this.pagCommandSendMessage.SuspendLayout();
			this.tableLayoutPanel6.SuspendLayout();
			this.pagCommandCards.SuspendLayout();
			this.pagCommandSecurity.SuspendLayout();
			this.tableLayoutPanel7.SuspendLayout();
			this.tableLayoutPanel8.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(260, 294);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(89, 33);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "&Ok";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(165, 294);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(89, 33);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// toolStripContainer1.ContentPanel
			// 
			this.toolStripContainer1.ContentPanel.Controls.Add(this.tableLayoutPanel2);
			this.toolStripContainer1.ContentPanel.Controls.Add(this.tabCommand);
			this.toolStripContainer1.ContentPanel.Controls.Add(this.btnCancel);
			this.toolStripContainer1.ContentPanel.Controls.Add(this.btnOk);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(606, 339);
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new System.Drawing.Size(606, 339);
			this.toolStripContainer1.TabIndex = 2;
			this.toolStripContainer1.Text = "toolStripContainer1";
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.ColumnCount = 1;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel2.Controls.Add(this.chkApplyToAllDevice, 0, 0);
			this.tableLayoutPanel2.Location = new System.Drawing.Point(22, 264);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel2.Size = new System.Drawing.Size(476, 28);
			this.tableLayoutPanel2.TabIndex = 3;
			// 
			// chkApplyToAllDevice
			// 
			this.chkApplyToAllDevice.AutoSize = true;
			this.chkApplyToAllDevice.Location = new System.Drawing.Point(3, 3);
			this.chkApplyToAllDevice.Name = "chkApplyToAllDevice";
			this.chkApplyToAllDevice.Size = new System.Drawing.Size(124, 17);
			this.chkApplyToAllDevice.TabIndex = 0;
			this.chkApplyToAllDevice.Text = "Apply To All Devices";
			this.chkApplyToAllDevice.UseVisualStyleBackColor = true;
			// 
			// tabCommand
			// 
			this.tabCommand.Controls.Add(this.pagCommandGeneral);
			this.tabCommand.Controls.Add(this.pagCommandDumping);
			this.tabCommand.Controls.Add(this.pagCommandSendMessage);
			this.tabCommand.Controls.Add(this.pagCommandCards);
			this.tabCommand.Controls.Add(this.pagCommandSecurity);
			this.tabCommand.Location = new System.Drawing.Point(12, 12);
			this.tabCommand.Multiline = true;
			this.tabCommand.Name = "tabCommand";
			this.tabCommand.SelectedIndex = 0;
			this.tabCommand.Size = new System.Drawing.Size(582, 252);
			this.tabCommand.TabIndex = 2;
			// 
			// pagCommandGeneral
			// 
			this.pagCommandGeneral.Controls.Add(this.tableLayoutPanel1);
			this.pagCommandGeneral.Location = new System.Drawing.Point(4, 22);
			this.pagCommandGeneral.Name = "pagCommandGeneral";
			this.pagCommandGeneral.Padding = new System.Windows.Forms.Padding(3);
			this.pagCommandGeneral.Size = new System.Drawing.Size(574, 226);
			this.pagCommandGeneral.TabIndex = 0;
			this.pagCommandGeneral.Text = "General";
			this.pagCommandGeneral.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30.60429F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 69.39571F));
			this.tableLayoutPanel1.Controls.Add(this.optConnectionTest, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.optSetTime, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.optSetDate, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.tlySetTime, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.tlySetDate, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.optMonitoring, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.tlyMonitoring, 1, 3);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 5;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 51F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 58F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 59F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(568, 220);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// optConnectionTest
			// 
			this.optConnectionTest.AutoSize = true;
			this.optConnectionTest.Location = new System.Drawing.Point(3, 3);
			this.optConnectionTest.Name = "optConnectionTest";
			this.optConnectionTest.Size = new System.Drawing.Size(103, 17);
			this.optConnectionTest.TabIndex = 0;
			this.optConnectionTest.TabStop = true;
			this.optConnectionTest.Text = "Connection Test";
			this.optConnectionTest.UseVisualStyleBackColor = true;
			this.optConnectionTest.CheckedChanged += new System.EventHandler(this.optConnectionTest_CheckedChanged);
			// 
			// optSetTime
			// 
			this.optSetTime.AutoSize = true;
			this.optSetTime.Location = new System.Drawing.Point(3, 27);
			this.optSetTime.Name = "optSetTime";
			this.optSetTime.Size = new System.Drawing.Size(67, 17);
			this.optSetTime.TabIndex = 1;
			this.optSetTime.TabStop = true;
			this.optSetTime.Text = "Set Time";
			this.optSetTime.UseVisualStyleBackColor = true;
			this.optSetTime.CheckedChanged += new System.EventHandler(this.optSetTime_CheckedChanged);
			// 
			// optSetDate
			// 
			this.optSetDate.AutoSize = true;
			this.optSetDate.Location = new System.Drawing.Point(3, 78);
			this.optSetDate.Name = "optSetDate";
			this.optSetDate.Size = new System.Drawing.Size(67, 17);
			this.optSetDate.TabIndex = 2;
			this.optSetDate.TabStop = true;
			this.optSetDate.Text = "Set Date";
			this.optSetDate.UseVisualStyleBackColor = true;
			this.optSetDate.CheckedChanged += new System.EventHandler(this.optSetDate_CheckedChanged);
			// 
			// tlySetTime
			// 
			this.tlySetTime.ColumnCount = 2;
			this.tlySetTime.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlySetTime.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlySetTime.Controls.Add(this.chkCurrentTime, 0, 0);
			this.tlySetTime.Controls.Add(this.mtxTime, 0, 1);
			this.tlySetTime.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlySetTime.Location = new System.Drawing.Point(176, 27);
			this.tlySetTime.Name = "tlySetTime";
			this.tlySetTime.RowCount = 2;
			this.tlySetTime.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlySetTime.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlySetTime.Size = new System.Drawing.Size(389, 45);
			this.tlySetTime.TabIndex = 3;
			// 
			// chkCurrentTime
			// 
			this.chkCurrentTime.AutoSize = true;
			this.chkCurrentTime.Location = new System.Drawing.Point(3, 3);
			this.chkCurrentTime.Name = "chkCurrentTime";
			this.chkCurrentTime.Size = new System.Drawing.Size(86, 16);
			this.chkCurrentTime.TabIndex = 0;
			this.chkCurrentTime.Text = "Current Time";
			this.chkCurrentTime.UseVisualStyleBackColor = true;
			this.chkCurrentTime.CheckedChanged += new System.EventHandler(this.chkCurrentTime_CheckedChanged);
			// 
			// mtxTime
			// 
			this.mtxTime.Location = new System.Drawing.Point(3, 25);
			this.mtxTime.Mask = "00:00:00";
			this.mtxTime.Name = "mtxTime";
			this.mtxTime.Size = new System.Drawing.Size(86, 20);
			this.mtxTime.TabIndex = 1;
			// 
			// tlySetDate
			// 
			this.tlySetDate.ColumnCount = 2;
			this.tlySetDate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlySetDate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlySetDate.Controls.Add(this.chkCurrentDate, 0, 0);
			this.tlySetDate.Controls.Add(this.mtxDate, 0, 1);
			this.tlySetDate.Controls.Add(this.cmbDayOfWeek, 1, 1);
			this.tlySetDate.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlySetDate.Location = new System.Drawing.Point(176, 78);
			this.tlySetDate.Name = "tlySetDate";
			this.tlySetDate.RowCount = 2;
			this.tlySetDate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlySetDate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlySetDate.Size = new System.Drawing.Size(389, 52);
			this.tlySetDate.TabIndex = 4;
			// 
			// chkCurrentDate
			// 
			this.chkCurrentDate.AutoSize = true;
			this.chkCurrentDate.Location = new System.Drawing.Point(3, 3);
			this.chkCurrentDate.Name = "chkCurrentDate";
			this.chkCurrentDate.Size = new System.Drawing.Size(86, 17);
			this.chkCurrentDate.TabIndex = 0;
			this.chkCurrentDate.Text = "Current Date";
			this.chkCurrentDate.UseVisualStyleBackColor = true;
			this.chkCurrentDate.CheckedChanged += new System.EventHandler(this.chkCurrentDate_CheckedChanged);
			// 
			// mtxDate
			// 
			this.mtxDate.Location = new System.Drawing.Point(3, 29);
			this.mtxDate.Mask = "00/00/00";
			this.mtxDate.Name = "mtxDate";
			this.mtxDate.Size = new System.Drawing.Size(86, 20);
			this.mtxDate.TabIndex = 1;
			// 
			// cmbDayOfWeek
			// 
			this.cmbDayOfWeek.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDayOfWeek.FormattingEnabled = true;
			this.cmbDayOfWeek.Location = new System.Drawing.Point(197, 29);
			this.cmbDayOfWeek.Name = "cmbDayOfWeek";
			this.cmbDayOfWeek.Size = new System.Drawing.Size(123, 21);
			this.cmbDayOfWeek.TabIndex = 2;
			// 
			// optMonitoring
			// 
			this.optMonitoring.AutoSize = true;
			this.optMonitoring.Location = new System.Drawing.Point(3, 136);
			this.optMonitoring.Name = "optMonitoring";
			this.optMonitoring.Size = new System.Drawing.Size(74, 17);
			this.optMonitoring.TabIndex = 5;
			this.optMonitoring.TabStop = true;
			this.optMonitoring.Text = "Monitoring";
			this.optMonitoring.UseVisualStyleBackColor = true;
			this.optMonitoring.CheckedChanged += new System.EventHandler(this.optMonitoring_CheckedChanged);
			// 
			// tlyMonitoring
			// 
			this.tlyMonitoring.ColumnCount = 1;
			this.tlyMonitoring.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlyMonitoring.Controls.Add(this.optMonitoringOff, 0, 1);
			this.tlyMonitoring.Controls.Add(this.optMonitoringOn, 0, 0);
			this.tlyMonitoring.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlyMonitoring.Location = new System.Drawing.Point(176, 136);
			this.tlyMonitoring.Name = "tlyMonitoring";
			this.tlyMonitoring.RowCount = 2;
			this.tlyMonitoring.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlyMonitoring.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlyMonitoring.Size = new System.Drawing.Size(389, 53);
			this.tlyMonitoring.TabIndex = 6;
			// 
			// optMonitoringOff
			// 
			this.optMonitoringOff.AutoSize = true;
			this.optMonitoringOff.Location = new System.Drawing.Point(3, 29);
			this.optMonitoringOff.Name = "optMonitoringOff";
			this.optMonitoringOff.Size = new System.Drawing.Size(39, 17);
			this.optMonitoringOff.TabIndex = 1;
			this.optMonitoringOff.TabStop = true;
			this.optMonitoringOff.Text = "Off";
			this.optMonitoringOff.UseVisualStyleBackColor = true;
			// 
			// optMonitoringOn
			// 
			this.optMonitoringOn.AutoSize = true;
			this.optMonitoringOn.Location = new System.Drawing.Point(3, 3);
			this.optMonitoringOn.Name = "optMonitoringOn";
			this.optMonitoringOn.Size = new System.Drawing.Size(39, 17);
			this.optMonitoringOn.TabIndex = 0;
			this.optMonitoringOn.TabStop = true;
			this.optMonitoringOn.Text = "On";
			this.optMonitoringOn.UseVisualStyleBackColor = true;
			// 
			// pagCommandDumping
			// 
			this.pagCommandDumping.Controls.Add(this.tableLayoutPanel3);
			this.pagCommandDumping.Location = new System.Drawing.Point(4, 22);
			this.pagCommandDumping.Name = "pagCommandDumping";
			this.pagCommandDumping.Size = new System.Drawing.Size(574, 226);
			this.pagCommandDumping.TabIndex = 2;
			this.pagCommandDumping.Text = "Dumping";
			this.pagCommandDumping.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.ColumnCount = 2;
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32.22222F));
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 67.77778F));
			this.tableLayoutPanel3.Controls.Add(this.optDumping, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.optResetMemory, 0, 1);
			this.tableLayoutPanel3.Controls.Add(this.tlyDumping, 1, 0);
			this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 3;
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 53.25444F));
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 46.74556F));
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 56F));
			this.tableLayoutPanel3.Size = new System.Drawing.Size(574, 226);
			this.tableLayoutPanel3.TabIndex = 0;
			// 
			// optDumping
			// 
			this.optDumping.AutoSize = true;
			this.optDumping.Location = new System.Drawing.Point(3, 3);
			this.optDumping.Name = "optDumping";
			this.optDumping.Size = new System.Drawing.Size(130, 17);
			this.optDumping.TabIndex = 0;
			this.optDumping.TabStop = true;
			this.optDumping.Text = "Dump Device Memory";
			this.optDumping.UseVisualStyleBackColor = true;
			this.optDumping.CheckedChanged += new System.EventHandler(this.optDumping_CheckedChanged);
			// 
			// optResetMemory
			// 
			this.optResetMemory.AutoSize = true;
			this.optResetMemory.Location = new System.Drawing.Point(3, 93);
			this.optResetMemory.Name = "optResetMemory";
			this.optResetMemory.Size = new System.Drawing.Size(93, 17);
			this.optResetMemory.TabIndex = 1;
			this.optResetMemory.TabStop = true;
			this.optResetMemory.Text = "Memory Reset";
			this.optResetMemory.UseVisualStyleBackColor = true;
			this.optResetMemory.CheckedChanged += new System.EventHandler(this.optResetMemory_CheckedChanged);
			// 
			// tlyDumping
			// 
			this.tlyDumping.ColumnCount = 2;
			this.tlyDumping.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 44.54829F));
			this.tlyDumping.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55.45171F));
			this.tlyDumping.Controls.Add(this.chkRestoreToFile, 0, 0);
			this.tlyDumping.Controls.Add(this.chkAppendNewRecord, 1, 0);
			this.tlyDumping.Controls.Add(this.chkDumpWholeMemory, 0, 1);
			this.tlyDumping.Controls.Add(this.tableLayoutPanel4, 0, 2);
			this.tlyDumping.Controls.Add(this.tableLayoutPanel5, 1, 2);
			this.tlyDumping.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlyDumping.Location = new System.Drawing.Point(187, 3);
			this.tlyDumping.Name = "tlyDumping";
			this.tlyDumping.RowCount = 3;
			this.tlyDumping.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlyDumping.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
			this.tlyDumping.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlyDumping.Size = new System.Drawing.Size(384, 84);
			this.tlyDumping.TabIndex = 2;
			// 
			// chkRestoreToFile
			// 
			this.chkRestoreToFile.AutoSize = true;
			this.chkRestoreToFile.Location = new System.Drawing.Point(3, 3);
			this.chkRestoreToFile.Name = "chkRestoreToFile";
			this.chkRestoreToFile.Size = new System.Drawing.Size(98, 17);
			this.chkRestoreToFile.TabIndex = 0;
			this.chkRestoreToFile.Text = "Restore To File";
			this.chkRestoreToFile.UseVisualStyleBackColor = true;
			this.chkRestoreToFile.CheckedChanged += new System.EventHandler(this.chkRestoreToFile_CheckedChanged);
			// 
			// chkAppendNewRecord
			// 
			this.chkAppendNewRecord.AutoSize = true;
			this.chkAppendNewRecord.Location = new System.Drawing.Point(174, 3);
			this.chkAppendNewRecord.Name = "chkAppendNewRecord";
			this.chkAppendNewRecord.Size = new System.Drawing.Size(126, 17);
			this.chkAppendNewRecord.TabIndex = 1;
			this.chkAppendNewRecord.Text = "Append New Record";
			this.chkAppendNewRecord.UseVisualStyleBackColor = true;
			// 
			// chkDumpWholeMemory
			// 
			this.chkDumpWholeMemory.AutoSize = true;
			this.chkDumpWholeMemory.Location = new System.Drawing.Point(3, 32);
			this.chkDumpWholeMemory.Name = "chkDumpWholeMemory";
			this.chkDumpWholeMemory.Size = new System.Drawing.Size(128, 17);
			this.chkDumpWholeMemory.TabIndex = 4;
			this.chkDumpWholeMemory.Text = "Dump Whole Memory";
			this.chkDumpWholeMemory.UseVisualStyleBackColor = true;
			this.chkDumpWholeMemory.CheckedChanged += new System.EventHandler(this.chkDumpWholeMemory_CheckedChanged);
			// 
			// tableLayoutPanel4
			// 
			this.tableLayoutPanel4.ColumnCount = 2;
			this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel4.Controls.Add(this.mtxDateFrom, 1, 0);
			this.tableLayoutPanel4.Controls.Add(this.lblDateFrom, 0, 0);
			this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel4.Location = new System.Drawing.Point(3, 57);
			this.tableLayoutPanel4.Name = "tableLayoutPanel4";
			this.tableLayoutPanel4.RowCount = 1;
			this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel4.Size = new System.Drawing.Size(165, 24);
			this.tableLayoutPanel4.TabIndex = 5;
			// 
			// mtxDateFrom
			// 
			this.mtxDateFrom.Location = new System.Drawing.Point(85, 3);
			this.mtxDateFrom.Mask = "00/00/00";
			this.mtxDateFrom.Name = "mtxDateFrom";
			this.mtxDateFrom.Size = new System.Drawing.Size(62, 20);
			this.mtxDateFrom.TabIndex = 2;
			// 
			// lblDateFrom
			// 
			this.lblDateFrom.AutoSize = true;
			this.lblDateFrom.Location = new System.Drawing.Point(3, 0);
			this.lblDateFrom.Name = "lblDateFrom";
			this.lblDateFrom.Size = new System.Drawing.Size(56, 13);
			this.lblDateFrom.TabIndex = 3;
			this.lblDateFrom.Text = "From Date";
			// 
			// tableLayoutPanel5
			// 
			this.tableLayoutPanel5.ColumnCount = 2;
			this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 38.72832F));
			this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 61.27168F));
			this.tableLayoutPanel5.Controls.Add(this.mtxDateTo, 1, 0);
			this.tableLayoutPanel5.Controls.Add(this.lblDateTo, 0, 0);
			this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel5.Location = new System.Drawing.Point(174, 57);
			this.tableLayoutPanel5.Name = "tableLayoutPanel5";
			this.tableLayoutPanel5.RowCount = 1;
			this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel5.Size = new System.Drawing.Size(207, 24);
			this.tableLayoutPanel5.TabIndex = 6;
			// 
			// mtxDateTo
			// 
			this.mtxDateTo.Location = new System.Drawing.Point(83, 3);
			this.mtxDateTo.Mask = "00/00/00";
			this.mtxDateTo.Name = "mtxDateTo";
			this.mtxDateTo.Size = new System.Drawing.Size(62, 20);
			this.mtxDateTo.TabIndex = 3;
			// 
			// lblDateTo
			// 
			this.lblDateTo.AutoSize = true;
			this.lblDateTo.Location = new System.Drawing.Point(3, 0);
			this.lblDateTo.Name = "lblDateTo";
			this.lblDateTo.Size = new System.Drawing.Size(46, 13);
			this.lblDateTo.TabIndex = 4;
			this.lblDateTo.Text = "To Date";
			// 
			// pagCommandSendMessage
			// 
			this.pagCommandSendMessage.Controls.Add(this.tableLayoutPanel6);
			this.pagCommandSendMessage.Location = new System.Drawing.Point(4, 22);
			this.pagCommandSendMessage.Name = "pagCommandSendMessage";
			this.pagCommandSendMessage.Size = new System.Drawing.Size(574, 226);
			this.pagCommandSendMessage.TabIndex = 3;
			this.pagCommandSendMessage.Text = "Send Message";
			this.pagCommandSendMessage.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel6
			// 
			this.tableLayoutPanel6.ColumnCount = 4;
			this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30.25F));
			this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 69.75F));
			this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 85F));
			this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 89F));
			this.tableLayoutPanel6.Controls.Add(this.lblSendMessageSecondLine1, 0, 3);
			this.tableLayoutPanel6.Controls.Add(this.txtSendMessageSecondLine, 1, 3);
			this.tableLayoutPanel6.Controls.Add(this.lblSendMessageFirstLine1, 0, 2);
			this.tableLayoutPanel6.Controls.Add(this.lblSendMessageCardNumber, 0, 1);
			this.tableLayoutPanel6.Controls.Add(this.mtxSendMessageCardNumber, 1, 1);
			this.tableLayoutPanel6.Controls.Add(this.txtSendMessageFirstLine, 1, 2);
			this.tableLayoutPanel6.Controls.Add(this.btnFirstLineRTLM, 2, 2);
			this.tableLayoutPanel6.Controls.Add(this.btnFirstLineLTRM, 3, 2);
			this.tableLayoutPanel6.Controls.Add(this.btnSecondLineRTLM, 2, 3);
			this.tableLayoutPanel6.Controls.Add(this.btnSecondLineLTRM, 3, 3);
			this.tableLayoutPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel6.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel6.Name = "tableLayoutPanel6";
			this.tableLayoutPanel6.RowCount = 5;
			this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 13F));
			this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 47.69231F));
			this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 52.30769F));
			this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 89F));
			this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 58F));
			this.tableLayoutPanel6.Size = new System.Drawing.Size(574, 226);
			this.tableLayoutPanel6.TabIndex = 0;
			// 
			// lblSendMessageSecondLine1
			// 
			this.lblSendMessageSecondLine1.AutoSize = true;
			this.lblSendMessageSecondLine1.Location = new System.Drawing.Point(3, 78);
			this.lblSendMessageSecondLine1.Name = "lblSendMessageSecondLine1";
			this.lblSendMessageSecondLine1.Size = new System.Drawing.Size(67, 13);
			this.lblSendMessageSecondLine1.TabIndex = 3;
			this.lblSendMessageSecondLine1.Text = "Second Line";
			// 
			// txtSendMessageSecondLine
			// 
			this.txtSendMessageSecondLine.Location = new System.Drawing.Point(124, 81);
			this.txtSendMessageSecondLine.MaxLength = 15;
			this.txtSendMessageSecondLine.Name = "txtSendMessageSecondLine";
			this.txtSendMessageSecondLine.Size = new System.Drawing.Size(260, 20);
			this.txtSendMessageSecondLine.TabIndex = 2;
			// 
			// lblSendMessageFirstLine1
			// 
			this.lblSendMessageFirstLine1.AutoSize = true;
			this.lblSendMessageFirstLine1.Location = new System.Drawing.Point(3, 44);
			this.lblSendMessageFirstLine1.Name = "lblSendMessageFirstLine1";
			this.lblSendMessageFirstLine1.Size = new System.Drawing.Size(49, 13);
			this.lblSendMessageFirstLine1.TabIndex = 2;
			this.lblSendMessageFirstLine1.Text = "First Line";
			// 
			// lblSendMessageCardNumber
			// 
			this.lblSendMessageCardNumber.AutoSize = true;
			this.lblSendMessageCardNumber.Location = new System.Drawing.Point(3, 13);
			this.lblSendMessageCardNumber.Name = "lblSendMessageCardNumber";
			this.lblSendMessageCardNumber.Size = new System.Drawing.Size(69, 13);
			this.lblSendMessageCardNumber.TabIndex = 1;
			this.lblSendMessageCardNumber.Text = "Card Number";
			// 
			// mtxSendMessageCardNumber
			// 
			this.mtxSendMessageCardNumber.Location = new System.Drawing.Point(124, 16);
			this.mtxSendMessageCardNumber.Mask = "9999";
			this.mtxSendMessageCardNumber.Name = "mtxSendMessageCardNumber";
			this.mtxSendMessageCardNumber.Size = new System.Drawing.Size(61, 20);
			this.mtxSendMessageCardNumber.TabIndex = 0;
			// 
			// txtSendMessageFirstLine
			// 
			this.txtSendMessageFirstLine.Location = new System.Drawing.Point(124, 47);
			this.txtSendMessageFirstLine.MaxLength = 16;
			this.txtSendMessageFirstLine.Name = "txtSendMessageFirstLine";
			this.txtSendMessageFirstLine.Size = new System.Drawing.Size(260, 20);
			this.txtSendMessageFirstLine.TabIndex = 1;
			// 
			// btnFirstLineRTLM
			// 
			this.btnFirstLineRTLM.Location = new System.Drawing.Point(403, 47);
			this.btnFirstLineRTLM.Name = "btnFirstLineRTLM";
			this.btnFirstLineRTLM.Size = new System.Drawing.Size(79, 24);
			this.btnFirstLineRTLM.TabIndex = 4;
			this.btnFirstLineRTLM.Text = "RTL Mark";
			this.btnFirstLineRTLM.UseVisualStyleBackColor = true;
			this.btnFirstLineRTLM.Click += new System.EventHandler(this.btnFirstLineRTLM_Click);
			// 
			// btnFirstLineLTRM
			// 
			this.btnFirstLineLTRM.Location = new System.Drawing.Point(488, 47);
			this.btnFirstLineLTRM.Name = "btnFirstLineLTRM";
			this.btnFirstLineLTRM.Size = new System.Drawing.Size(79, 24);
			this.btnFirstLineLTRM.TabIndex = 5;
			this.btnFirstLineLTRM.Text = "LTR Mark";
			this.btnFirstLineLTRM.UseVisualStyleBackColor = true;
			this.btnFirstLineLTRM.Click += new System.EventHandler(this.btnFirstLineLTRM_Click);
			// 
			// btnSecondLineRTLM
			// 
			this.btnSecondLineRTLM.Location = new System.Drawing.Point(403, 81);
			this.btnSecondLineRTLM.Name = "btnSecondLineRTLM";
			this.btnSecondLineRTLM.Size = new System.Drawing.Size(79, 24);
			this.btnSecondLineRTLM.TabIndex = 6;
			this.btnSecondLineRTLM.Text = "RTL Mark";
			this.btnSecondLineRTLM.UseVisualStyleBackColor = true;
			this.btnSecondLineRTLM.Click += new System.EventHandler(this.btnSecondLineRTLM_Click);
			// 
			// btnSecondLineLTRM
			// 
			this.btnSecondLineLTRM.Location = new System.Drawing.Point(488, 81);
			this.btnSecondLineLTRM.Name = "btnSecondLineLTRM";
			this.btnSecondLineLTRM.Size = new System.Drawing.Size(79, 24);
			this.btnSecondLineLTRM.TabIndex = 7;
			this.btnSecondLineLTRM.Text = "LTR Mark";
			this.btnSecondLineLTRM.UseVisualStyleBackColor = true;
			this.btnSecondLineLTRM.Click += new System.EventHandler(this.btnSecondLineLTRM_Click);
			// 
			// pagCommandCards
			// 
			this.pagCommandCards.Controls.Add(this.tableLayoutPanel7);
			this.pagCommandCards.Location = new System.Drawing.Point(4, 22);
			this.pagCommandCards.Name = "pagCommandCards";
			this.pagCommandCards.Size = new System.Drawing.Size(574, 226);
			this.pagCommandCards.TabIndex = 4;
			this.pagCommandCards.Text = "Cards";
			this.pagCommandCards.UseVisualStyleBackColor = true;
			// 
			// pagCommandSecurity
			// 
			this.pagCommandSecurity.Controls.Add(this.tableLayoutPanel8);
			this.pagCommandSecurity.Location = new System.Drawing.Point(4, 22);
			this.pagCommandSecurity.Name = "pagCommandSecurity";
			this.pagCommandSecurity.Size = new System.Drawing.Size(574, 226);
			this.pagCommandSecurity.TabIndex = 5;
			this.pagCommandSecurity.Text = "Security";
			this.pagCommandSecurity.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel7
			// 
			this.tableLayoutPanel7.AutoSize = true;
			this.tableLayoutPanel7.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel7.ColumnCount = 2;
			this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 19.86063F));
			this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 80.13937F));
			this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel7.Controls.Add(this.optCardsAddCard, 0, 1);
			this.tableLayoutPanel7.Controls.Add(this.optCardsDeleteCard, 1, 1);
			this.tableLayoutPanel7.Controls.Add(this.mtxCardsCardNumber, 1, 2);
			this.tableLayoutPanel7.Controls.Add(this.lblCardsCardNumber, 0, 2);
			this.tableLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel7.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel7.Name = "tableLayoutPanel7";
			this.tableLayoutPanel7.RowCount = 4;
			this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 12F));
			this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15.08876F));
			this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 51.47929F));
			this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.43195F));
			this.tableLayoutPanel7.Size = new System.Drawing.Size(574, 226);
			this.tableLayoutPanel7.TabIndex = 0;
			// 
			// optCardsAddCard
			// 
			this.optCardsAddCard.AutoSize = true;
			this.optCardsAddCard.Location = new System.Drawing.Point(3, 15);
			this.optCardsAddCard.Name = "optCardsAddCard";
			this.optCardsAddCard.Size = new System.Drawing.Size(69, 17);
			this.optCardsAddCard.TabIndex = 0;
			this.optCardsAddCard.TabStop = true;
			this.optCardsAddCard.Text = "&Add Card";
			this.optCardsAddCard.UseVisualStyleBackColor = true;
			// 
			// optCardsDeleteCard
			// 
			this.optCardsDeleteCard.AutoSize = true;
			this.optCardsDeleteCard.Location = new System.Drawing.Point(117, 15);
			this.optCardsDeleteCard.Name = "optCardsDeleteCard";
			this.optCardsDeleteCard.Size = new System.Drawing.Size(81, 17);
			this.optCardsDeleteCard.TabIndex = 1;
			this.optCardsDeleteCard.TabStop = true;
			this.optCardsDeleteCard.Text = "&Delete Card";
			this.optCardsDeleteCard.UseVisualStyleBackColor = true;
			// 
			// mtxCardsCardNumber
			// 
			this.mtxCardsCardNumber.Location = new System.Drawing.Point(117, 47);
			this.mtxCardsCardNumber.Mask = "0000";
			this.mtxCardsCardNumber.Name = "mtxCardsCardNumber";
			this.mtxCardsCardNumber.Size = new System.Drawing.Size(46, 20);
			this.mtxCardsCardNumber.TabIndex = 2;
			// 
			// lblCardsCardNumber
			// 
			this.lblCardsCardNumber.AutoSize = true;
			this.lblCardsCardNumber.Location = new System.Drawing.Point(3, 44);
			this.lblCardsCardNumber.Name = "lblCardsCardNumber";
			this.lblCardsCardNumber.Size = new System.Drawing.Size(69, 13);
			this.lblCardsCardNumber.TabIndex = 3;
			this.lblCardsCardNumber.Text = "Card Number";
			// 
			// tableLayoutPanel8
			// 
			this.tableLayoutPanel8.ColumnCount = 2;
			this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 13.24042F));
			this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 86.75958F));
			this.tableLayoutPanel8.Controls.Add(this.lblSecurityPassword, 0, 1);
			this.tableLayoutPanel8.Controls.Add(this.mtxSecurityPassword, 1, 1);
			this.tableLayoutPanel8.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel8.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel8.Name = "tableLayoutPanel8";
			this.tableLayoutPanel8.RowCount = 3;
			this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 12F));
			this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.81416F));
			this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 83.18584F));
			this.tableLayoutPanel8.Size = new System.Drawing.Size(574, 226);
			this.tableLayoutPanel8.TabIndex = 0;
			// 
			// lblSecurityPassword
			// 
			this.lblSecurityPassword.AutoSize = true;
			this.lblSecurityPassword.Location = new System.Drawing.Point(3, 12);
			this.lblSecurityPassword.Name = "lblSecurityPassword";
			this.lblSecurityPassword.Size = new System.Drawing.Size(53, 13);
			this.lblSecurityPassword.TabIndex = 0;
			this.lblSecurityPassword.Text = "Password";
			// 
			// mtxSecurityPassword
			// 
			this.mtxSecurityPassword.Location = new System.Drawing.Point(79, 15);
			this.mtxSecurityPassword.Mask = "00000000";
			this.mtxSecurityPassword.Name = "mtxSecurityPassword";
			this.mtxSecurityPassword.Size = new System.Drawing.Size(73, 20);
			this.mtxSecurityPassword.TabIndex = 1;
			// 
			// frmCommands
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(606, 339);
			this.ControlBox = false;
			this.Controls.Add(this.toolStripContainer1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCommands";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Commands";
			this.Load += new System.EventHandler(this.frmCommands_Load);
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.tabCommand.ResumeLayout(false);
			this.pagCommandGeneral.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tlySetTime.ResumeLayout(false);
			this.tlySetTime.PerformLayout();
			this.tlySetDate.ResumeLayout(false);
			this.tlySetDate.PerformLayout();
			this.tlyMonitoring.ResumeLayout(false);
			this.tlyMonitoring.PerformLayout();
			this.pagCommandDumping.ResumeLayout(false);
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.tlyDumping.ResumeLayout(false);
			this.tlyDumping.PerformLayout();
			this.tableLayoutPanel4.ResumeLayout(false);
			this.tableLayoutPanel4.PerformLayout();
			this.tableLayoutPanel5.ResumeLayout(false);
			this.tableLayoutPanel5.PerformLayout();
			this.pagCommandSendMessage.ResumeLayout(false);
			this.tableLayoutPanel6.ResumeLayout(false);
			this.tableLayoutPanel6.PerformLayout();
			this.pagCommandCards.ResumeLayout(false);
			this.pagCommandCards.PerformLayout();
			this.pagCommandSecurity.ResumeLayout(false);
			this.tableLayoutPanel7.ResumeLayout(false);
			this.tableLayoutPanel7.PerformLayout();
			this.tableLayoutPanel8.ResumeLayout(false);
			this.tableLayoutPanel8.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
