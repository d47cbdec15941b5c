/*
 * Drives the BradaLin client form end to end against CDeviceServer, a fake device server started
 * in the test with "id=name" pairs for its devices. CFormDriver finds controls by name, waits for
 * conditions with a failure message, answers each modal dialog through the handler set in OnDialog
 * and collects shown messages in lMessages. Each test writes the connection file beside the
 * program with the server's port, opens frmMain, waits for the device list, then works menus,
 * buttons and console commands and checks the replies in the response pane or the files written.
 * In finally the form is closed and every file the test made is deleted.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BradaLin;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Same collection as the agent tests, which also write into Application.StartupPath, so xUnit
    /// runs these one at a time with them.
    /// </summary>
    [Collection("StartupPath")]
    public class BradaLinTests
    {
        /// <summary>
        /// Starts frmMain as Program.Main does, with the client settings pointing at the server,
        /// and waits for its device list.
        /// </summary>
        private static Form StartProgram(CFormDriver _CFormDriver, CDeviceServer _CDeviceServer)
        {
            // Only the port is set; the form is built after the file is written, so the connection
            // it opens goes to this server.
            CClientConnectionProperties _CClientConnectionProperties = new CClientConnectionProperties();
            _CClientConnectionProperties.usServerPort = _CDeviceServer.usPort;
            Assert.True(new CConnectionProperty().WriteClientConnectionPropertyFile(Application.StartupPath, _CClientConnectionProperties));

            frmMain _frmMain = new frmMain();
            _frmMain.Show();
            CheckedListBox lstDeviceList = CFormDriver.Control<CheckedListBox>(_frmMain, "lstDeviceList");
            // Every caller passes a server with two devices; a server with another count would
            // make this wait fail.
            _CFormDriver.WaitUntil(() => lstDeviceList.Items.Count == 2, "The device list did not come.");
            return _frmMain;
        }

        private static void CloseProgram(Form _frmMain)
        {
            _frmMain.Close();
            _frmMain.Dispose();
            // Removing the connection file keeps this test's port from being read by a later test.
            File.Delete(Path.Combine(Application.StartupPath, CConnectionProperty.sFileName));
        }

        /// <summary>
        /// Types the command on the console's last line and presses Run.
        /// </summary>
        private static void RunCommand(Form _frmMain, string sCommand)
        {
            TextBox txtCommand = CFormDriver.Control<TextBox>(_frmMain, "txtCommand");
            // Mono's text box ends a typed line with "\n" alone.
            txtCommand.Text += "\n" + sCommand;
            CFormDriver.Control<Button>(_frmMain, "btnRun").PerformClick();
        }

        [Fact]
        public void ProgramConnectsAndListsTheDevices()
        {
            using (CFormDriver _CFormDriver = new CFormDriver())
            using (CDeviceServer _CDeviceServer = new CDeviceServer("1024=Gate1", "1025=Gate2"))
            {
                Form _frmMain = StartProgram(_CFormDriver, _CDeviceServer);
                try
                {
                    CheckedListBox lstDeviceList = CFormDriver.Control<CheckedListBox>(_frmMain, "lstDeviceList");
                    // The list holds the names after "=" in the order the server was given them,
                    // not the numeric ids.
                    Assert.Equal(new[] { "Gate1", "Gate2" }, lstDeviceList.Items.Cast<string>().ToArray());
                    // Contains is case-sensitive, so a "Disconnected" status would not satisfy
                    // this check for "Connected".
                    Assert.Contains("Connected", CFormDriver.Control<ToolStripStatusLabel>(_frmMain, "stsMainConnectionStatusMessage").Text);
                }
                finally
                {
                    CloseProgram(_frmMain);
                }
            }
        }

        [Fact]
        public void ConsoleCommandsReachTheCheckedDevicesAndTheirRepliesShow()
        {
            CultureInfo ciCulture = Thread.CurrentThread.CurrentCulture;
            // Fixes the culture the form runs under, so the results do not depend on the machine's
            // settings; the old culture is put back in finally.
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
            using (CFormDriver _CFormDriver = new CFormDriver())
            using (CDeviceServer _CDeviceServer = new CDeviceServer("1024=Gate1", "1025=Gate2"))
            {
                Form _frmMain = StartProgram(_CFormDriver, _CDeviceServer);
                try
                {
                    CheckedListBox lstDeviceList = CFormDriver.Control<CheckedListBox>(_frmMain, "lstDeviceList");
                    RichTextBox rtxResponse = CFormDriver.Control<RichTextBox>(_frmMain, "rtxResponse");
                    // Only the first device, Gate1, is checked, so every command until Gate2 is
                    // checked below must be answered by Gate1 alone.
                    lstDeviceList.SetItemChecked(0, true);

                    Action<string, string> Expect = (sCommand, sReply) =>
                    {
                        RunCommand(_frmMain, sCommand);
                        _CFormDriver.WaitUntil(() => rtxResponse.Text.Contains(sReply), "'" + sCommand + "' did not show '" + sReply + "':\n" + rtxResponse.Text);
                    };
                    Expect("test", "[[[ Gate1 ]]] Connection test OK");
                    Expect("time 12:30:05", "[[[ Gate1 ]]] Time set to 12:30:05");
                    PersianCalendar pcCalendar = new PersianCalendar();
                    // The date command sets today's date in the Persian calendar as yy/mm/dd, the
                    // year taken modulo 100 and every part padded to two digits, so a year ending
                    // in 05, month 7 and day 9 give "05/07/09".
                    Expect("date", "[[[ Gate1 ]]] Date set to " + (pcCalendar.GetYear(DateTime.Now) % 100).ToString("00") + "/" + pcCalendar.GetMonth(DateTime.Now).ToString("00") + "/" + pcCalendar.GetDayOfMonth(DateTime.Now).ToString("00"));
                    Expect("add 1234", "[[[ Gate1 ]]] Card 1234 added");
                    Expect("del 1234", "[[[ Gate1 ]]] Card 1234 deleted");
                    // The second delete of the same card is refused by the server, and the reply
                    // says so instead of "deleted".
                    Expect("del 1234", "[[[ Gate1 ]]] Command 29 refused");
                    Expect("pass 1234", "[[[ Gate1 ]]] Password set");
                    Expect("mess 1000 'Hello' 'World'", "[[[ Gate1 ]]] Message shown to card 1000");
                    Expect("mon /off", "[[[ Gate1 ]]] Monitoring off");
                    Expect("reset", "[[[ Gate1 ]]] Memory cleared");
                    Assert.DoesNotContain("Gate2", rtxResponse.Text);

                    // From here both devices are checked, so "mon /on" reaches both; the wait only
                    // needs Gate2's line.
                    lstDeviceList.SetItemChecked(1, true);
                    Expect("mon /on", "[[[ Gate2 ]]] Monitoring on");
                    // The fake server reports a swipe of card 98765 at device 1025, which is
                    // Gate2; with monitoring on, it shows as a pane line opening with the device
                    // name and the card number.
                    _CDeviceServer.Swipe(1025, 98765, "out");
                    _CFormDriver.WaitUntil(() => rtxResponse.Text.Contains("[[[ Gate2 ]]] 98765,\""), "The swipe did not show.");

                    RunCommand(_frmMain, "help");
                    // Help goes into the command box, not the response pane; more than 40
                    // characters is taken as proof it came.
                    _CFormDriver.WaitUntil(() => CFormDriver.Control<TextBox>(_frmMain, "txtCommand").Text.Length > 40, "Help did not show.");
                    RunCommand(_frmMain, "clear /c");
                    // Checked right after the click, with no wait: "clear /c" empties the command
                    // box itself, the typed line included.
                    Assert.Equal("", CFormDriver.Control<TextBox>(_frmMain, "txtCommand").Text);

                    RunCommand(_frmMain, "opendoor");
                    RunCommand(_frmMain, "add x");
                    // "pass 1234" was accepted above, but this longer form of the same number is
                    // rejected as parameters.
                    RunCommand(_frmMain, "pass 000001234");
                    // Each of the three bad lines shows one message, and the equality below relies
                    // on lMessages keeping the order the lines were run.
                    _CFormDriver.WaitUntil(() => _CFormDriver.lMessages.Count == 3, "No message was shown.");
                    Assert.Equal(new[] { "Invalid command.", "Invalid parameters.", "Invalid parameters." }, _CFormDriver.lMessages);
                }
                finally
                {
                    CloseProgram(_frmMain);
                    Thread.CurrentThread.CurrentCulture = ciCulture;
                }
            }
        }

        [Fact]
        public void ConnectionPropertyDialogSetsTheServerThatConnectUses()
        {
            using (CFormDriver _CFormDriver = new CFormDriver())
            using (CDeviceServer _CDeviceServer = new CDeviceServer("1024=Gate1", "1025=Gate2"))
            using (CDeviceServer _CDeviceServerOther = new CDeviceServer("1030=Door"))
            {
                Form _frmMain = StartProgram(_CFormDriver, _CDeviceServer);
                try
                {
                    ToolStripStatusLabel stsConnection = CFormDriver.Control<ToolStripStatusLabel>(_frmMain, "stsMainConnectionStatusMessage");
                    // Disconnects first so the new server settings are only used on the next
                    // connect.
                    CFormDriver.Control<ToolStripMenuItem>(_frmMain, "mnuMainClientDisconnect").PerformClick();
                    // EndsWith is case-sensitive, so "Disconnected" meets this wait while the
                    // later check for "Connected" can not be met by it.
                    _CFormDriver.WaitUntil(() => stsConnection.Text.EndsWith("Disconnected"), "It did not disconnect.");

                    // The handler is set before the menu click because the dialog is modal: the
                    // click returns only after the handler has pressed OK.
                    _CFormDriver.OnDialog = frmDialog =>
                    {
                        Assert.IsType<frmConnectionProperty>(frmDialog);
                        ((frmConnectionProperty)frmDialog).ServerIP = "127.0.0.1";
                        ((frmConnectionProperty)frmDialog).ServerPort = _CDeviceServerOther.usPort;
                        CFormDriver.Control<Button>(frmDialog, "btnOk").PerformClick();
                    };
                    CFormDriver.Control<ToolStripMenuItem>(_frmMain, "mnuMainClientConnectionProperty").PerformClick();

                    CClientConnectionProperties _CClientConnectionProperties = new CClientConnectionProperties();
                    // Read back at once, since OK has already written the new port to the
                    // connection file.
                    Assert.True(new CConnectionProperty().ReadClientConnectionPropertyFile(Application.StartupPath, _CClientConnectionProperties));
                    Assert.Equal(_CDeviceServerOther.usPort, _CClientConnectionProperties.usServerPort);

                    CFormDriver.Control<ToolStripMenuItem>(_frmMain, "mnuMainClientConnect").PerformClick();
                    CheckedListBox lstDeviceList = CFormDriver.Control<CheckedListBox>(_frmMain, "lstDeviceList");
                    // The other server has one device, "Door", so seeing it alone in the list
                    // proves the connect used the new settings.
                    _CFormDriver.WaitUntil(() => lstDeviceList.Items.Count == 1 && (string)lstDeviceList.Items[0] == "Door", "It did not connect to the other server.");
                    Assert.EndsWith("Connected", stsConnection.Text);
                }
                finally
                {
                    CloseProgram(_frmMain);
                }
            }
        }

        [Fact]
        public void DeviceListButtonsGetTheListAndTheClientIDAndCheckTheDevices()
        {
            using (CFormDriver _CFormDriver = new CFormDriver())
            using (CDeviceServer _CDeviceServer = new CDeviceServer("1024=Gate1", "1025=Gate2"))
            {
                Form _frmMain = StartProgram(_CFormDriver, _CDeviceServer);
                try
                {
                    CheckedListBox lstDeviceList = CFormDriver.Control<CheckedListBox>(_frmMain, "lstDeviceList");
                    ToolStripStatusLabel stsMessage = CFormDriver.Control<ToolStripStatusLabel>(_frmMain, "stsMainMessage");

                    CFormDriver.Control<ToolStripButton>(_frmMain, "tlbDeviceListPingThisClient").PerformClick();
                    // The fake server gives this client the ID 1; it arrives after the click and
                    // shows in the status message.
                    _CFormDriver.WaitUntil(() => stsMessage.Text == "Client ID is 1", "No client ID: " + stsMessage.Text);

                    CFormDriver.Control<ToolStripButton>(_frmMain, "tlbDeviceListSelectAll").PerformClick();
                    // Select all and deselect all act on the list at once, so these checks need no
                    // wait.
                    Assert.Equal(2, lstDeviceList.CheckedItems.Count);
                    CFormDriver.Control<ToolStripButton>(_frmMain, "tlbDeviceListDeselectAll").PerformClick();
                    Assert.Empty(lstDeviceList.CheckedItems);

                    CFormDriver.Control<ToolStripButton>(_frmMain, "tlbDeviceListGet").PerformClick();
                    _CFormDriver.WaitUntil(() => stsMessage.Text == "The device list is received.", "No device list: " + stsMessage.Text);
                    Assert.Equal(new[] { "Gate1", "Gate2" }, lstDeviceList.Items.Cast<string>().ToArray());
                }
                finally
                {
                    CloseProgram(_frmMain);
                }
            }
        }

        /// <summary>
        /// A dump writes each device's records to its own file, Data_NAME.txt beside the program
        /// by default; /tofile asks for the name, /append puts every device in one file; a date
        /// range (yy/mm/dd) holds only the records it covers; a file that can not be written is
        /// told.
        /// </summary>
        [Fact]
        public void DumpWritesTheRecordsToFiles()
        {
            string sDirectory = Path.Combine(Path.GetTempPath(), "dump-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDirectory);
            string sDefaultFile = Path.Combine(Application.StartupPath, "Data_Gate1.txt");
            using (CFormDriver _CFormDriver = new CFormDriver())
            using (CDeviceServer _CDeviceServer = new CDeviceServer("1024=Gate1", "1025=Gate2"))
            {
                // The swipes happen before the program starts, so each device already holds one
                // record when it is dumped.
                _CDeviceServer.Swipe(1024, 1234, "in");
                _CDeviceServer.Swipe(1025, 98765, "out");
                Form _frmMain = StartProgram(_CFormDriver, _CDeviceServer);
                try
                {
                    CheckedListBox lstDeviceList = CFormDriver.Control<CheckedListBox>(_frmMain, "lstDeviceList");
                    RichTextBox rtxResponse = CFormDriver.Control<RichTextBox>(_frmMain, "rtxResponse");
                    // Counts pane lines holding a text; the pane keeps the replies of earlier
                    // dumps, so the waits below look for a count rather than mere presence.
                    Func<string, int> Count = sText => rtxResponse.Text.Split('\n').Count(s => s.Contains(sText));
                    PersianCalendar pcCalendar = new PersianCalendar();
                    // The record date is today in the Persian calendar as yymmdd without
                    // separators, unlike the yy/mm/dd of a command's range.
                    string sRecordDate = (pcCalendar.GetYear(DateTime.Now) % 100).ToString("00") + pcCalendar.GetMonth(DateTime.Now).ToString("00") + pcCalendar.GetDayOfMonth(DateTime.Now).ToString("00");
                    // Regex patterns, not plain text: \d{4} matches the four-digit time of the
                    // swipe, which the test can not know, and each record ends in CR LF; only the
                    // first starts with ^, so both can be joined into one pattern.
                    string sRecord1 = "^1234,\"\\d{4}\",\"" + sRecordDate + "\",\"e2\",\"Gate1\"\r\n";
                    string sRecord2 = "98765,\"\\d{4}\",\"" + sRecordDate + "\",\"eb\",\"Gate2\"\r\n";

                    lstDeviceList.SetItemChecked(0, true);
                    RunCommand(_frmMain, "dump");
                    _CFormDriver.WaitUntil(() => Count("[[[ Gate1 ]]] Records: 1, Missing: 0 - Empty: False, Date range: False") == 1, "The dump did not end:\n" + rtxResponse.Text);
                    // With the ^ and the trailing $, the default file must hold exactly Gate1's
                    // one record.
                    Assert.Matches(sRecord1 + "$", File.ReadAllText(sDefaultFile));

                    lstDeviceList.SetItemChecked(1, true);
                    // The save dialog is answered with a name without extension; the program adds
                    // ".txt", and with /append writes every checked device into that one file.
                    _CFormDriver.OnDialog = frmDialog => CFormDriver.AnswerFileDialog(frmDialog, Path.Combine(sDirectory, "gates"));
                    RunCommand(_frmMain, "dump /tofile /append");
                    _CFormDriver.WaitUntil(() => Count("[[[ Gate2 ]]] Records: 1, Missing: 0") == 1, "The dump did not end:\n" + rtxResponse.Text);
                    // The status line can come before the file is complete, so this waits until
                    // Gate2's record is in it.
                    _CFormDriver.WaitUntil(() => File.Exists(Path.Combine(sDirectory, "gates.txt")) && File.ReadAllText(Path.Combine(sDirectory, "gates.txt")).Contains("Gate2"), "The file was not written.");
                    // Gate1's record is followed by Gate2's, and nothing else is in the file.
                    Assert.Matches(sRecord1 + sRecord2 + "$", File.ReadAllText(Path.Combine(sDirectory, "gates.txt")));

                    string sToday = (pcCalendar.GetYear(DateTime.Now) % 100).ToString("00") + "/" + pcCalendar.GetMonth(DateTime.Now).ToString("00") + "/" + pcCalendar.GetDayOfMonth(DateTime.Now).ToString("00");
                    _CFormDriver.OnDialog = frmDialog => CFormDriver.AnswerFileDialog(frmDialog, Path.Combine(sDirectory, "range"));
                    // A range of today to today covers both records; without /append each device
                    // gets its own file, named from the dialog's answer plus "_" and the device
                    // name.
                    RunCommand(_frmMain, "dump " + sToday + " " + sToday + " /tofile");
                    // This is the first Gate2 line with "Date range: True", so Count gives 1 once
                    // it shows.
                    _CFormDriver.WaitUntil(() => Count("[[[ Gate2 ]]] Records: 1, Missing: 0 - Empty: False, Date range: True") == 1, "The dump did not end:\n" + rtxResponse.Text);
                    _CFormDriver.WaitUntil(() => File.Exists(Path.Combine(sDirectory, "range_Gate2.txt")), "The file was not written.");
                    Assert.Matches("^" + sRecord2 + "$", File.ReadAllText(Path.Combine(sDirectory, "range_Gate2.txt")));

                    // The range does not cover today, so each of the two checked devices reports
                    // zero records and an empty dump, giving two lines.
                    RunCommand(_frmMain, "dump 70/01/01 70/01/02");
                    _CFormDriver.WaitUntil(() => Count("Records: 0, Missing: 0 - Empty: True, Date range: True") == 2, "The dump did not end:\n" + rtxResponse.Text);

                    // A folder with the name the dump would write blocks that file, so writing
                    // Gate1's records fails.
                    Directory.CreateDirectory(Path.Combine(sDirectory, "taken_Gate1.txt"));
                    _CFormDriver.OnDialog = frmDialog => CFormDriver.AnswerFileDialog(frmDialog, Path.Combine(sDirectory, "taken"));
                    RunCommand(_frmMain, "dump /tofile");
                    // The failure is reported in a Gate1 line that names the blocked file.
                    _CFormDriver.WaitUntil(() => rtxResponse.Text.Split('\n').Any(s => s.StartsWith("[[[ Gate1 ]]] ") && s.Contains("taken_Gate1.txt")), "The failed file was not told:\n" + rtxResponse.Text);
                }
                finally
                {
                    CloseProgram(_frmMain);
                    // The default files come from the dumps run without /tofile; the temporary
                    // folder goes with everything in it.
                    File.Delete(sDefaultFile);
                    File.Delete(Path.Combine(Application.StartupPath, "Data_Gate2.txt"));
                    Directory.Delete(sDirectory, true);
                }
            }
        }

        /// <summary>
        /// The Commands dialog builds the line; the response pane's buttons clear it, save it and
        /// put the direction marks into the console.
        /// </summary>
        [Fact]
        public void CommandsDialogAndResponsePaneButtons()
        {
            string sSaved = Path.Combine(Path.GetTempPath(), "response-" + Guid.NewGuid().ToString("N") + ".rtf");
            using (CFormDriver _CFormDriver = new CFormDriver())
            using (CDeviceServer _CDeviceServer = new CDeviceServer("1024=Gate1", "1025=Gate2"))
            {
                Form _frmMain = StartProgram(_CFormDriver, _CDeviceServer);
                try
                {
                    TextBox txtCommand = CFormDriver.Control<TextBox>(_frmMain, "txtCommand");
                    RichTextBox rtxResponse = CFormDriver.Control<RichTextBox>(_frmMain, "rtxResponse");

                    _CFormDriver.OnDialog = frmDialog =>
                    {
                        TabControl tabCommand = CFormDriver.Control<TabControl>(frmDialog, "tabCommand");
                        // The dialog is filled as a user would: the Cards tab, the add option and
                        // the card number, then OK, which puts the built command into the console.
                        tabCommand.SelectedTab = CFormDriver.Control<TabPage>(frmDialog, "pagCommandCards");
                        CFormDriver.Control<RadioButton>(frmDialog, "optCardsAddCard").Checked = true;
                        CFormDriver.Control<MaskedTextBox>(frmDialog, "mtxCardsCardNumber").Text = "4321";
                        CFormDriver.Control<Button>(frmDialog, "btnOk").PerformClick();
                    };
                    CFormDriver.Control<Button>(_frmMain, "btnCommands").PerformClick();
                    // TrimEnd lets trailing whitespace after the built line pass; the verb comes
                    // out capitalized, and the run below shows the program accepts it.
                    Assert.EndsWith("Add 4321", txtCommand.Text.TrimEnd());

                    CFormDriver.Control<CheckedListBox>(_frmMain, "lstDeviceList").SetItemChecked(0, true);
                    // Run is pressed directly, since the built command is already the console's
                    // last line.
                    CFormDriver.Control<Button>(_frmMain, "btnRun").PerformClick();
                    _CFormDriver.WaitUntil(() => rtxResponse.Text.Contains("[[[ Gate1 ]]] Card 4321 added"), "The built command did not run.");

                    _CFormDriver.OnDialog = frmDialog => CFormDriver.AnswerFileDialog(frmDialog, sSaved);
                    CFormDriver.Control<ToolStripButton>(_frmMain, "tlbCommandsSaveAsResponseArea").PerformClick();
                    _CFormDriver.WaitUntil(() => File.Exists(sSaved), "Save As wrote nothing.");
                    RichTextBox rtxSaved = new RichTextBox();
                    // LoadFile with a path alone reads rich text format, so this succeeds only if
                    // the pane was saved as RTF.
                    rtxSaved.LoadFile(sSaved);
                    Assert.Contains("Card 4321 added", rtxSaved.Text);

                    CFormDriver.Control<ToolStripButton>(_frmMain, "tlbCommandsClearResponse").PerformClick();
                    Assert.Equal("", rtxResponse.Text);

                    txtCommand.Text = "";
                    // Each button adds its mark to the emptied console, the right-to-left mark
                    // U+200F and then the left-to-right mark U+200E, in click order.
                    CFormDriver.Control<ToolStripButton>(_frmMain, "tlbCommandsRightToLeftMark").PerformClick();
                    CFormDriver.Control<ToolStripButton>(_frmMain, "tlbCommandsLeftToRightMark").PerformClick();
                    Assert.Equal("\u200F\u200E", txtCommand.Text);
                }
                finally
                {
                    CloseProgram(_frmMain);
                    File.Delete(sSaved);
                }
            }
        }

        [Fact]
        public void AboutShowsTheProgramAndItsVersion()
        {
            using (CFormDriver _CFormDriver = new CFormDriver())
            using (CDeviceServer _CDeviceServer = new CDeviceServer("1024=Gate1", "1025=Gate2"))
            {
                Form _frmMain = StartProgram(_CFormDriver, _CDeviceServer);
                try
                {
                    string sAbout = null;
                    // The About box is modal; the handler reads its product label and closes it,
                    // which lets the menu click return.
                    _CFormDriver.OnDialog = frmDialog =>
                    {
                        sAbout = CFormDriver.Control<Label>(frmDialog, "lblProduct").Text;
                        frmDialog.Close();
                    };
                    CFormDriver.Control<ToolStripMenuItem>(_frmMain, "mnuMainHelpAbout").PerformClick();
                    // The label holds the program name followed by the version of the assembly
                    // that contains frmMain.
                    Assert.Contains("BradaLin " + typeof(frmMain).Assembly.GetName().Version.ToString(), sAbout);
                }
                finally
                {
                    CloseProgram(_frmMain);
                }
            }
        }

        /// <summary>
        /// A message goes to the device in its DOS character set: ASCII as it is, other letters in
        /// code page 864, the direction marks dropped.
        /// </summary>
        [Fact]
        public void MessageTextIsConvertedToTheDevicesCharacterSet()
        {
            // The two direction marks vanish, "Ab 1" passes unchanged, and each of the two letters
            // after it becomes one character in the converted text.
            Assert.Equal("Ab 1\u00D3\u00E4", new CMessageConvert().ConvertWinMessageToDosMessage("\u200FAb 1\u200E\u0633\u0644"));
        }
    }
}
