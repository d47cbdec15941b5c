/*
 * Windows service whose lifecycle callbacks all delegate to one agent object built in the
 * constructor. Start and stop go straight to the agent, and system shutdown also disposes it.
 * Custom control codes are cast to an enumeration, and three of its values are routed to agent
 * notifications.
 */
using System.ComponentModel;
using System.ServiceProcess;

namespace VelroRix
{
    public class srvMain : ServiceBase
    {
        private AgentService.CAgent cAgent;
        private IContainer components;

        public srvMain()
        {
            InitializeComponent();
            // Created once per service instance, before any OnStart call, so every callback below
            // can use it without a null check.
            cAgent = new AgentService.CAgent("CalviTro Devices Commander Service", "CalviTro Devices Commander Service Agent");
        }

        protected override void OnStart(string[] args)
        {
            this.cAgent.Start();
        }

        protected override void OnStop()
        {
            this.cAgent.Stop();
        }

        /// <summary>
        /// Unlike OnStop, this also disposes the agent, since the process is ending.
        /// </summary>
        protected override void OnShutdown()
        {
            this.cAgent.Stop();
            this.cAgent.Dispose();
        }

        /// <summary>
        /// A command value matching none of the three cases falls through the switch and is
        /// silently ignored.
        /// </summary>
        protected override void OnCustomCommand(int command)
        {
            switch ((SylaNiaServiceCommon.CustomAgentServiceCommand)command)
            {
                case SylaNiaServiceCommon.CustomAgentServiceCommand.AGENT_SERVICE_COMMAND_REFRESH_AGENT_SERVICE_PROPERTIES:
                    this.cAgent.RefreshAgentServiceProperties();
                    break;
                case SylaNiaServiceCommon.CustomAgentServiceCommand.AGENT_SERVICE_COMMAND_TIME_INTERVAL_CHANGED:
                    this.cAgent.TimeIntervalChanged();
                    break;
                case SylaNiaServiceCommon.CustomAgentServiceCommand.AGENT_SERVICE_COMMAND_MESSAGE_LEVEL_CHANGED:
                    this.cAgent.MessageLevelChanged();
                    break;
            }

            return;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.AutoLog = false;
            this.ServiceName = "srvMain";
        }
    }
}
