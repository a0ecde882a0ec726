// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// a view of a sidebar (a control a module gave it).
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface.Content;

namespace PELMEDEX.Cafe.Shell
{
    public class SidebarView : ISidebarView
    {
        private readonly Sidebar _sidebar;

        public SidebarView(Sidebar sidebar, IRegisteredSidebarView registeredView, string id, object tag, Control view)
        {
            _sidebar = sidebar;
            RegisteredView = registeredView;
            Id = id;
            Tag = tag;
            View = view;
        }

        public string Id { get; private set; }
        public IRegisteredSidebarView RegisteredView { get; private set; }
        public object Tag { get; private set; }
        public Control View { get; private set; }

        public T GetView<T>() where T : Control
        {
            return View as T;
        }

        public void Show()
        {
            ShellThread.Run(delegate { _sidebar.Show(this); });
        }

        public void Hide()
        {
            ShellThread.Run(delegate { _sidebar.Hide(this); });
        }
    }
}
