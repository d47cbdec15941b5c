/*
 * Drives the settings dialogs on the test thread. A CFormDriver closes and records each message
 * box and answers other modal dialogs, while handlers are invoked by reflection. The settings test
 * then starts the commander service from the file that Apply wrote and checks that a swipe lands
 * in the chosen text file. The agent test starts the agent service and looks in its event log for
 * the saved properties. Tests that write a settings or connection file delete it first or at the
 * end.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AgentService;
using BradaLin;
using PADeviceCommanderService;
using Xunit;

namespace Tests
{
    /// <summary>
    /// BradaLin's dialogs for the two services. Mono has no Service Control Manager: the menu
    /// entries say the services are not installed, and the service manager keeps its controls
    /// disabled, so the tests call the dialogs' handlers as the buttons would.
    /// </summary>
    [Collection("StartupPath")]
    public class ServiceDialogsTests
    {
        private static void Click(Form frmDialog, string sHandler)
        {
            // Invokes a private handler with a null sender and empty EventArgs, as a button click
            // would. A misspelled name fails with NullReferenceException.
            frmDialog.GetType().GetMethod(sHandler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frmDialog, new object[] { null, EventArgs.Empty });
        }

        private static string SettingsFile
        {
            // The same settings file that StartService writes and StopService deletes.
            get { return Path.Combine(Application.StartupPath, CXMLManagement.sFileName); }
        }

        [Fact]
        public void MenuEntriesSayTheServicesAreNotInstalled()
        {
            using (CFormDriver _CFormDriver = new CFormDriver())
            using (BradaLin.frmMain _frmMain = new BradaLin.frmMain())
            {
                // Each click shows a modal message box. The driver's timer keeps ticking inside
                // that box's message loop, closes the box and keeps its text, so the click
                // returns.
                CFormDriver.Control<ToolStripMenuItem>(_frmMain, "mnuMainClientMonitoringServiceManager").PerformClick();
                CFormDriver.Control<ToolStripMenuItem>(_frmMain, "mnuMainClientAgentService").PerformClick();
                Assert.Equal(new[] { "The devices commander service is not installed.", "The agent service is not installed." }, _CFormDriver.lMessages);

                // The service manager's Start and Stop tell why they can not control the service.
                using (frmMonitoringServiceManager _frmMonitoringServiceManager = new frmMonitoringServiceManager())
                {
                    Click(_frmMonitoringServiceManager, "btnStart_Click");
                    Click(_frmMonitoringServiceManager, "btnStop_Click");
                }
                // Start and Stop each add one message to the two from the menu, making four.
                Assert.Equal(4, _CFormDriver.lMessages.Count);
            }
        }

        [Fact]
        public void ApplyWritesTheSettingsThatTheServiceStartsWith()
        {
            // A unique path that does not exist yet, so the File.Exists check later shows that the
            // service created it.
            string sTextFileName = Path.Combine(Path.GetTempPath(), "records-" + Guid.NewGuid().ToString("N") + ".txt");
            // Removes any leftover settings, so the values read back come from this Apply.
            File.Delete(SettingsFile);
            using (CFormDriver _CFormDriver = new CFormDriver())
            using (CDeviceServer _CDeviceServer = new CDeviceServer("1024=Gate1", "1025=Gate2"))
            using (frmMonitoringServiceManager _frmMonitoringServiceManager = new frmMonitoringServiceManager())
            {
                // Shown so that the form and its controls exist before they are changed.
                _frmMonitoringServiceManager.Show();
                CFormDriver.Control<MaskedTextBox>(_frmMonitoringServiceManager, "mtxServerPortNumber").Text = _CDeviceServer.usPort.ToString();
                CFormDriver.Control<RadioButton>(_frmMonitoringServiceManager, "optUseTextFile").Checked = true;
                // The driver clears OnDialog when it uses it, so this answers only the file dialog
                // that the browse handler opens.
                _CFormDriver.OnDialog = frmDialog => CFormDriver.AnswerFileDialog(frmDialog, sTextFileName);
                Click(_frmMonitoringServiceManager, "btnBrowseTextFile_Click");
                Assert.Equal(sTextFileName, CFormDriver.Control<TextBox>(_frmMonitoringServiceManager, "txtUseTextFile").Text);
                CFormDriver.Control<CheckBox>(_frmMonitoringServiceManager, "chkAutomaticDumpingEnabled").Checked = true;
                CFormDriver.Control<CheckBox>(_frmMonitoringServiceManager, "chkAutomaticDumpingReset").Checked = true;
                // Given loosely on purpose: Apply is expected to store it as 07:00, 13:05.
                CFormDriver.Control<TextBox>(_frmMonitoringServiceManager, "txtAutomaticDumpingTimes").Text = "7, 13:5";
                Click(_frmMonitoringServiceManager, "btnApply_Click");
                // No message means Apply accepted every value.
                Assert.Empty(_CFormDriver.lMessages);

                CMonitoringConnectionProperties _CMonitoringConnectionProperties = new CMonitoringConnectionProperties();
                Assert.True(new CMonitoringConnectionProperty().ReadMonitoringConnectionPropertyFile(Application.StartupPath, _CMonitoringConnectionProperties));
                Assert.True(_CMonitoringConnectionProperties.bUseTextFile && !_CMonitoringConnectionProperties.bUseTCPPort && !_CMonitoringConnectionProperties.bUseConnectionString);
                Assert.Equal(sTextFileName, _CMonitoringConnectionProperties.sTextFileName);
                Assert.True(_CMonitoringConnectionProperties.bAutomaticDump && _CMonitoringConnectionProperties.bResetAfterSuccessfulDump);
                Assert.Equal("07:00, 13:05", _CMonitoringConnectionProperties.sAutomaticDumpTimes);

                // Starts from the file exactly as Apply wrote it, not through StartService, so
                // only the dialog's settings are in play.
                srvMain _srvMain = CommanderServiceTests.StartServiceFromFile();
                try
                {
                    _CDeviceServer.Swipe(1024, 1234, "in");
                    // The line for device 1024 can appear only if the service took both the server
                    // port and the text-file choice from that file.
                    CommanderServiceTests.WaitUntil(() => File.Exists(sTextFileName) && File.ReadAllText(sTextFileName).EndsWith(" 0001 0000001234 00 Gate1\r\n"), "The service did not take the settings.");
                }
                finally
                {
                    CommanderServiceTests.StopService(_srvMain);
                    File.Delete(sTextFileName);
                }
            }
        }

        [Fact]
        public void ApplyRefusesAWrongPortOrDumpTimeAndWritesNothing()
        {
            File.Delete(SettingsFile);
            using (CFormDriver _CFormDriver = new CFormDriver())
            using (frmMonitoringServiceManager _frmMonitoringServiceManager = new frmMonitoringServiceManager())
            {
                _frmMonitoringServiceManager.Show();
                MaskedTextBox mtxMonitoringPortNumber = CFormDriver.Control<MaskedTextBox>(_frmMonitoringServiceManager, "mtxMonitoringPortNumber");
                // 70000 is above 65535, the highest TCP port, so the first Apply must refuse it.
                mtxMonitoringPortNumber.Text = "70000";
                Click(_frmMonitoringServiceManager, "btnApply_Click");

                mtxMonitoringPortNumber.Text = "8094";
                CFormDriver.Control<CheckBox>(_frmMonitoringServiceManager, "chkAutomaticDumpingEnabled").Checked = true;
                // 24:00 is past 23:59, so the second Apply, whose port now passes, fails on the
                // dump times instead.
                CFormDriver.Control<TextBox>(_frmMonitoringServiceManager, "txtAutomaticDumpingTimes").Text = "08:30, 24:00";
                Click(_frmMonitoringServiceManager, "btnApply_Click");

                Assert.Equal(new[] { "Invalid server or monitoring port number.", "Invalid automatic dump times: give hh:mm, separated by commas." }, _CFormDriver.lMessages);
                Assert.False(File.Exists(SettingsFile));
            }
        }

        /// <summary>
        /// Needs the PostgreSQL server and database that tests/run sets up.
        /// </summary>
        [Fact]
        public void PropertyWritesTheConnectionFileThatIsReadBack()
        {
            string sConnectionFile = Path.Combine(Application.StartupPath, "CalviTroDataCenter.CS.dat");
            // Deleted first, so the dialog opens with its defaults and the file can only exist
            // afterwards because of OK.
            File.Delete(sConnectionFile);
            using (CFormDriver _CFormDriver = new CFormDriver())
            using (frmMonitoringServiceManager _frmMonitoringServiceManager = new frmMonitoringServiceManager())
            {
                try
                {
                    _frmMonitoringServiceManager.Show();
                    // Runs from the driver's timer while the connection dialog is modal. It checks
                    // the default server, fills three fields and presses OK.
                    _CFormDriver.OnDialog = frmDialog =>
                    {
                        Assert.Equal("127.0.0.1", CFormDriver.Control<TextBox[]>(frmDialog, "txtFields")[0].Text);
                        TextBox[] txtFields = CFormDriver.Control<TextBox[]>(frmDialog, "txtFields");
                        txtFields[2].Text = "calvitro";
                        txtFields[3].Text = "calvitro";
                        txtFields[4].Text = "calvitro";
                        CFormDriver.Control<Button>(frmDialog, "btnOk").PerformClick();
                    };
                    Click(_frmMonitoringServiceManager, "btnConnectionStringProperty_Click");
                    Assert.True(File.Exists(sConnectionFile));
                    // CalculateConnectionString is private, and it is expected to return true once
                    // the file exists.
                    Assert.True((bool)_frmMonitoringServiceManager.GetType().GetMethod("CalculateConnectionString", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_frmMonitoringServiceManager, null));

                    // Opened again, the dialog shows what the file holds.
                    string sDatabase = null;
                    // Set again because the driver cleared it after the first dialog. This time
                    // the database field is read and the dialog is cancelled.
                    _CFormDriver.OnDialog = frmDialog =>
                    {
                        sDatabase = CFormDriver.Control<TextBox[]>(frmDialog, "txtFields")[2].Text;
                        CFormDriver.Control<Button>(frmDialog, "btnCancel").PerformClick();
                    };
                    Click(_frmMonitoringServiceManager, "btnConnectionStringProperty_Click");
                    Assert.Equal("calvitro", sDatabase);
                }
                finally
                {
                    File.Delete(sConnectionFile);
                }
            }
        }

        [Fact]
        public void AgentDialogOkChangesWhatTheAgentReads()
        {
            string sEventLogDirectory = Path.Combine(Path.GetTempPath(), "agent-events-" + Guid.NewGuid().ToString("N"));
            // On Mono this makes EventLog write its entries as files under the given directory,
            // one subdirectory per log; the test reads them back from the Application
            // subdirectory.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + sEventLogDirectory);
            using (CFormDriver _CFormDriver = new CFormDriver())
            using (frmAgentServiceProperties _frmAgentServiceProperties = new frmAgentServiceProperties("CalviTro Devices Commander Service Agent"))
            {
                VelroRix.srvMain _srvMain = new VelroRix.srvMain();
                try
                {
                    _frmAgentServiceProperties.Show();
                    CFormDriver.Control<NumericUpDown>(_frmAgentServiceProperties, "nudTimeInterval").Value = 7;
                    CFormDriver.Control<ComboBox>(_frmAgentServiceProperties, "cmbMessageLevel").SelectedIndex = 2;
                    CFormDriver.Control<Button>(_frmAgentServiceProperties, "btnOk").PerformClick();
                    // Exactly one message is expected, because the running agent can not be told
                    // of the change.
                    Assert.Single(_CFormDriver.lMessages);
                    Assert.StartsWith("The properties are saved, but the agent service can not be told", _CFormDriver.lMessages[0]);

                    // Started after OK, so the properties it reads are the ones just saved.
                    // OnStart is protected, hence the reflection.
                    _srvMain.GetType().GetMethod("OnStart", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_srvMain, new object[] { new string[0] });
                    string sEventLog = string.Join("\n", Directory.GetFiles(Path.Combine(sEventLogDirectory, "Application")).Select(File.ReadAllText));
                    Assert.Contains("Properties read: time interval 7 seconds, message level 2.", sEventLog);
                }
                finally
                {
                    // Stops the agent even when an assertion fails, and removes its properties
                    // file so later runs start without it.
                    _srvMain.GetType().GetMethod("OnStop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_srvMain, null);
                    File.Delete(Path.Combine(Application.StartupPath, CAgentServiceProperties.sFileName));
                }
            }
        }
    }
}
