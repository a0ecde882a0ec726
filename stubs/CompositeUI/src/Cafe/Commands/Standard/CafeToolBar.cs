// Stand-in for PELMEDEX.Cafe.Interface.Commands.Standard.CafeToolBar of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
using PELMEDEX.Cafe.Interface.Services;

namespace PELMEDEX.Cafe.Interface.Commands.Standard
{
    /// <summary>One of the shell's standard tool bars.</summary>
    public class CafeToolBar
    {
        public CafeToolBar(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }

        /// <summary>The tool bar (null when the shell has no command manager).</summary>
        public IToolBar ToolBar
        {
            get
            {
                ICommandManagerService cms = ServicesManager.Get<ICommandManagerService>(false);
                return cms != null ? cms.GetToolBar(Id) : null;
            }
        }
    }
}
