/*
 * Extends the WinForms DataGrid with keyboard, mouse and clipboard behavior for the filter grid.
 * TableStyles change events keep _tablestyle pointing at the first table style, and several
 * handlers skip their extra behavior while it is null. Tab and Shift+Tab jump to the configured
 * next or previous control, and Up and Down stop at the ends of the list. Ctrl+C and the clipboard
 * menu raise CopyToClipboard, and a subscriber does the actual copying. CancelColumnMouseDown and
 * CancelColumnMouseUp can veto presses on column headers, and the FillerColumn header ignores
 * presses. Wheel scrolling arrives through a MouseScroller.
 */
using System;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Desktop.FilterGrid
{
	public class FilterDataGrid : DataGrid, IClipboardMenuSupport
	{
		/// <summary>
		/// Created in the constructor and disposed with the grid; its scroll events are forwarded
		/// to the base wheel handling.
		/// </summary>
		private MouseScroller _mousescroller;
		private Control _controlPrev = null;
		private Control _controlNext = null;

		public event EventHandler CopyToClipboard;
        /// <summary>
        /// Mirrors TableStyles[0], or null when there is no table style.
        /// </summary>
        private DataGridTableStyle _tablestyle = null;

		public FilterDataGrid()
		{
			TableStyles.CollectionChanged += new CollectionChangeEventHandler(TableStyles_CollectionChanged);
			_mousescroller = new MouseScroller(this);
			_mousescroller.MouseScroll += new MouseEventHandler(Mousescroller_MouseScroll);

			BackgroundColor = SystemColors.Window;
		}

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_mousescroller.Dispose();
				_mousescroller = null;
			}

			base.Dispose(disposing);
		}
		#endregion

		/// <summary>
		/// Scroll bars to allow fake columns to adjust their size
		/// </summary>
		public ScrollBar VerticalScrollBar { get { return VertScrollBar; } }
		/// <summary>
		/// Exposes the base grid's protected scrollbars so FillerColumn can read the horizontal
		/// offset and the vertical scrollbar's visibility.
		/// </summary>
		public ScrollBar HorizontalScrollBar { get { return HorizScrollBar; } }

		/// <summary>
		/// Depending on tab direction, go to different controls
		/// </summary>
		public Control PrevControl
		{
			get { return _controlPrev; }
			set { _controlPrev = value; }
		}

		public Control NextControl
		{
			get { return _controlNext; }
			set { _controlNext = value; }
		}

		protected override bool IsInputChar(char charCode)
		{
			// Letters and digits count as input characters, so they reach the grid's key handling
			// instead of being treated as dialog mnemonics.
			if (Char.IsLetterOrDigit(charCode))
			{
				return true;
			}
			else
			{
				return base.IsInputChar(charCode);
			}
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Strips the modifiers held right now from keyData; for example, Shift+Tab gives Tab
			// while Shift is down.
			Keys keyCode = (keyData & ~Control.ModifierKeys);

			if (keyCode == Keys.Tab)
			{
				// Only Shift alone counts, so Ctrl+Shift+Tab moves to the next control.
				bool shiftHit = (Control.ModifierKeys == Keys.Shift);
				
				// When no control is set for that direction, Tab falls through to the base
				// dialog-key handling.
				if (shiftHit && _controlPrev != null)
				{
					_controlPrev.Focus();
					return true;
				}

				else if (!shiftHit && _controlNext != null)
				{
					_controlNext.Focus();
					return true;
				}
			}

			else if (keyCode == Keys.Up || keyCode == Keys.Down)
				return false;

			//Control-C
			else if (((keyData & ~Control.ModifierKeys) == Keys.C) && (Control.ModifierKeys & Keys.Control) == Keys.Control)
                return false;

            //Control-A
            else if (((keyData & ~Control.ModifierKeys) == Keys.A) && (Control.ModifierKeys & Keys.Control) == Keys.Control)
                return false;

			// Up, Down, Ctrl+C and Ctrl+A return false above, leaving them to OnKeyDown; every
			// other key goes to the base handling, whose exceptions are traced and reported as not
			// handled.
			try
			{
				return base.ProcessDialogKey(keyData);
			}
			catch(Exception ex)
			{
				TraceTopics.Desktop.exception(ex, "FilterDataGrid.ProcessDialogKey");			
			}

			return false;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
            if (_tablestyle != null && e.KeyCode == Keys.Up)
            {
                // Up on row 0 is swallowed, so the grid does not move.
                if (_tablestyle.DataGrid.CurrentRowIndex == 0) // At top of list?
                {
                    e.Handled = true;
                    return;
                }
            }

            // The bottom check runs only when DataSource is a DataTable; with 10 rows in its
            // DefaultView, Down stops at index 9.
            DataTable dt = DataSource as DataTable;
            if (_tablestyle != null && dt != null && e.KeyCode == Keys.Down)
            {
                if (_tablestyle.DataGrid.CurrentRowIndex == dt.DefaultView.Count - 1) // At bottom of list?
                {
                    e.Handled = true;
                    return;
                }
            }

			// Ctrl+C raises CopyToClipboard and marks the key handled even with no subscriber,
			// then still passes the key to base OnKeyDown.
			if(e.KeyCode == Keys.C && e.Control)
			{
				if(CopyToClipboard != null)
				{
					CopyToClipboard(this, EventArgs.Empty);
				}
				e.Handled = true;
			}

			base.OnKeyDown (e);
		}

        #region TableStyles Collection Changed

        private void TableStyles_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            if (TableStyles.Count > 0)
            {
                _tablestyle = TableStyles[0];
            }
            else
            {
                _tablestyle = null;
            }
        }

        #endregion

        #region Reorder Column on Drag

        public event System.Windows.Forms.MouseEventHandler StartReorderColumn;

        protected virtual void OnStartReorderColumn(MouseEventArgs e)
        {
            try
            {
                if (StartReorderColumn != null)
                {
                    StartReorderColumn(this, e);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Desktop.warning("FilterDataGrid.StartReorderColumn event handler threw exception, ignore: {}", ex.Message);	
            }
        }

        /// <summary>
        /// Cleared on every press and set on a left press over a column resize handle, so OnMouseUp
        /// can tell a resize from a header click.
        /// </summary>
        private bool _resizing;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // StartReorderColumn fires on every press, before any hit test; exceptions from its
            // handlers are only logged.
            OnStartReorderColumn(e);

            _resizing = false;

            if (e.Button == MouseButtons.Left &&
                _tablestyle != null)
            {
                DataGrid.HitTestInfo hitTest = HitTest(e.X, e.Y);
                if (hitTest.Type == DataGrid.HitTestType.ColumnHeader)
                {
                    // Guards against a hit column index past the end of the first table style's
                    // column styles.
                    if (_tablestyle.GridColumnStyles.Count > hitTest.Column) // Sanity check
                    {
                        DataGridColumnStyle dgcs = _tablestyle.GridColumnStyles[hitTest.Column];
                        // Returning skips base.OnMouseDown, so the grid neither selects anything
                        // nor starts reordering.
                        if (dgcs is FillerColumn)
                        { // No mouse stuff on spacer column
                            return;
                        }
                        else if (CancelColumnMouseDown != null
                                && CancelColumnMouseDown(dgcs))
                        {
                            TraceTopics.Desktop.note("FilterDataGrid eating mouse down event");
                            return; // Don't do any more processing (i.e. dont start column reordering)
                        }
                    }
                }
                else if (hitTest.Type == DataGrid.HitTestType.ColumnResize)
                {
                    _resizing = true;
                }
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left
                && CancelColumnMouseUp != null
                && _tablestyle != null)
            {
                DataGrid.HitTestInfo hitTest = HitTest(e.X, e.Y);
                // A release that ends a resize is never offered to CancelColumnMouseUp.
                if (hitTest.Type == DataGrid.HitTestType.ColumnHeader
                    && !_resizing
                    && CancelColumnMouseUp != null
                    && _tablestyle.GridColumnStyles.Count > hitTest.Column)
                {
                    DataGridColumnStyle dgcs = _tablestyle.GridColumnStyles[hitTest.Column];
                    if (CancelColumnMouseUp(dgcs))
                    {
                        TraceTopics.Desktop.note("FilterDataGrid eating mouse up event");
                        return; // Don't do any more processing (i.e. dont start column reordering)
                    }
                }
            }

            base.OnMouseUp(e);
        }

        /// <summary>
        /// Handlers return true to stop the grid's own handling of a press or release on the given
        /// column's header.
        /// </summary>
        public delegate bool CancelColumnMouseUpDelgate(DataGridColumnStyle cs);
        public event CancelColumnMouseUpDelgate CancelColumnMouseUp;

        public delegate bool CancelColumnMouseDownDelgate(DataGridColumnStyle cs);
        public event CancelColumnMouseDownDelgate CancelColumnMouseDown;

        #endregion

		#region Mouse Scrolling
		private void Mousescroller_MouseScroll(object sender, MouseEventArgs e)
		{
			// Sends the scroll straight to the DataGrid's wheel handling.
			base.OnMouseWheel(e);
		}
		#endregion

		#region IClipboardMenuSupport Members

		/// <summary>
		/// Copy is the only clipboard action supported; the other Can properties return false and
		/// their Perform methods do nothing.
		/// </summary>
		public bool CanUndo
		{
			get { return false; }
		}

		public bool CanCopy
		{
			get 
			{
				try
				{
					// Copy is offered only when there is a subscriber and the current row index is
					// above 0; a null _tablestyle throws, which is caught and reported as false.
					if(CopyToClipboard != null && (_tablestyle.DataGrid.CurrentRowIndex > 0))
					{
						return true;
					}
				}
				catch
				{
				}
				return false;
			}
		}

		public void PerformSelectAll()
		{
			//no support
		}

		public void PerformCopy()
		{
			// Copying is left entirely to CopyToClipboard subscribers; with none, nothing happens.
			if(CopyToClipboard != null)
			{
				CopyToClipboard(this, EventArgs.Empty);
			}
		}

		public void PerformCut()
		{
			//no support
		}

		public bool CanDelete
		{
			get { return false; }
		}

		public void PerformDelete()
		{
			//no support
		}

		public bool CanPaste
		{
			get { return false; }
		}

		public bool CanSelectAll
		{
			get { return false; }
		}

		public bool CanCut
		{
			get { return false; }
		}

		public void PerformPaste()
		{
			//no support
		}

		public void PerformUndo()
		{
			//no support
		}

		#endregion 
	}
}
