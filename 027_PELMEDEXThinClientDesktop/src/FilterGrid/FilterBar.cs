using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Timers;

using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop.FilterGrid;

namespace PELMEDEX.ThinClient.Desktop.FilterGrid
{
	/// <summary>
	/// Filter boxes sit as child controls, one per non-filler column, lined up above the matching
	/// grid columns; typing in them sets a prefix RowFilter on the table's default view.
	/// </summary>
	internal class FilterBar : System.Windows.Forms.UserControl
	{
		// Timeout durations for differing sized directories (when the row count determines which timer interval to use)
		private static int s_SmallDirectoryTimeout = 50; // ms!
		private static int s_MediumDirectoryTimeout = 500; // ms!
		private static int s_LargeDirectoryTimeout = 1000; // ms!
		
		// Row-count / Directory size upper-limit override settings; keys and default values are below:
		private int _smallDirectoryUpperLimit; // SmallDirectoryMaxSize --> 500
		private int _mediumDirectoryUpperLimit; // MediumDirectoryMaxSize --> 15000
		// Timer used to prevent quick/flip UI updates
		private System.Windows.Forms.Timer _filterTimer;// use a Windows.Forms.Timer to stay on the UI thread
		// Timer used to wait until row additions/deletions settle before recalculating the interval
		private System.Timers.Timer _meteringTimer;
		private FilterGrid _filtergrid;

		public FilterBar ()
		{
			// Fired for example when user presses backspace
			KeyDown += DataGridOnKeyDown;
		
			// Fired for example when user press 'a'
			KeyPress += DataGridOnKeyPress;

			// Set the row-count upper limit (override) for directories that uses a FilterGrid (small directory setting):
			_smallDirectoryUpperLimit = LocalSettings.GetConfigValue("SmallDirectoryMaxSize",500);
			// The small limit has a floor of 25 rows; a configured value below that is raised to
			// 25.
			if (_smallDirectoryUpperLimit < 25)
			{
				TraceTopics.Desktop.note("FilterBar.ctor Small Directory Upper Limit overridden (given value: {}) and is too small, resetting to minimium value: 25", _smallDirectoryUpperLimit);
				_smallDirectoryUpperLimit = 25;
			}
			// Set the row-count upper limit (override) for directories that uses a FilterGrid (medium directory setting):
			_mediumDirectoryUpperLimit = LocalSettings.GetConfigValue("MediumDirectoryMaxSize",15000);
			// The medium limit must stay above the small one, otherwise the medium band would be
			// empty; with a small limit of 500, a bad medium value becomes 1000.
			if (_mediumDirectoryUpperLimit <= _smallDirectoryUpperLimit)
			{
				TraceTopics.Desktop.note("FilterBar.ctor Medium Directory Upper Limit overridden (given value: {}) and " +
					"is smaller than Small Directory Upper Limit, resetting to 2 x Small Directory Upper Limit",
										_mediumDirectoryUpperLimit);
				_mediumDirectoryUpperLimit = Math.Min(2 * _smallDirectoryUpperLimit, int.MaxValue);
			}
			// Verbose message the current set (override) values, given or default:
			TraceTopics.Desktop.verbose("FilterBar.ctor Directory thresholds set to:{}" +
									"Small Directory Upper Limit: {} (default is 500){}" +
									"Medium Directory Upper Limit: {} (default is 15000)",
									Environment.NewLine, _smallDirectoryUpperLimit, _mediumDirectoryUpperLimit);

			// Create a new timer for the filter updates:
			_filterTimer = new System.Windows.Forms.Timer();
			_filterTimer.Tick += new EventHandler(OnFilterTimerTick);
			_filterTimer.Enabled = false;
			// Starts at the small interval until the row count is known, so typing filters at once
			// before any data is counted.
			_filterTimer.Interval = s_SmallDirectoryTimeout;

			// The synchronizing object is the FilterBar itself, so the elapsed event
			// is raised on the UI thread instead of a thread pool thread.
			_meteringTimer = new System.Timers.Timer(10000);
			// One-shot timer: every add or delete restarts it, so the interval is recalculated
			// once, ten seconds after the last row change.
			_meteringTimer.AutoReset = false;
			// With the control as synchronizing object, Elapsed runs on the UI thread and can
			// safely touch the forms timer.
			_meteringTimer.SynchronizingObject = this;
			_meteringTimer.Enabled = false;
			_meteringTimer.Elapsed +=new ElapsedEventHandler(_meteringTimer_Elapsed);
		}

