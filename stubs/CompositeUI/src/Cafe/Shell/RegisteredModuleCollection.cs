// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the modules registered with the application, by id.
using System.Collections.Generic;
using System.Drawing;
using PELMEDEX.Cafe.Interface.Application;

namespace PELMEDEX.Cafe.Shell
{
    public class RegisteredModuleCollection : IRegisteredModuleCollection
    {
        private readonly Dictionary<string, ICafeModule> _modules = new Dictionary<string, ICafeModule>();

        public ICafeModule this[string id]
        {
            get
            {
                ICafeModule module;
                _modules.TryGetValue(id, out module);
                return module;
            }
        }

        public ICafeModule Register(string id, string title, string description, Icon icon)
        {
            ICafeModule module = new CafeModule(id, title, description, icon);
            _modules[id] = module;
            return module;
        }
    }
}
