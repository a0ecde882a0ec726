// Stand-in for PELMEDEX.Cafe.Interface.Content.IContentView of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.Cafe.Interface.Content
{
    /// <summary>A view (a document tab) of a content group.</summary>
    public interface IContentView
    {
        string Id { get; }
        string Title { get; set; }
        string Description { get; set; }
        Icon Icon { get; }
        object Tag { get; }
        Control View { get; }
        void Show();
        void Close();
        event EventHandler Activated;
        event EventHandler Deactivated;
        event EventHandler Closed;
    }
}