		/// <summary>
		/// Must be called before any filtering or layout, because nearly every handler dereferences
		/// the filter grid set here.
		/// </summary>
		public void SetDataComps(FilterGrid fg)
		{
			_filtergrid = fg;
			_filtergrid.DataGrid.KeyDown += DataGridOnKeyDown;
			_filtergrid.DataGrid.KeyPress += DataGridOnKeyPress;
			_filtergrid.TableStyle.GridColumnStyles.CollectionChanged += GridColumnStyles_CollectionChanged;
		
			_filtergrid.DataGrid.DoubleClick += DataGrid_DoubleClick;
			_filtergrid.DataGrid.HorizontalScrollBar.Scroll += HorzScrollBar_Scroll;

			// If the datatable is empty, keep an eye on when data gets inserted (so set the correct interval)
			if (_filtergrid.DataTable != null && _filtergrid.DataTable.Rows != null)
			{
				// An empty table gives no useful count yet, so row changes are watched until rows
				// arrive; a filled table sets the interval now.
				if (_filtergrid.DataTable.Rows.Count == 0)
				{
					TraceTopics.Desktop.verbose("FilterBar.SetTimerInterval DataTable.Rows are zero, watching for row-changed events");
					_filtergrid.DataTable.RowChanged += new DataRowChangeEventHandler(OnDataTableRowChanged);
				}
				else
				{
					SetTimerInterval();
				}
			}
		}

		/// <summary>
		/// If the row action was DELETE or ADD - update the timer interval (if the count has changed).
		/// </summary>
		private void OnDataTableRowChanged(object sender, DataRowChangeEventArgs e)
		{
			if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Delete)
			{
				UpdateTimerInterval();
			}
		}

		/// <summary>
		/// Turning the timer off and on restarts its ten-second wait, so a burst of row changes
		/// yields one recalculation.
		/// </summary>
		private void UpdateTimerInterval()
		{
			// Stop it so we don't get elapsed events:
			_meteringTimer.Enabled = false;
			// Start it (so there will be an elapsed event)
			_meteringTimer.Enabled = true;
		}

