// Stand-in for PELMEDEX.Cafe.Interface.Commands.ICommandBehavior of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*),
// the host of the process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Commands
{
    /// <summary>A rule the shell applies to a command: while it says unavailable, the command is disabled.</summary>
    public interface ICommandBehavior
    {
        bool IsAvailable(ICommandItem command);
    }
}
