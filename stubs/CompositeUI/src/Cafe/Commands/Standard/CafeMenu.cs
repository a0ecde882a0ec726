// Stand-in for PELMEDEX.Cafe.Interface.Commands.Standard.CafeMenu of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
using PELMEDEX.Cafe.Interface.Services;

namespace PELMEDEX.Cafe.Interface.Commands.Standard
{
    /// <summary>One of the shell's standard menus: its site item on the menu bar, and its known groups.</summary>
    public class CafeMenu : CafeSite
    {
        public CafeMenu(string id)
            : base(id)
        {
        }

        /// <summary>The menu on the shell's menu bar (null when the shell has no command manager).</summary>
        public IMenuBarSiteItem SiteItem
        {
            get
            {
                ICommandManagerService cms = ServicesManager.Get<ICommandManagerService>(false);
                if (cms == null)
                {
                    return null;
                }
                foreach (ISiteItem item in cms.MenuBar.SiteItems)
                {
                    if (item.Id == Id)
                    {
                        return item as IMenuBarSiteItem;
                    }
                }
                return null;
            }
        }
    }
}
