using System;
using System.Windows.Forms;
using System.Drawing;

namespace PELMEDEX.ThinClient.Desktop.FilterGrid
{
	/// <summary>
	/// Summary description for DataGridIconColumn.
	/// </summary>
	public class DataGridIconColumn : DataGridLabelColumn
	{
		#region Construction
		public DataGridIconColumn(string p_strStorageLocation, string p_strMappingName, string p_strHeaderName, bool p_bVisible) : base(p_strStorageLocation, p_strMappingName, p_strHeaderName, p_bVisible)
		{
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
				IconGridData v = GetColumnValueAtRow(source, rowNum) as IconGridData;
				// Values that are not IconGridData fall back to plain text drawing.
				if(null != v)
				{
					g.FillRectangle(backBrush, bounds);
					Rectangle rectBounds = bounds;
					if(v.DisplayImage != null)
					{
						g.DrawImage(v.DisplayImage, rectBounds.X + 2, rectBounds.Y);
						// Shrinking by 9 on each side and then shifting right by 9 moves the left
						// edge 18 pixels right and keeps the right edge in place, which leaves
						// room for the icon.
						rectBounds.Inflate(-9, 0);
						rectBounds.Offset(9, 0);
					}
					if (ShowGreyText)
					{
						foreBrush = GreyTextBrush;
					}

					PaintText(g, rectBounds, v.DisplayString, backBrush, foreBrush, alignToRight);
				}
				else
				{
					base.Paint (g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
				}
			}
			catch(Exception e)
			{
				// We only want to do this once because if it is wrapped in a loop, OMG we crash and
				// get a massive amount of log data that is senseless
				if(_bTraceError)
				{
					_bTraceError = false;
					TraceTopics.Desktop.exception(e, "DataGridIconColumn.Paint row:{} column:{}", rowNum, RealMappingName);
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
