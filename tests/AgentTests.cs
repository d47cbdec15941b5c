/*
 * Runs the agent service in process and checks, through the event log it writes, that each custom
 * command rereads only its own setting from the properties file. The service's protected OnStart,
 * OnCustomCommand and OnStop are called by reflection, the properties file is rewritten beside the
 * program between calls, and Mono's file-based event log is pointed at a fresh temporary folder so
 * its entries can be read back as text.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AgentService;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Same collection as the BradaLin tests, which also write into Application.StartupPath, so
    /// xUnit does not run them at the same time.
    /// </summary>
    [Collection("StartupPath")]
    public class AgentTests
    {
        /// <summary>
        /// Looks the method up by name among non-public instance members, where the service's
        /// overridden handlers sit; oArgs must match its parameters.
        /// </summary>
        private static void CallService(object oService, string sMethod, params object[] oArgs)
        {
            oService.GetType().GetMethod(sMethod, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(oService, oArgs);
        }

        private static void WriteProperties(int nTimeInterval, byte byMessageLevel)
        {
            CAgentServiceProperties _CAgentServiceProperties = new CAgentServiceProperties();
            _CAgentServiceProperties.nTimeInterval = nTimeInterval;
            _CAgentServiceProperties.byMessageLevel = byMessageLevel;
            Assert.True(_CAgentServiceProperties.WriteAgentServicePropertyFile(Application.StartupPath));
        }

        /// <summary>
        /// An empty string means no entry has been logged yet, as there is no log folder.
        /// </summary>
        private static string ReadEventLog(string sDirectory)
        {
            string sLogDirectory = Path.Combine(sDirectory, "Application");
            if (!Directory.Exists(sLogDirectory))
                return "";
            return string.Join("\n", Directory.GetFiles(sLogDirectory).Select(File.ReadAllText));
        }

        [Fact]
        public void CustomCommandsMakeTheAgentTakeTheChangedPropertiesFile()
        {
            string sEventLogDirectory = Path.Combine(Path.GetTempPath(), "agent-events-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + sEventLogDirectory);
            VelroRix.srvMain _srvMain = new VelroRix.srvMain();
            try
            {
                WriteProperties(60, 0);
                CallService(_srvMain, "OnStart", new object[] { new string[0] });
                Assert.Equal("", ReadEventLog(sEventLogDirectory));

                // Both values change on disk, but only the level command is sent next, so the
                // interval of 60 stays in force.
                WriteProperties(1, 2);
                CallService(_srvMain, "OnCustomCommand", (int)SylaNiaServiceCommon.CustomAgentServiceCommand.AGENT_SERVICE_COMMAND_MESSAGE_LEVEL_CHANGED);
                Assert.Contains("Message level changed to 2.", ReadEventLog(sEventLogDirectory));
                Thread.Sleep(2500);
                // The level is read, the interval is not: no check has been made yet.
                Assert.DoesNotContain("can not be checked", ReadEventLog(sEventLogDirectory));

                CallService(_srvMain, "OnCustomCommand", (int)SylaNiaServiceCommon.CustomAgentServiceCommand.AGENT_SERVICE_COMMAND_TIME_INTERVAL_CHANGED);
                Thread.Sleep(2500);
                // Mono has no Service Control Manager: the check is logged as an error, and the agent goes on.
                Assert.Contains("'CalviTro Devices Commander Service' can not be checked: NotImplementedException", ReadEventLog(sEventLogDirectory));
            }
            finally
            {
                // Runs even when an assertion failed, so later tests in the collection start
                // without this properties file.
                CallService(_srvMain, "OnStop");
                File.Delete(Path.Combine(Application.StartupPath, CAgentServiceProperties.sFileName));
            }
        }
    }
}
