/*
 * Consecutive integer states 0 to 3 for a process automation server, from running through shutting
 * down to down, with 0 for none.
 */
namespace PELMEDEX.ThinClient
{
    public class ProcessAutomationServerState
    {
        public const int ProcessAutomationServerStateNone = 0;
        public const int ProcessAutomationServerStateRunning = 1;
        public const int ProcessAutomationServerStateShuttingDown = 2;
        public const int ProcessAutomationServerStateDown = 3;
    }
}
