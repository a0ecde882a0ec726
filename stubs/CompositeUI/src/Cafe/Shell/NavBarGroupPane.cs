// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// a pane of an explorer-bar group: a tab holding a tree (its provider).
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface.Navigation;

namespace PELMEDEX.Cafe.Shell
{
    public class NavBarGroupPane : INavBarGroupPane
    {
        public NavBarGroupPane(INavBarGroup group, string id, string title, Icon icon)
        {
            Group = group;
            Id = id;
            Title = title;
            Icon = icon;
            Tree = new NavPaneTreeProvider(this);
            Page = new TabPage(title) { Name = id };
            Page.Controls.Add(Tree.TreeView);
        }

        public string Id { get; private set; }
        public string Title { get; private set; }
        public Icon Icon { get; private set; }
        public INavBarGroup Group { get; private set; }
        public TabPage Page { get; private set; }
        public NavPaneTreeProvider Tree { get; private set; }

        public object Provider
        {
            get { return Tree; }
        }

        public T GetProvider<T>() where T : class
        {
            return Provider as T;
        }
    }
}
