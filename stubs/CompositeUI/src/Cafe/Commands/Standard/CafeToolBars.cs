// Stand-in for PELMEDEX.Cafe.Interface.Commands.Standard.CafeToolBars of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Commands.Standard
{
    /// <summary>The shell's standard tool bars.</summary>
    public static class CafeToolBars
    {
        public static readonly CafeToolBar Standard = new CafeToolBar("Cafe.ToolBars.Standard");
    }
}
