// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): a supervisor's answer to an agent's help request on an interaction.
namespace PELMEDEX.IceLib.Server
{
    public class ServerHelpResponse
    {
        public long InteractionId;
        public string UserId = string.Empty;
        public string Supervisor = string.Empty;
        public bool WillHelp;
        public string Text = string.Empty;
    }
}
