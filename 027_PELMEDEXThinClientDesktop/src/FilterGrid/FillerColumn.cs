/*
 * Keeps a blank, non-editable column sized to fill whatever horizontal space the other columns of
 * a FilterDataGrid leave. Initialize must run once this column and its siblings are in the table
 * style. It subscribes to the grid's size changes, the vertical scrollbar's visibility, and each
 * sibling's width and optional-visibility events, and every one of these recomputes the width.
 * CalcWidth sums the widths of the shown columns, corrects for horizontal scroll and the vertical
 * scrollbar, and assigns what is left. Paint only fills the background.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Desktop.FilterGrid
{
    internal class FillerColumn : DataGridTextBoxColumn
    {
        /// <summary>
        /// The grid whose client width, scrollbars and size events drive this column's width.
        /// </summary>
        private FilterDataGrid _datagrid;

        public FillerColumn(string p_strMappingName, FilterDataGrid datagrid)
        {
            _datagrid = datagrid;
            HeaderText = string.Empty;
            MappingName = p_strMappingName;
            NullText = string.Empty;
        }

        // This must be called after the columns are created to get the correct width calc'd
        public void Initialize()
        {
            // Hook into all column's & the datagrid width/visibiltiy events so we
            // can keep the width correct.
            _datagrid.VerticalScrollBar.VisibleChanged += new EventHandler(VertScrollBar_VisibleChanged);
            _datagrid.SizeChanged += new EventHandler(Datagrid_SizeChanged);

            // Needs DataGridTableStyle to be set, meaning this column must already be in a table
            // style; only siblings present now are hooked.
            foreach (DataGridColumnStyle column in DataGridTableStyle.GridColumnStyles)
            {
                // Skipping itself means setting this column's Width never triggers another
                // CalcWidth through these handlers.
                if (column != this)
                {
                    column.WidthChanged += new EventHandler(OtherColumns_WidthChanged);
                    IDataGridOptionalColumn optcol = column as IDataGridOptionalColumn;
                    if (optcol != null)
                    {
                        optcol.VisibilityChanged += new OnVisiblityChanged(OtherColumns_VisibilityChanged);
                    }
                }
            }
            // Sizes the column once straight away instead of waiting for the first event.
            CalcWidth();
        }

        #region Make us read-only

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText)
        {
            // Editing goes ahead only for read-only requests, so the cell never gets an editable
            // box; all three overloads follow this rule.
            if (readOnly)
            {
                base.Edit(source, rowNum, bounds, readOnly, instantText);
            }
        }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            if (readOnly)
            {
                base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
            }
        }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly)
        {
            if (readOnly)
            {
                base.Edit(source, rowNum, bounds, readOnly);
            }
        }

        #endregion

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            // Only the background is drawn, so any bound value never shows.
            g.FillRectangle(backBrush, bounds);
        }

        #region Private Helpers

        private void CalcWidth()
        {
            int iTotalWidth = 0;

            // Subtracting the scroll offset counts scrolled-off width as free: other columns 300
            // wide, scrolled by 50, count as 250.
            iTotalWidth -= _datagrid.HorizontalScrollBar.Value;

            foreach (DataGridColumnStyle column in DataGridTableStyle.GridColumnStyles)
            {
                if (column != this)
                {
                    // Optional columns count only while visible; other columns count only when
                    // they have a mapping name.
                    IDataGridOptionalColumn optcol = column as IDataGridOptionalColumn;
                    if (optcol != null)
                    {
                        if (optcol.Visible)
                        {
                            iTotalWidth += column.Width;
                        }
                    }
                    else if (column.MappingName.Length > 0)
                    { // Don't count non-mapped columns.  Not sure what they are, guessing its our 1 pixel spacer column
                        iTotalWidth += column.Width;
                    }
                }
            }

            // Example: client width 800, other columns 500, and a vertical scrollbar reported as
            // 17 wide give 800 - 500 - 17 - 4 = 279; a negative result is clamped to 0.
            int iVertScrollWidth = 0;
            if (_datagrid.VerticalScrollBar.Visible)
            {
                iVertScrollWidth = SystemInformation.VerticalScrollBarWidth;
            }

            // The minus 4 is a hack to avoid having horiz. scrollbars drawn
            Width = Math.Max(0, _datagrid.ClientSize.Width - iTotalWidth - iVertScrollWidth - 4);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Each handler only recomputes the width from the grid's current state, so they can fire
        /// in any order.
        /// </summary>
        private void OtherColumns_WidthChanged(object sender, EventArgs e)
        {
            CalcWidth();
        }

        private void OtherColumns_VisibilityChanged(object sender)
        {
            CalcWidth();
        }

        private void Datagrid_SizeChanged(object sender, EventArgs e)
        {
            CalcWidth();
        }

        private void VertScrollBar_VisibleChanged(object sender, EventArgs e)
        {
            CalcWidth();
        }

        #endregion
    }
}
