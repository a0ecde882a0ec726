// Stand-in for PELMEDEX.Cafe.Library.Modules.CafeModuleInfo<TModule> of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation
// modules 013 and 047: called members only.
using System.Drawing;
using Microsoft.Practices.CompositeUI;

namespace PELMEDEX.Cafe.Library.Modules
{
    /// <summary>
    /// Describes a module to the shell: its title, description and icon, and the module class that the shell makes
    /// (AddServices, then Load) when it loads the module.
    /// </summary>
    public class CafeModuleInfo<TModule> where TModule : ModuleInit, new()
    {
        public CafeModuleInfo(string title, string description, Icon icon)
        {
            Title = title;
            Description = description;
            Icon = icon;
        }

        public string Title { get; private set; }
        public string Description { get; private set; }
        public Icon Icon { get; private set; }

        public ModuleInit CreateModule()
        {
            return new TModule();
        }
    }
}
