// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// a module registered with the application.
using System.Drawing;
using PELMEDEX.Cafe.Interface.Application;

namespace PELMEDEX.Cafe.Shell
{
    public class CafeModule : ICafeModule
    {
        public CafeModule(string id, string title, string description, Icon icon)
        {
            Id = id;
            Title = title;
            Description = description;
            Icon = icon;
        }

        public string Id { get; private set; }
        public string Title { get; private set; }
        public string Description { get; private set; }
        public Icon Icon { get; private set; }
    }
}
