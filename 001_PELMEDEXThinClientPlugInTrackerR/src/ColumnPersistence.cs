using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using PELMEDEX.Client.Common.UI;
using PELMEDEX.IceLib.Connection.Extensions;
using PELMEDEX.ThinClient.Desktop;


namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    /// <summary>
    ///   The ColumnPersistence handles the view aspects of the data grid view.  I.e.
    /// the persisting/retrieving of the columns information to/from the profile.
    /// </summary>
    internal class ColumnPersistence
    {
        #region Private Members

        private DirectoryState _DirectoryState;
        private DataGridView _DataGridView;
        private string _StateKey;
        private string _ProfileNamespace;
        private CustomProfile _Profile;
        private bool _SubscribedForColumnChanges;
        private string _FillerColumnName;
        #endregion

        #region Public Constructors

        /// <summary>
        /// The main constructor for the ColumnPersistence object.
        /// </summary>
        /// <param name="dataGridView">The parent data grid view that the UI object is associated with.</param>
        /// <param name="fillerColumnName">
        /// The name of the filler column.  This is the 'stuffer' column that will be used to fill the 
        /// grid when the visible columns do not fill the view.
        /// </param>
        /// <param name="profileNameSpace">
        /// The namespace in the profile set for the data grid view directory state that this particular 
        /// settings are persisted in.
        /// </param>
        /// <param name="stateKey">
        /// The key where the directory state for this data grid is stored in the directory.
        /// </param>
        public ColumnPersistence(DataGridView dataGridView, string fillerColumnName, string profileNameSpace, string stateKey)
        {
            PELMEDEX.Guard.ArgumentNotNull(dataGridView, "dataGridView");

            this._DataGridView = dataGridView;
            this._FillerColumnName = fillerColumnName;
            this._ProfileNamespace = profileNameSpace;
            this._StateKey = stateKey;

            // The order matters: the saved state has to be loaded (or defaults captured) before
            // the grid is set up, and the handlers are attached last so that setting up the grid
            // does not fire saves.
            _Profile = new CustomProfile(ConnManager.IceLibSession);
            InitializeDirectoryState();
            if (_DataGridView.InvokeRequired)
            {
                _DataGridView.BeginInvoke(new MethodInvoker(delegate
                {
                    InitializeGridColumns();
                    SubscribeForColumnChanges();
                }));
            }
            else
            {
                InitializeGridColumns();
                SubscribeForColumnChanges();
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// THREADING NOTE:  This method must be called in the CONTEXT of the control.
        /// </summary>
        private void InitializeGridColumns()
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                try
                {
                    // When called off the UI thread it reposts itself with BeginInvoke and returns
                    // at once, so the columns may be set up after the constructor has already
                    // returned.
                    if (_DataGridView.InvokeRequired)
                    {
                        TraceTopics.RelatedInteractions.status("Invoke is required in InitializeGridColumns.  Calling BeginInvoke now.");
                        _DataGridView.BeginInvoke(new MethodInvoker(InitializeGridColumns));
                        return;
                    }
                    else
                    {
                        TraceTopics.RelatedInteractions.status("Invoke is not required in InitializeGridColumns.");
                    }

                    if (_DirectoryState == null)
                    {
                        TraceTopics.RelatedInteractions.warning("Directory state was null.  NOT initializeing DataGridView with the directory state settings.");
                        return;
                    }

                    TraceTopics.RelatedInteractions.status("Initializing DataGridView with the directory state settings.");

                    // Saved columns that no longer exist in the grid are skipped, and grid columns
                    // absent from the state keep their designer settings.
                    foreach (ColumnState columnState in this._DirectoryState.Columns)
                    {
                        if (this._DataGridView.Columns.Contains(columnState.ColumnName))
                        {
                            this._DataGridView.Columns[columnState.ColumnName].DisplayIndex = columnState.DisplayIndex;
                            this._DataGridView.Columns[columnState.ColumnName].Visible = columnState.Visible;
                            this._DataGridView.Columns[columnState.ColumnName].Width = columnState.Width;
                        }
                    }

                    // A sort is applied only when the saved sort column still exists and a
                    // direction was saved.
                    if (this._DataGridView.Columns.Contains(this._DirectoryState.SortColumn) &&
                            this._DirectoryState.SortOrder != SortOrder.None)
                    {
                        ListSortDirection sortDirection =
                        (this._DirectoryState.SortOrder == SortOrder.Ascending) ?
                        ListSortDirection.Ascending : ListSortDirection.Descending;
                        this._DataGridView.Sort(this._DataGridView.Columns[this._DirectoryState.SortColumn], sortDirection);
                    }

                    if (this._DataGridView.Columns.Contains(this._FillerColumnName))
                    {
                        TraceTopics.RelatedInteractions.note("Found the filler column: {}.", this._FillerColumnName);
                        // The filler column is always moved to the last position and made visible,
                        // whatever the saved state says, so it soaks up the leftover width.
                        this._DataGridView.Columns[this._FillerColumnName].DisplayIndex = this._DataGridView.Columns.Count - 1;
                        this._DataGridView.Columns[this._FillerColumnName].Visible = true;
                    }
                    else
                    {
                        TraceTopics.RelatedInteractions.note("The filler column was not found, so it won't be used.");
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.RelatedInteractions.exception(exc, "Caught exception while trying to initialize the column settings.");
                }
            }
        }

        private void InitializeDirectoryState()
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                TraceTopics.RelatedInteractions.status("Initializing the directory state.");

                // When nothing can be retrieved, including when the connection is down or an error
                // occurs, the grid's current layout is captured as the in-memory state; nothing is
                // written to the profile here.
                if (!RetrieveDirectoryState())
                {
                    // If directory state does not exist, save default settings.
                    SaveCurrentGridSettingsToDirectoryState();
                }
            }
        }

        /// <summary>
        /// THREADING NOTE:  This method must be called in the CONTEXT of the control.
        /// Does not actually persist... persistence calls SaveCurrentGridSettingsToDirectoryState and SaveDirectoryState.
        /// Gets the directory state (column info) to be used to restore the state on the next application session.
        /// </summary>
        private void SaveCurrentGridSettingsToDirectoryState()
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                TraceTopics.RelatedInteractions.status("Saving the current grid settings.");
                // Build the columns to be sent to the server
                var columns =
                     from col in this._DataGridView.Columns.Cast<DataGridViewColumn>()
                     select new ColumnState(col.Name, col.Visible, col.Width, col.DisplayIndex);

                string sortColumnName = string.Empty;
                if (this._DataGridView.SortedColumn != null)
                {
                    sortColumnName = this._DataGridView.SortedColumn.Name;
                }

                // Captures the layout into memory only; SaveDirectoryState is what writes it to
                // the profile.
                this._DirectoryState = new DirectoryState(columns.ToList(), sortColumnName, this._DataGridView.SortOrder);
            }
        }

        /// <summary>
        /// THREADING NOTE:  This method must be called in the CONTEXT of the dialog.
        /// Trys to get the directory state from the directory that contains the column information.
        /// </summary>
        /// <returns>TRUE if successful, FALSE otherwise.</returns>
        private bool RetrieveDirectoryState()
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                TraceTopics.RelatedInteractions.status("Retrieving the directory state.");
                try
                {
                    if (ConnManager.IceLibSession.ConnectionState == IceLib.Connection.ConnectionState.Up)
                    {
                        ProfileItem profileItem = _Profile.GetProfileItem(_ProfileNamespace, _StateKey);
                        if (profileItem != null)
                        {
                            // The as cast leaves _DirectoryState null when the stored value is of
                            // another type, yet this still returns true, so no defaults are
                            // captured and InitializeGridColumns skips restoring.
                            this._DirectoryState = profileItem.Value as DirectoryState;
                            return true;
                        }
                        else
                        {
                            TraceTopics.RelatedInteractions.status("The DataGridView state did not exist in the profile namespace '{}' with state key '{}'.", this._ProfileNamespace, this._StateKey);
                            return false;
                        }
                    }
                    else
                    {
                        TraceTopics.RelatedInteractions.status("The DataGridView state not retrieved because the server connection was down.");
                        return false;
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.RelatedInteractions.exception(exc, "Caught an exception while trying to retrieve the DataGridView state from the server.");
                    return false;
                }
            }
        }

        /// <summary>
        /// THREADING NOTE:  This method must be called in the CONTEXT of the control.
        /// Saves the directory state to the directory.
        /// </summary>
        private void SaveDirectoryState()
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                TraceTopics.RelatedInteractions.status("Saving the directory state.");
                try
                {
                    if (ConnManager.IceLibSession.ConnectionState == IceLib.Connection.ConnectionState.Up)
                    {
                        // With no state loaded or captured, saves are skipped for the rest of the
                        // session.
                        if (this._DirectoryState == null)
                        {
                            TraceTopics.RelatedInteractions.note("_DirectoryState is null.  Returning without performing any actions.");
                            return;
                        }

                        // The latest grid layout is taken just before writing, so the handlers
                        // need not pass along what changed.
                        SaveCurrentGridSettingsToDirectoryState();

                        TraceTopics.RelatedInteractions.status("Saving DirectoryState to profile");
                        _Profile.SetProfileItem(_ProfileNamespace, _StateKey, _DirectoryState);
                        // The flush is asynchronous with no callback, so a failed write is not
                        // reported here.
                        _Profile.FlushChangesAsync(null, null);
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.RelatedInteractions.exception(exc, "DirectoryState not saved!");
                }
            }
        }

        /// <summary>
        /// THREADING NOTE:  This method must be called in the CONTEXT of the dialog.
        /// Subscribes to all the events pertaining to the columns.
        /// </summary>
        private void SubscribeForColumnChanges()
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                try
                {
                    // The flag keeps a second call from attaching the handlers twice, which would
                    // save twice for each change.
                    if (!this._SubscribedForColumnChanges)
                    {
                        TraceTopics.RelatedInteractions.verbose("Subscribing to ColumnChanged events");
                        this._DataGridView.ColumnDisplayIndexChanged +=
                                new DataGridViewColumnEventHandler(_DataGridView_ColumnDisplayIndexChanged);
                        this._DataGridView.ColumnStateChanged +=
                                new DataGridViewColumnStateChangedEventHandler(_DataGridView_ColumnStateChanged);
                        this._DataGridView.ColumnWidthChanged +=
                                new DataGridViewColumnEventHandler(_DataGridView_ColumnWidthChanged);
                        // Each of these events writes to the profile, so dragging a column width
                        // can cause many saves in a row.
                        this._DataGridView.Sorted +=
                                new EventHandler(_DataGridView_Sorted);
                        this._SubscribedForColumnChanges = true;
                    }
                    else
                    {
                        TraceTopics.RelatedInteractions.verbose("Already subscribed to column changed events, ignoring request to subscribe again");
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.RelatedInteractions.exception(exc, "Caught an exception while subscribing to the column changed events.");
                }
            }
        }
        #endregion

        #region Event handlers
        private void _DataGridView_Sorted(object sender, EventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                SaveDirectoryState();
            }
        }

        private void _DataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                SaveDirectoryState();
            }
        }

        private void _DataGridView_ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                SaveDirectoryState();
            }
        }

        private void _DataGridView_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                SaveDirectoryState();
            }
        }
        #endregion
    }
}
