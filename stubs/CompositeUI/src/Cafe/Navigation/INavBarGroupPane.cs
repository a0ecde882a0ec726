// Stand-in for PELMEDEX.Cafe.Interface.Navigation.INavBarGroupPane of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the
// host of the process-automation modules 013 and 047: called members only.
using System.Drawing;

namespace PELMEDEX.Cafe.Interface.Navigation
{
    /// <summary>A pane of a navigation bar group; its provider (a tree) shows the pane's items.</summary>
    public interface INavBarGroupPane
    {
        string Id { get; }
        string Title { get; }
        Icon Icon { get; }
        INavBarGroup Group { get; }
        object Provider { get; }
        T GetProvider<T>() where T : class;
    }
}
