// Stand-in for PELMEDEX.Cafe.Interface.Application.ICommandLineService of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation
// modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Application
{
    /// <summary>The shell's command line: switches "-name" or "/name", each optionally followed by a value.</summary>
    public interface ICommandLineService
    {
        bool ContainsArgument(string name);
        /// <summary>The value after the switch, or null when it has none.</summary>
        string GetArgument(string name);
    }
}
