// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the navigation service (its explorer bar).
using PELMEDEX.Cafe.Interface.Navigation;

namespace PELMEDEX.Cafe.Shell
{
    public class NavigationService : INavigationService
    {
        private readonly ExplorerBar _explorerBar = new ExplorerBar();

        public IExplorerBar ExplorerBar
        {
            get { return _explorerBar; }
        }
    }
}
