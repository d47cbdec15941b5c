/*
 * Watches one Windows service on a timer and starts it whenever it is found stopped. Start reads
 * the settings file, applies both settings and starts the timer, and Stop stops it. The three
 * change methods reread the file: one applies both settings and the others apply only one, so a
 * running agent takes edits without a restart. Each check runs on a thread-pool thread of
 * System.Timers.Timer, and every outcome goes through WriteEventLog, which filters by the level in
 * effect.
 */
using System;
using System.Diagnostics;
using System.ServiceProcess;
using System.Windows.Forms;

namespace AgentService
{
    /// <summary>
    /// Watches one service: every nTimeInterval seconds it checks it and starts it when it is
    /// stopped, and writes what it did to the event log under the agent's name, as far as
    /// byMessageLevel lets through.
    /// </summary>
    public class CAgent : IDisposable
    {
        /// <summary>
        /// Name of the watched service, given to a new ServiceController on each tick.
        /// </summary>
        private string sServiceName;
        /// <summary>
        /// Event log source under which every entry is written.
        /// </summary>
        private string sAgentServiceName;
        /// <summary>
        /// Settings in effect; its fields are updated in place and the instance itself is kept.
        /// </summary>
        private CAgentServiceProperties _CAgentServiceProperties;
        /// <summary>
        /// Repeats every nTimeInterval seconds; its Interval is set only through SetTimeInterval.
        /// </summary>
        private System.Timers.Timer tmrCheck;

        public CAgent(string sServiceName, string sAgentServiceName)
        {
            this.sServiceName = sServiceName;
            this.sAgentServiceName = sAgentServiceName;
            _CAgentServiceProperties = new CAgentServiceProperties();
            tmrCheck = new System.Timers.Timer();
            tmrCheck.AutoReset = true;
            tmrCheck.Elapsed += new System.Timers.ElapsedEventHandler(tmrCheck_Elapsed);
        }

        public void Start()
        {
            // Must come before the timer starts, or the first ticks would run at the timer's 100
            // ms default interval.
            RefreshAgentServiceProperties();
            tmrCheck.Start();
            WriteEventLog("Agent started, checking '" + sServiceName + "' every " + _CAgentServiceProperties.nTimeInterval + " seconds.", EventLogEntryType.Information);
        }

        public void Stop()
        {
            tmrCheck.Stop();
            WriteEventLog("Agent stopped.", EventLogEntryType.Information);
        }

        public void Dispose()
        {
            tmrCheck.Dispose();
        }

        public void RefreshAgentServiceProperties()
        {
            // A failed read logs a Warning filtered by the level in effect before this read: at
            // first that is 1, so the warning is dropped.
            CAgentServiceProperties _CAgentServicePropertiesRead = ReadAgentServiceProperties();
            // The level is set before the log line below, so that line is filtered by the new
            // level.
            _CAgentServiceProperties.byMessageLevel = _CAgentServicePropertiesRead.byMessageLevel;
            SetTimeInterval(_CAgentServicePropertiesRead.nTimeInterval);
            WriteEventLog("Properties read: time interval " + _CAgentServiceProperties.nTimeInterval + " seconds, message level " + _CAgentServiceProperties.byMessageLevel + ".", EventLogEntryType.Information);
        }

        public void TimeIntervalChanged()
        {
            // Only the interval is applied; the message level in the file is ignored here.
            SetTimeInterval(ReadAgentServiceProperties().nTimeInterval);
            WriteEventLog("Time interval changed to " + _CAgentServiceProperties.nTimeInterval + " seconds.", EventLogEntryType.Information);
        }

        public void MessageLevelChanged()
        {
            // Only the level is applied; the timer keeps its interval and its count.
            _CAgentServiceProperties.byMessageLevel = ReadAgentServiceProperties().byMessageLevel;
            WriteEventLog("Message level changed to " + _CAgentServiceProperties.byMessageLevel + ".", EventLogEntryType.Information);
        }

        /// <summary>
        /// A missing or unreadable file gives the defaults.
        /// </summary>
        private CAgentServiceProperties ReadAgentServiceProperties()
        {
            // A new instance starts with the defaults, 60 seconds and level 1, which stay if the
            // read fails.
            CAgentServiceProperties _CAgentServicePropertiesRead = new CAgentServiceProperties();
            if (!_CAgentServicePropertiesRead.ReadAgentServicePropertyFile(Application.StartupPath))
            {
                WriteEventLog("Properties file '" + CAgentServiceProperties.sFileName + "' can not be read, the defaults are used.", EventLogEntryType.Warning);
            }
            return _CAgentServicePropertiesRead;
        }

        /// <summary>
        /// Less than one second is taken as one second.
        /// </summary>
        private void SetTimeInterval(int nTimeInterval)
        {
            // E.g. 0 or -5 becomes 1, giving 1000 ms; setting Interval on a running timer also
            // restarts its count.
            _CAgentServiceProperties.nTimeInterval = Math.Max(1, nTimeInterval);
            tmrCheck.Interval = _CAgentServiceProperties.nTimeInterval * 1000.0;
        }

        private void tmrCheck_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // A new controller on each tick, so no status cached on an earlier tick is read.
                using (ServiceController sc = new ServiceController(sServiceName))
                {
                    // Only Stopped leads to a start; states such as StopPending or Paused are only
                    // logged.
                    if (sc.Status == ServiceControllerStatus.Stopped)
                    {
                        // Start returns without waiting for the service to reach Running.
                        sc.Start();
                        WriteEventLog("'" + sServiceName + "' was stopped and has been started.", EventLogEntryType.Information);
                    }
                    else
                    {
                        // An Information entry, so it reaches the log only at level 2 or above.
                        WriteEventLog("'" + sServiceName + "' is " + sc.Status + ".", EventLogEntryType.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                // InvalidOperationException when the service is not installed or does not start;
                // NotImplementedException where there is no Service Control Manager (Mono).
                WriteEventLog("'" + sServiceName + "' can not be checked: " + ex.GetType().Name + ", " + ex.Message, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Level 0 lets nothing through, 1 only errors, 2 everything.
        /// </summary>
        private void WriteEventLog(string sMessage, EventLogEntryType enEntryType)
        {
            // E.g. level 1 with a Warning returns here; levels above 2 let everything through, as
            // 2 does.
            if (_CAgentServiceProperties.byMessageLevel == 0 || (_CAgentServiceProperties.byMessageLevel == 1 && enEntryType != EventLogEntryType.Error))
                return;

            // Failures are swallowed, e.g. an unregistered source that cannot be created, so
            // logging never throws into the timer callback.
            try
            {
                EventLog.WriteEntry(sAgentServiceName, sMessage, enEntryType);
            }
            catch
            { }
        }
    }
}
