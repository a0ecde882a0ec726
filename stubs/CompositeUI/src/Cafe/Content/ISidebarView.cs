// Stand-in for PELMEDEX.Cafe.Interface.Content.ISidebarView of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
using System.Windows.Forms;

namespace PELMEDEX.Cafe.Interface.Content
{
    /// <summary>A view (a control) placed in a sidebar; Show brings it to the front of its sidebar.</summary>
    public interface ISidebarView
    {
        string Id { get; }
        IRegisteredSidebarView RegisteredView { get; }
        Control View { get; }
        T GetView<T>() where T : Control;
        void Show();
        void Hide();
    }
}
