// Stand-in for PELMEDEX.Cafe.Interface.Content.IContentViewCollection of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.Cafe.Interface.Content
{
    public interface IContentViewCollection : IEnumerable<IContentView>
    {
        IContentView AddNew(string id, string title, string description, Icon icon, object tag, Control view);
    }
}
