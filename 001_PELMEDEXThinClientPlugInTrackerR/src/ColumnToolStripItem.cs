/*
 * Menu item that shows or hides one grid column. It keeps a reference to a DataGridViewColumn and
 * starts its check mark from that column's Visible flag. On each click it flips both the column's
 * visibility and its own check mark.
 */
#region Using statements
using System;
using System.Windows.Forms;

using PELMEDEX.IceLib.Connection;
#endregion

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    internal interface IColumnToolStripItem
    {
        void ShowColumn();
        void HideColumn();
        void ToggleColumn();
        bool IsColumnVisible
        {
            get;
        }
    }

    internal class ColumnToolStripItem : ToolStripMenuItem, IColumnToolStripItem
    {
        #region Private members
        private DataGridViewColumn _Column;
        #endregion

        public ColumnToolStripItem(DataGridViewColumn column)
        {
            PELMEDEX.Guard.ArgumentNotNull(column, "column");

            _Column = column;
            // The check mark is read from the column only here. Later visibility changes made
            // elsewhere are not read back, so Checked and Visible stay in step only while clicks
            // on this item are the sole source of change.
            this.Checked = _Column.Visible;

            this.Click += new EventHandler(ColumnToolStripItem_Click);
        }

        #region Interface
        public void ShowColumn()
        {
            _Column.Visible = true;
        }

        public void HideColumn()
        {
            _Column.Visible = false;
        }

        public void ToggleColumn()
        {
            _Column.Visible = !_Column.Visible;
        }

        public bool IsColumnVisible
        {
            get
            {
                return _Column.Visible;
            }
        }
        #endregion

        #region Event Handlers
        void ColumnToolStripItem_Click(object sender, System.EventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                ToggleColumn();
                // Flips Checked rather than copying IsColumnVisible, so it mirrors the column only
                // if the two agreed before the click.
                this.Checked = !this.Checked;
            }
        }
        #endregion
    }
}
