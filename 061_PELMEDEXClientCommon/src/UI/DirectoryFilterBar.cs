using System.Windows.Forms;

namespace PELMEDEX.Client.Common.UI
{
    /// <summary>The text box above a directory grid: what is typed in it filters the grid's rows.</summary>
    public class DirectoryFilterBar : TextBox
    {
        /// <summary>Whether the user is typing in the filter bar.</summary>
        public bool HasFocus() { return Focused; }
    }
}
