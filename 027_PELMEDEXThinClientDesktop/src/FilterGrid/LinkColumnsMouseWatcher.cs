/*
 * Switches the parent control's cursor to a hand while the mouse is over a non-empty cell of a
 * link column that asks for one. The constructor subscribes to changes in the grid's column
 * collection and calls InitWatch. InitWatch attaches a single MouseMove handler only while some
 * visible DataGridLinkColumn exists, and removes it otherwise. _bWatchingMouse keeps the handler
 * from being added twice. Dispose detaches both handlers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Desktop.FilterGrid
{
    internal class LinkColumnsMouseWatcher : IDisposable
    {
        private FilterGrid _filterGrid;
        private bool _bWatchingMouse;

        public LinkColumnsMouseWatcher(FilterGrid filtergrid)
        {
            _filterGrid = filtergrid;
            _filterGrid.TableStyle.GridColumnStyles.CollectionChanged += new CollectionChangeEventHandler(GridColumnStyles_CollectionChanged);
            InitWatch();
        }

        private void datagrid_MouseMove(object sender, MouseEventArgs e)
        {
            // While ConnManager reports the connection down, the cursor is left as it was.
            if (!ConnManager.Up)
            {
                return;
            }

            DataGrid.HitTestInfo hitTest = _filterGrid.TableStyle.DataGrid.HitTest(e.X, e.Y);
            // Row and Column are -1 outside the cell area, for example over headers, and that
            // resets the cursor to the default.
            if (hitTest.Row != -1 && hitTest.Column != -1)
            {
                DataGridLinkColumn linkColumn = _filterGrid.TableStyle.GridColumnStyles[hitTest.Column] as DataGridLinkColumn;
                // The cell is read from the DataTable's DefaultView at the hit row; DBNull or any
                // other non-string value gives the default cursor.
                if (linkColumn != null && linkColumn.ShowHandCursor(hitTest.Row))
                {
                    // Make sure there is a string value in the cell
                    string cellText = _filterGrid.DataTable.DefaultView[hitTest.Row][linkColumn.MappingName] as string;
                    if (cellText != null && cellText.Length > 0)
                    {
                        // The cursor is set on the grid's Parent, not on the grid.
                        _filterGrid.TableStyle.DataGrid.Parent.Cursor = Cursors.Hand;
                        return;
                    }
                }
            }
            _filterGrid.TableStyle.DataGrid.Parent.Cursor = Cursors.Default;
        }

        private void GridColumnStyles_CollectionChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
        {
            InitWatch();
        }

        private void InitWatch()
        {
            // One visible link column is enough to start watching, so the loop returns at the
            // first one it finds.
            foreach (DataGridColumnStyle colstyle in _filterGrid.TableStyle.GridColumnStyles)
            {
                DataGridLinkColumn linkstyle = colstyle as DataGridLinkColumn;
                if (linkstyle != null && linkstyle.Visible)
                {
                    if (!_bWatchingMouse)
                    {
                        _bWatchingMouse = true;
                        _filterGrid.TableStyle.DataGrid.MouseMove += new MouseEventHandler(datagrid_MouseMove);
                    }
                    return;
                }
            }

            // If we got here, we have no link columns that are visible, so stop watching for events
            if (_bWatchingMouse)
            {
                _bWatchingMouse = false;
                // Removing with a new delegate works because delegates for the same method and
                // target compare equal.
                _filterGrid.TableStyle.DataGrid.MouseMove -= new MouseEventHandler(datagrid_MouseMove);
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            try
            {
                // Removing a handler that is not attached does nothing; any exception here is
                // swallowed so Dispose always clears _filterGrid.
                _filterGrid.TableStyle.GridColumnStyles.CollectionChanged -= new CollectionChangeEventHandler(GridColumnStyles_CollectionChanged);
                _filterGrid.TableStyle.DataGrid.MouseMove -= new MouseEventHandler(datagrid_MouseMove);
            }
            catch
            {
            }

            _filterGrid = null;
        }

        #endregion
    }
}