		private void _meteringTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			_meteringTimer.Enabled = false;
			TraceTopics.Desktop.verbose("FilterBar._meteringTimer_Elapsed DataTable row count changed, re-calculating interval timer");
			SetTimerInterval();
		}

		/// <summary>
		/// This determines which timer interval to use based on the data table row count.
		/// </summary>
		private void SetTimerInterval()
		{
			if (_filtergrid.DataTable != null && _filtergrid.DataTable.Rows != null)
			{
				int rowCount = _filtergrid.DataTable.Rows.Count;
				TraceTopics.Desktop.verbose("FilterBar.SetTimerInterval DataTable row count: {}", rowCount);
					
				// Bands, with the default limits: up to 500 rows gives 50 ms, up to 15000 gives
				// 500 ms, above that 1000 ms.
				if (rowCount <= _smallDirectoryUpperLimit)
				{
					_filterTimer.Interval = s_SmallDirectoryTimeout;
					TraceTopics.Desktop.verbose("FilterBar.SetTimerInterval Setting filter timer interval to {} for small directory", _filterTimer.Interval);
				}
				else if (rowCount <= _mediumDirectoryUpperLimit)
				{
					_filterTimer.Interval = s_MediumDirectoryTimeout;
					TraceTopics.Desktop.verbose("FilterBar.SetTimerInterval Setting filter timer interval to {} for medium directory", _filterTimer.Interval);
				}
				else if (rowCount > _mediumDirectoryUpperLimit)
				{
					_filterTimer.Interval = s_LargeDirectoryTimeout;
					TraceTopics.Desktop.verbose("FilterBar.SetTimerInterval Setting filter timer interval to {} for large directory", _filterTimer.Interval);
				}
			}
			else
			{
				TraceTopics.Desktop.verbose("FilterBar.SetTimerInterval no data table, or no data rows. Not updating filter timer interval");
			}
		}

		public void ColumnsUpdated()
		{
			// Remove all of the filtertext controls and re-add them, even the unchanged columns (painting only takes 10 milliseconds)
			for (int i = Controls.Count - 1;i >= 0;i--)
			{
				FilterText ft = Controls[i] as FilterText;
				if (ft != null)
				{
					Controls.Remove(ft);
				}
			}
			// Boxes are added in column order, which the first-visible lookup in the layout code
			// depends on.
			foreach (DataGridColumnStyle cs in _filtergrid.TableStyle.GridColumnStyles)
			{
				if (!(cs is FillerColumn))
				{
					FilterText ft = new FilterText(this,cs);
					this.Controls.Add(ft);

					DataGridLabelColumn dglc = cs as DataGridLabelColumn;
					if (dglc != null && !dglc.AllowFiltering)
					{
						ft.Enabled = false;
					}

					ft.TextChanged += FilterText_TextChanged;
					ft.KeyPress += FilterText_OnKeyPress;
					ft.KeyUp += FilterText_KeyUp;
					ft.KeyDown += FilterText_KeyDown;
				
					cs.WidthChanged += Column_WidthChanged;
					IDataGridOptionalColumn gc = cs as IDataGridOptionalColumn;
					if (gc != null)
					{
						gc.VisibilityChanged += Column_VisibilityChanged;
					}
				}
			}

			// New boxes must be positioned at once, since the constructor placed them before they
			// were added to this control.
			UpdateLayout();
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			if (this.Visible)
				UpdateLayout();

			base.OnVisibleChanged (e);
		}


		protected override void OnResize(EventArgs e)
		{
			if (this.Visible)
				UpdateLayout();

			base.OnResize (e);
		}

		private void HorzScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			// We really need to allow it to handle any pending events before the positions are updated
			Application.DoEvents();
			UpdateLayout();
		}

		private void Column_WidthChanged(object sender, System.EventArgs e)
		{
			UpdateLayout();
		}

		private void Column_VisibilityChanged(object sender)
		{
			UpdateLayout();
		}

		private void DataGrid_DoubleClick(object sender, System.EventArgs e)
		{
			// A double click on a column header or resize border may auto-size the column,
			// so update the layout once the grid has finished handling the click

			try
			{
				Point cursorPos = Control.MousePosition;
				cursorPos = _filtergrid.DataGrid.PointToClient(cursorPos);
				DataGrid.HitTestInfo hittest = _filtergrid.DataGrid.HitTest(cursorPos.X,cursorPos.Y);

				if ( hittest.Type == DataGrid.HitTestType.ColumnResize ||
					 hittest.Type == DataGrid.HitTestType.ColumnHeader )
				{
					// Deferred so the grid finishes its own auto-size first and the boxes read the
					// new column widths.
					BeginInvoke(new MethodInvoker(this.UpdateLayout));
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Desktop.exception(ex,"DirectoryControl.Datagrid_DoubleClick");
			}

		}

		private void GridColumnStyles_CollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			if (e.Action == CollectionChangeAction.Add)
			{
				UpdateLayout();
			}
		}

		private void UpdateLayout()
		{
			// Only grab the first controls height, since they are all the same size
			bool founditem = false;
			foreach (Control con in Controls)
			{
				FilterText ftext = con as FilterText;
				if (ftext != null)
				{
					ftext.UpdatePosition();
					if (!founditem && ftext.Visible)
					{
						founditem = true;
						// Top is counted twice to leave the same margin below the box as above it;
						// with Top 2 and height 20 the bar is 24 high.
						Height = ftext.Top + ftext.Top + ftext.Height;
					}
				}
			}
		}

		private void FilterText_TextChanged(object sender, EventArgs e)
		{
			// Called when user types (after pressing 'a', for example)

			if (_filterTimer.Interval == s_SmallDirectoryTimeout)
			{
				TraceTopics.Desktop.note("FilterBar.FilterText_TextChanged Timer interval set to Small Directory Timeout, bypassing timer--calling FilterDataTable directly");
				FilterDataTable();
				return;
			}
			TraceTopics.Desktop.note("FilterBar.FilterText_TextChanged Restarting filter timer");
			_filterTimer.Stop();
			_filterTimer.Start();
		}

		private void OnFilterTimerTick(object sender, EventArgs e)
		{
			TraceTopics.Desktop.note("FilterBar.OnFilterTimerTick Stopping filter timer");
			_filterTimer.Stop();
			FilterDataTable();
		}

		/// <summary>
		/// Builds one LIKE clause per visible box with text and joins them with AND; no text
		/// anywhere clears the filter.
		/// </summary>
		private void FilterDataTable()
		{
			string sFilter = null;
			foreach (Control con in Controls)
			{
				FilterText ftext = con as FilterText;
				// Ensure both: that it exist as a filter, an that the filter is visible
				if (ftext != null && ftext.Visible)
				{
					string str = ftext.Text;
					// Trailing spaces are dropped so that a space typed to jump to the next box
					// does not narrow the match.
					str = str.TrimEnd();
					if (str.Length > 0)
					{
						// Doubled quotes keep the text from closing the quoted literal in the
						// filter expression.
						str = str.Replace("'","''");
						// Only want to match the beginning
						if (str.Length > 0)
						{
							// The first character is left as is; '*' and '%' after it are
							// bracketed so they match literally instead of acting as wildcards.
							str = str.Substring(0,1) + str.Substring(1).Replace("*", "[*]");
						}
						if (str.Length > 0)
						{
							str = str.Substring(0,1) + str.Substring(1).Replace("%","[%]");
						}
						try
						{
							if ( sFilter == null )
							{

								// Convert to string lets columns of any type be matched by prefix;
								// the trailing '*' makes it a starts-with match.
								sFilter = string.Format("Convert([{0}],'System.String') LIKE '{1}*'", ftext.ColumnStyle.MappingName, str);
							}
							else
							{
								sFilter = string.Format("{2} AND Convert([{0}], 'System.String') LIKE '{1}*'", ftext.ColumnStyle.MappingName, str, sFilter);
							}
						}
						catch (Exception ex)
						{
							TraceTopics.Desktop.exception(ex,"FilterBar.FilterDataTable dir:{} column:{} filter:{}", _filtergrid.DirectoryName, ftext.ColumnStyle.MappingName,str);
						}
					}
				}
			}
			
			TraceTopics.Desktop.note("FilterBar.FilterDataTable filter:{} table:{}",sFilter, _filtergrid.DirectoryName);
			using (new Hourglass(ParentForm))
			{
				try
				{
					if ( sFilter != null )
					{
						_filtergrid.DataTable.DefaultView.RowFilter = sFilter;
						_filtergrid.Invalidate();
						_filtergrid.Update();
						
						// Be safe, make sure we are visible
						if (!Visible)
						{
							Visible = true;
						}
					}
					else
					{
						_filtergrid.DataTable.DefaultView.RowFilter = string.Empty;
					}
				}
				catch (Exception ex)
				{
					TraceTopics.Desktop.exception(ex,"FilterBar.FilterDataTable");
				}
			}
		}

		private void FilterText_KeyUp(object sender, KeyEventArgs e)
		{
			// Because of the way the datagrid works, we have to hack in the ability to set the current cell
			if (e.KeyCode == Keys.Down)
			{
				try
				{
					// Sets a cell in a different column first so the grid registers the change,
					// then lands on the first row.
					if (_filtergrid.DataGrid.CurrentCell.ColumnNumber == 0)
					{
						_filtergrid.DataGrid.CurrentCell = new DataGridCell(0,1);
					}
					else
					{
						_filtergrid.DataGrid.CurrentCell = new DataGridCell(0,0);
					}
				}
				catch (SystemException){}

				_filtergrid.DataGrid.Focus();
			}
		}

		private void FilterText_KeyDown(object sender, KeyEventArgs e)
		{
			// Allow filter boxes to automatically move to the previous filter box on backspace
			if (e.KeyCode == Keys.Back)
			{
				FilterText ftOldValue = sender as FilterText;
				if (ftOldValue != null)
				{
					if (ftOldValue.Text.Length == 0)
					{
						// Walks back through the tab order, skipping hidden boxes, and stops at
						// the first box that is not a filter box.
						for (FilterText ft = GetNextControl(ftOldValue,false) as FilterText; ft != null ; ft = this.GetNextControl(ft,false) as FilterText )
						{
							if (ft.Visible)
							{
								ft.Focus();
								ft.SelectionStart = ft.Text.Length;
								e.Handled = true;
								return;
							}
						}
					}
				}
			}
		}

		private void FilterText_OnKeyPress(object sender, KeyPressEventArgs e)
		{
			// 27 is the Escape character.
			if (e.KeyChar == 27)
			{
				ClearSearch();
				e.Handled = true;
			}
			else
			{
				if (!this.Visible)
				{
					Visible = true;
				}

				if (e.KeyChar == ' ')
				{
					FilterText ftOldValue = sender as FilterText;

					// A space in an empty box moves to the next box instead of being typed.
					if (ftOldValue.Text.Length == 0)
					{
						FilterText ft = GetNextFilterText(ftOldValue);
						if (ft != null)
						{
							ft.Focus();
						}
						e.Handled = true;
					}
				}
			}
		}

		public void ClearSearch()
		{
			foreach (Control con in Controls)
			{
				FilterText ft = con as FilterText;
				if (ft != null)
				{
					ft.Text = string.Empty;
				}
			}

			using(new Hourglass(ParentForm))
			{
				_filtergrid.DataTable.DefaultView.RowFilter = string.Empty;
				Visible = false;
			}
		}

		private void DataGridOnKeyPress(object sender, KeyPressEventArgs e)
		{
			// Show search text boxes
			if (Char.IsLetterOrDigit(e.KeyChar))
			{
				// The first letter or digit typed in the grid goes into the leftmost empty box;
				// the walk wraps round and stops on returning to the first box.
				Visible = true;
				FilterText firstFt = GetFirstFilterText();
				FilterText ft = firstFt;
				while (ft != null)
				{
					if (ft.Text.Length == 0)
					{
						ft.Focus();
						ft.Text += e.KeyChar.ToString();
						ft.SelectionStart = ft.Text.Length;

						e.Handled = true;
						return;
					}

					ft = GetNextFilterText(ft);
					if (ft == firstFt)
					{
						break;
					}
				}
			}
		}

		private void DataGridOnKeyDown(object sender, KeyEventArgs e)
		{
			// Clear and remove search text boxes
			if (!e.Alt && !e.Control)
			{
				if (e.KeyCode == Keys.Escape)
				{
					ClearSearch();
					e.Handled = true;
				}
				else if (e.KeyCode == Keys.Space)
				{
					Visible = true;
					FilterText ftFirst = GetFirstFilterText();
					if (ftFirst != null)
					{
						FilterText ft = GetNextFilterText(ftFirst);
						if (ft != null)
						{
							ft.Focus();
							e.Handled = true;
						}
					}
				}
			}
		}

		private FilterText GetFirstFilterText()
		{
			FilterText first = null;
			foreach (Control con in Controls)
			{
				// Order is by screen position (Left), not by collection order, and only visible,
				// enabled boxes count.
				if (con is FilterText && con.Visible && con.Enabled)
				{
					if (first == null)
					{
						first = con as FilterText;
					}
					else
					{
						if (con.Left < first.Left)
						{
							first = con as FilterText;
						}
					}
				}
			}
			return first;
		}

		private FilterText GetNextFilterText(FilterText ft)
		{
			FilterText first = null;
			foreach (Control con in Controls)
			{
				if (con is FilterText && con.Visible && con.Enabled)
				{
					// Picks the nearest box to the right of the given one; with none to its right
					// it wraps to the leftmost box.
					if (first == null && con.Left > ft.Left)
					{
						first = con as FilterText;
					}
					else if ((ft.Left < con.Left) && (con.Left < first.Left))
					{
						first = con as FilterText;
					}
				}
			}

			if (first == null)
			{
				first = GetFirstFilterText();
			}

			return first;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Unsubscribe from everyone first
				_filtergrid.DataGrid.KeyDown -= DataGridOnKeyDown;
				_filtergrid.DataGrid.KeyPress -= DataGridOnKeyPress;
				_filtergrid.DataGrid.HorizontalScrollBar.Scroll -= HorzScrollBar_Scroll; 
				
				if (_filtergrid.TableStyle != null)
				{
					_filtergrid.TableStyle.GridColumnStyles.CollectionChanged -= GridColumnStyles_CollectionChanged;
					
					foreach (DataGridColumnStyle cs in _filtergrid.TableStyle.GridColumnStyles)
					{
						IDataGridOptionalColumn gc = cs as IDataGridOptionalColumn;
						if (gc != null)
						{
							gc.VisibilityChanged -= Column_VisibilityChanged;
						}
					}
				}

				// If we were listening to row-changed events, remove the subscription:
				if (_filtergrid.DataTable != null)
				{
					// A fresh delegate removes the same handler, because delegate equality is by
					// target and method.
					_filtergrid.DataTable.RowChanged -= new DataRowChangeEventHandler(OnDataTableRowChanged);
				}

				// Dispose of the timer we are using to prevent quick/flip UI updates:
				_filterTimer.Dispose();

			}
			base.Dispose( disposing );
		}

		#region FilterText
		/// <summary>
		/// This class extends TextBoxes to save references to outer controls in order
		/// to allow events to bubble up easily.
		/// </summary>
		private class FilterText : TextBox 
		{
			private DataGridColumnStyle _colstyle;
			
			private FilterBar _filterbar;
			
			public DataGridColumnStyle ColumnStyle
			{
				get { return _colstyle; }
			}

			public FilterText(FilterBar fb, DataGridColumnStyle cs) : base()
			{
				_filterbar = fb;
				_colstyle = cs;

				Top = 2;
				UpdatePosition();
				
				// Initialize the back and fore colors to the system info/text colors
				BackColor = SystemColors.Info;
				ForeColor = SystemColors.InfoText;
				
				Text = string.Empty;
			}
			
			protected override void OnEnabledChanged(EventArgs e)
			{
				if (Enabled)
				{
					// Initialize the back and fore colors to the system info/text colors
					BackColor = SystemColors.Info;
					ForeColor = SystemColors.InfoText;
				}
				else
				{
					// Initialize the back and fore colors to the regular text colors
					BackColor = SystemColors.Control;
					ForeColor = SystemColors.ControlText;
				}
				base.OnEnabledChanged (e);
			}
			
			public void UpdatePosition()
			{
				// First determine visibility on mapping name (to ignore blank columns)
				IDataGridOptionalColumn gc = _colstyle as IDataGridOptionalColumn;
				if (gc != null)
				{
					Visible = gc.Visible;
				}
				else if (_colstyle.MappingName.Length == 0)
				{
					Visible = false;
				}
				else
				{
					Visible = true;
				}
				if (Visible)
				{
					// Then index into the datagrid to find all of the visible (i.e. up to this object) columns
					int left = _filterbar._filtergrid.DataGrid.HorizontalScrollBar.Value * -1;

					for (int i=0;i<_colstyle.DataGridTableStyle.GridColumnStyles.Count;++i)
					{
						DataGridColumnStyle cs = _colstyle.DataGridTableStyle.GridColumnStyles[i];
						if (cs == _colstyle)
						{
							break;
						}

						// Selection columns are skipped and their width is not counted.
						if (cs is DummySelectionColumn)
						{
							continue;
						}
				
						IDataGridOptionalColumn gctest = cs as IDataGridOptionalColumn;
						if (gctest == null || (gctest != null && gctest.Visible))
						{
							left = left + cs.Width;
						}
					}

					// Two pixels narrower than the column, with Left shifted by one, so a small
					// gap shows between boxes.
					Width = _colstyle.Width-2;
					Left = DetermineLeftLocation(left);
					
					// Get the index of the column in the Table Style
					int index = _colstyle.DataGridTableStyle.GridColumnStyles.IndexOf(_colstyle);
					if(index>=0)TabIndex = index;
				}
			}

			/// <summary>
			/// Returns the left position for the filter given the current reading direction
			/// </summary>
			/// <param name="p_currentLeft">The calculated left position.  This is the left position assuming a normal left to right locale</param>
			/// <returns></returns>
			int DetermineLeftLocation(int p_currentLeft)
			{
				if(RightToLeft == RightToLeft.Yes)
				{
					// In right-to-left layout the position is mirrored against the bar width.
					return ((_filterbar.Width - p_currentLeft - Width)-1);
				}
				else
				{
					return p_currentLeft + 1;
				}
			}
		}
		#endregion
	}
}
