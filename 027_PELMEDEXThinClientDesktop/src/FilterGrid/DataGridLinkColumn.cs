/*
 * Draws a grid column whose cells can look like links, and turns a mouse click on a cell into a
 * call to the overridable OnClick. The first time the column is attached to a grid, Paint builds
 * an underlined copy of the grid font and a centered, non-wrapping format. After that it picks the
 * colour and font for each row from ShowGreyText and ShowAsLink. Edit, which the grid calls on a
 * click, passes the cell value to OnClick and moves the current cell to column 0 of that row.
 * Subclasses override ShowAsLink and ShowHandCursor, which both return false here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.ThinClient.ClientHelpers;

namespace PELMEDEX.ThinClient.Desktop.FilterGrid
{
    public class DataGridLinkColumn : DataGridLabelColumn
    {
        /// <summary>
        /// Built on the first paint from the grid's font and null until then, which is how Paint
        /// tells whether setup has run.
        /// </summary>
        private Font _fontUnderlined;
        private Font _fontNormal;
        /// <summary>
        /// Shared by every Paint call; its alignment and NoWrap flag are set once, together with
        /// the fonts.
        /// </summary>
        private StringFormat _stringformat = new StringFormat(StringFormat.GenericDefault);

        /// <summary>
        /// Lets Paint trace only the first exception this column hits; later failures only blank
        /// the cell.
        /// </summary>
        private bool _bTraceError = true;
        
        public DataGridLinkColumn(string p_strStorageLocation, 
                                  string p_strMappingName,
                                  string p_strHeaderName, 
                                  bool p_bVisible) :
            base(p_strStorageLocation, p_strMappingName, p_strHeaderName, p_bVisible)
        {
            Alignment = HorizontalAlignment.Center;
        }

        protected override void Dispose(bool disposing) 
        {
            base.Dispose(disposing);
        }

        protected override void Paint(Graphics g, Rectangle bounds, 
            CurrencyManager source, int rowNum, 
            Brush backBrush, Brush foreBrush, 
            bool alignToRight)
        {
            try
            {
                // Setup waits until the column belongs to a table style that is on a grid, because
                // the fonts come from that grid.
                if(_fontUnderlined == null && DataGridTableStyle != null && DataGridTableStyle.DataGrid != null)
                {
                    _fontUnderlined = new Font(DataGridTableStyle.DataGrid.Font, FontStyle.Underline);
                    _fontNormal = DataGridTableStyle.DataGrid.Font;
                    _stringformat.LineAlignment = StringAlignment.Center;
                    _stringformat.Alignment = StringAlignment.Center;
                    _stringformat.FormatFlags |= StringFormatFlags.NoWrap;
                }


                if(_fontUnderlined != null)
                {
                    g.FillRectangle(backBrush, bounds);
                    Brush clrToUse = foreBrush;
                    // Selected rows keep foreBrush; on other rows grey text takes priority over
                    // link blue.
                    if(!DataGridTableStyle.DataGrid.IsSelected(rowNum))
                    {
                        if(ShowGreyText)
                        {
                            clrToUse = GreyTextBrush;
                        }
                        else if(ShowAsLink())
                        {
                            clrToUse = Brushes.Blue;
                        }
                    }

                    Font fontToUse = _fontNormal;
                    if(ShowAsLink())
                        fontToUse = _fontUnderlined;

                    // Every cell is passed through Directory.GetDisplayPhoneNumber before drawing,
                    // whatever the column's mapping.
                    string columnValue = GetColumnValueAtRow(source, rowNum).ToString();
                    columnValue = Directory.GetDisplayPhoneNumber(columnValue);
                    g.DrawString(columnValue, fontToUse, clrToUse, bounds, _stringformat);
                    // Returning here skips base.Paint, so this drawing replaces the label column's
                    // painting instead of drawing on top of it.
                    return;
                }
                
                // Reached only while setup could not run yet, so the label column's own painting
                // is used.
                base.Paint (g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
            }
            catch(Exception ex)
            {
                if(_bTraceError)
                {
                    _bTraceError = false; // Unless we turn this valus, trace will be l...o...n...g
                    TraceTopics.Desktop.exception(ex, "DataGridLinkColumn.Paint row:{} column:{}", rowNum, RealMappingName);
                }

                // Fills the cell with its background after a failure, and swallows any error from
                // this fill so Paint never throws.
                try { g.FillRectangle(backBrush, bounds); } catch {}
            }
        }

        /// <summary>
        /// Called when the datagrid has received a mouse click
        /// </summary>
        protected override void Edit(CurrencyManager source, int rowNum, 
                                    Rectangle bounds, 
                                    bool readOnly, 
                                    string instantText,
                                    bool cellIsVisible)
        {
            try
            {
                // A click never opens an editor: the value goes to OnClick, then the current cell
                // moves to column 0 of the same row; a failure in either step is traced and
                // swallowed.
                OnClick(GetColumnValueAtRow(source, rowNum), rowNum);
                DataGridTableStyle.DataGrid.CurrentCell = new DataGridCell(rowNum, 0);
            }
            catch(Exception ex)
            {
                TraceTopics.Desktop.exception(ex, "DataGridLinkColumn.Edit");
            }
        }

        /// <summary>
        /// Handle our click
        /// </summary>
        protected virtual void OnClick(object CellValue, int rowNum)
        {
        }

        /// <summary>
        /// Indicates if the cursor should be a hand when over this row
        /// </summary>
        public virtual bool ShowHandCursor(int rowNum)
        {
            // The default is no hand cursor; LinkColumnsMouseWatcher asks this for the row under
            // the mouse.
            return false;
        }

        /// <summary>
        /// Display the cell as a link
        /// </summary>
        public virtual bool ShowAsLink()
        {
            // When this returns true, Paint uses the underlined font and, on unselected rows
            // without grey text, a blue brush.
            return false;
        }

    }
}
