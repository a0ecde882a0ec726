using System.Windows.Forms;

namespace PELMEDEX.Client.Common.UI
{
    /// <summary>The grid of a directory's contacts: a right-click where no contact is shows NoSelectionContextMenuStrip.</summary>
    public class DirectoryDataGridView : DataGridView
    {
        public DirectoryDataGridView()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToOrderColumns = true;
            ReadOnly = true;
            RowHeadersVisible = false;
            MultiSelect = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            AutoGenerateColumns = false;
        }

        /// <summary>The menu for a right-click on the grid's empty part.</summary>
        public ContextMenuStrip NoSelectionContextMenuStrip { get; set; }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Right && NoSelectionContextMenuStrip != null && HitTest(e.X, e.Y).Type == DataGridViewHitTestType.None)
            {
                NoSelectionContextMenuStrip.Show(this, e.Location);
            }
        }
    }
}
