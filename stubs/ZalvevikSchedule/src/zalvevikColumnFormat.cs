// Stand-in for the third-party Zalvevik scheduling controls: colours of a list column's cells.
using System.Drawing;

namespace Zalvevik.WinControl
{
    public class zalvevikColumnFormat
    {
        public Color BackColor { get; set; }
        public Color BackColorTo { get; set; }
        public Color ForeColor { get; set; }
    }
}
