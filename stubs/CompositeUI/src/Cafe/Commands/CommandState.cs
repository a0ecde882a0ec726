// Stand-in for PELMEDEX.Cafe.Interface.Commands.CommandState of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation
// modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Commands
{
    public enum CommandState
    {
        Enabled,
        Disabled,
        Hidden
    }
}
