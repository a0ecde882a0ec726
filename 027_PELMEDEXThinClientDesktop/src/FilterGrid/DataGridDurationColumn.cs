/*
 * Paints each row's DateTime value as text from DateTimeHelpers.FormatDuration and repaints those
 * cells every second. Every instance registers itself in a static list shared by the class. One
 * static Timer with a 1000 ms interval invalidates the area below the header of each visible
 * registered column. The timer runs only while at least one registered column is visible, and this
 * is checked again whenever a registered column raises VisibilityChanged. Dispose unregisters the
 * column.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.Desktop.FilterGrid
{
    /// <summary>
    /// Summary description for DataGridDurationColumn.
    /// </summary>
    public class DataGridDurationColumn : DataGridLabelColumn
    {
		#region Timers
        static private Timer _timerDuration;
        static private ArrayList _arrColumns;
        static DataGridDurationColumn()
		{
            _timerDuration = new Timer();
            _arrColumns = new ArrayList();

            _timerDuration = new Timer();
			_timerDuration.Enabled=false;
			_timerDuration.Interval=1000;
            _timerDuration.Tick += new EventHandler(TimerDurationTick);
		}

		private static void TimerDurationTick(object sender, EventArgs e)
		{
			InvalidateColumns();
		}

        /// <summary>
        /// The Contains check keeps a column from being listed twice or hooked twice. Calling
        /// ColumnVisibilityChanged right away starts the timer if the new column is visible.
        /// </summary>
        static private void AddColumn(DataGridDurationColumn column)
		{
			lock(_arrColumns.SyncRoot)
			{
				if(!_arrColumns.Contains(column))
				{
					_arrColumns.Add(column);
					column.VisibilityChanged += new OnVisiblityChanged(ColumnVisibilityChanged);
					ColumnVisibilityChanged(null);
				}
			}
		}
		static private void RemoveColumn(DataGridDurationColumn column)
		{
			lock(_arrColumns.SyncRoot)
			{
				_arrColumns.Remove(column);
				column.VisibilityChanged -= new OnVisiblityChanged(ColumnVisibilityChanged);
			}
		}
		
		/// <summary>
		/// Enables the timer when any registered column is visible. An empty list disables it.
		/// </summary>
		private static void ColumnVisibilityChanged(object sender)
		{
			bool bContinue = false;
			lock(_arrColumns.SyncRoot)
			{
				foreach(DataGridDurationColumn column in _arrColumns)
				{
					if(column.Visible)
					{
						bContinue = true;
						break;
					}
				}
			}
			_timerDuration.Enabled = bContinue;
		}

        /// <summary>
        /// Only X and Width are taken from row 0's cell bounds. The band starts 16 pixels down to
        /// skip the header. For example, a cell at X=120 with Width=80 in a grid 300 high gives
        /// (120, 16, 80, 284).
        /// </summary>
        static void InvalidateColumns()
        {
			lock(_arrColumns.SyncRoot)
            {
                // Redraw all the columns
                foreach(DataGridDurationColumn column in _arrColumns)
                {
					if(column.Visible && !column.DataGridTableStyle.DataGrid.IsDisposed)
					{
						try
						{
							if(column.DataGridTableStyle.DataGrid.CurrentRowIndex >= 0)			// A little hack - If this is not done invalidating the column results in an inconsistent state leading grids to be 'unavailable'
							{
								int iColumn = column.DataGridTableStyle.GridColumnStyles.IndexOf(column);
								if(iColumn >= 0)
								{
									Rectangle rcColumn = column.DataGridTableStyle.DataGrid.GetCellBounds(0, iColumn);

									// The everything below the header
									rcColumn = new Rectangle(
										rcColumn.X,
										16,
										rcColumn.Width,
										column.DataGridTableStyle.DataGrid.Height-16);

									// invalidate the cell
									column.DataGridTableStyle.DataGrid.Invalidate(rcColumn);
								}
							}
						}
						catch(Exception exc)
						{
							// A failure is logged on every tick and never rethrown, so the timer
							// keeps running.
							TraceTopics.Desktop.exception(exc, "DataGridDurationColumn Error during duration invalidate column:{}", column.RealMappingName);
						}
					}
                } // end foreach
            } // end lock vector
        }
		#endregion

		#region Construction
		/// <summary>
		/// Registers the new column with the shared timer at construction.
		/// </summary>
		public DataGridDurationColumn(string p_strStorageLocation, string p_strMappingName, string p_strHeaderName, bool p_bVisible) : base(p_strStorageLocation, p_strMappingName, p_strHeaderName, p_bVisible)
        {
			this.Alignment = HorizontalAlignment.Right;
			AllowFiltering = false;
            AddColumn(this);
        }
        
        /// <summary>
        /// Removing the column here drops the static list's reference to it. Without this, the
        /// timer would keep repainting a disposed column.
        /// </summary>
        protected override void Dispose(bool disposing)
       	{
            if (disposing)
            {
                RemoveColumn(this);
            }
            base.Dispose (disposing);
        }
		#endregion

		/// <summary>
		/// Never reset in this class, so only the first paint failure of each column is logged.
		/// </summary>
		private bool _bTraceError = true;
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
			try
			{
				// Clear background with null text value
				g.FillRectangle(backBrush, bounds);

				if(ShowGreyText)
				{
					foreBrush = GreyTextBrush;
				}

				// Display string
				object vStart = GetColumnValueAtRow(source, rowNum);
				// A DBNull value leaves the cell blank, since the background is already filled.
				// Any value that is not a DateTime makes the cast throw, and the catch then
				// repaints the background.
				if(vStart != DBNull.Value)
				{
					string strDurationDisplay = DateTimeHelpers.FormatDuration((DateTime)vStart);
					PaintText(g, bounds, strDurationDisplay, backBrush, foreBrush, alignToRight);
				}
			}
			catch(Exception e)
			{
				// We only want to do this once because if it is wrapped in a loop, OMG we crash and
				// get a massive amount of log data that is senseless
				if(_bTraceError)
				{
					_bTraceError = false;
					TraceTopics.Desktop.exception(e, "DataGridDurationColumn.Paint row:{} column:{}", rowNum, RealMappingName);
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
