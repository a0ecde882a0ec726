/*
 * Draws one of two images near the centre of a cell, depending on the row's boolean value. True
 * gets _iconTrue. False or DBNull gets _iconFalse. If the chosen image is null, only the
 * background is drawn. Values that are not bool throw inside Paint and leave a blank cell, and
 * only the first such failure is logged.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PELMEDEX.ThinClient.Desktop.FilterGrid
{
    /// <summary>
    /// Summary description for DataGridIconBoolColumn.
    /// </summary>
    public class DataGridIconBoolColumn : DataGridLabelColumn
    {
		private Image _iconTrue;
		private Image _iconFalse;

		#region Construction
		public DataGridIconBoolColumn(string p_strStorageLocation, string p_strMappingName, string p_strHeaderName, bool p_bVisible) : base(p_strStorageLocation, p_strMappingName, p_strHeaderName, p_bVisible)
		{
			this.Alignment = HorizontalAlignment.Center;
			AllowFiltering = false;
		}

		/// <summary>
		/// Either image may be null; that state is then drawn as an empty cell.
		/// </summary>
		public void SetImages(Image iconTrue, Image iconFalse)
		{
			_iconTrue = iconTrue;
			_iconFalse = iconFalse;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}
		#endregion

        bool _bTraceError = true;
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			try
			{
				// Clear background with null text value
				object v = GetColumnValueAtRow(source, rowNum);

				g.FillRectangle(backBrush, bounds);

				// get the centre of the cell
				int x = bounds.X + (bounds.Width / 2) - 8;
				// Subtracting 8 from each axis centres a 16-pixel image. For example, X=100 with
				// Width=40 gives x=112.
				int y = bounds.Y + (bounds.Height / 2) - 8;

				if((v != DBNull.Value) && ((bool)v == true))
				{
					if(null != _iconTrue)
					{
						g.DrawImage(_iconTrue, x, y);
					}
				}							
				else
				{
					if(null != _iconFalse)
					{
						g.DrawImage(_iconFalse, x, y);
					}
				}
			}
			catch(Exception e)
			{
                if (_bTraceError)
                {
                    _bTraceError = false;
					TraceTopics.Desktop.exception(e, "DataGridIconBoolColumn.Paint row:{} column:{}", rowNum, RealMappingName);
                }
                try
                {
				    g.FillRectangle(backBrush, bounds);
                }
                catch{}
            }

		}
    }
}
