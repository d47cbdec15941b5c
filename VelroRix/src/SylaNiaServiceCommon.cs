namespace SylaNiaServiceCommon
{
    /// <summary>
    /// The custom commands that the agent service takes (ServiceController.ExecuteCommand).
    /// Windows keeps the commands below 128 for itself, so these start at 128.
    /// </summary>
    public enum CustomAgentServiceCommand
    {
        AGENT_SERVICE_COMMAND_REFRESH_AGENT_SERVICE_PROPERTIES = 128,
        AGENT_SERVICE_COMMAND_TIME_INTERVAL_CHANGED = 129,
        AGENT_SERVICE_COMMAND_MESSAGE_LEVEL_CHANGED = 130
    }
}
