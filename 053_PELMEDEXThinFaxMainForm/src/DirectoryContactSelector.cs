using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.Connection;

using PELMEDEX.ThinClient.Common;
// using PELMEDEX.ThinClient.Common.Controls;  (no such namespace; nothing of it is used here)

using PELMEDEX.ThinFax.Desktop;
using PELMEDEX.ThinFax.Framework;
using PELMEDEX.ThinFax.Login;
using PELMEDEX.ThinFax.Resources;
// using PELMEDEX.ThinFax.ExternalIntegration;  (nothing of it is used here)

namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>
	/// Control for selecting a user contact from a directory
	/// </summary>
	public class DirectoryContactSelector : UserControl
	{
		private Label lblSearch;
		private Label lblDirList;
		private TextBox txtSearchText;
		private ComboBox cmbDirectories;
		private DataGridView directoryGridView;
		private IContainer components;
		private Timer searchTextTimer;

		private static string DEFAULT_DIRECTORY_KEY = "DefaultDirectory";
		private ProgressBar loadDirProgressBar;
		private Button prev;
		private Timer changeDirectoryTimer;

		private DirectoriesManager _manager;
		private DirectoryConfiguration _dirConfig;
		private ContactDirectory _currentDirectory;
		private Label lblViewingContacts;
		private Button next;

		private int _pageSize = 25;
		private ContactDirectoryWatchSettings _directoryWatchSettings;

		private Panel _errorPanel;
		private DataGridViewTextBoxColumn DisplayNameColumn;
		private DataGridViewTextBoxColumn FaxColumn;
		private DataGridViewTextBoxColumn CompanyColumn;
		private DataGridViewTextBoxColumn BusinessPhoneColumn;

		/// <summary>
		/// Constructor.
		/// </summary>
		public DirectoryContactSelector()
		{
			InitializeComponent();
			InitializeErrorControls();

			// Handle focus events of all the controls so we can forward the focus
			// back to our control

			txtSearchText.GotFocus += new EventHandler(this.OnControlGotFocus);
			directoryGridView.GotFocus += new EventHandler(this.OnControlGotFocus);
			cmbDirectories.GotFocus += new EventHandler(this.OnControlGotFocus);

			txtSearchText.LostFocus += new EventHandler(this.OnControlLostFocus);
			directoryGridView.LostFocus += new EventHandler(this.OnControlLostFocus);
			cmbDirectories.LostFocus += new EventHandler(this.OnControlLostFocus);

			// Set up default initial focus to our grid control
			this.ActiveControl = directoryGridView;

			// Set up directory grid view
			// Better to add columns explicitly to the dGV instead of auto-generating them
			directoryGridView.AutoGenerateColumns = false;
			directoryGridView.KeyDown += new KeyEventHandler(OnDataGridViewKeyDown);
			directoryGridView.KeyPress += new KeyPressEventHandler(OnDataGridViewKeyPress);
			directoryGridView.MouseDoubleClick += new MouseEventHandler(OnDataGridViewDoubleClick);
			
			DisplayNameColumn = new DataGridViewTextBoxColumn();
			DisplayNameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			DisplayNameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			DisplayNameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			DisplayNameColumn.DataPropertyName = "DisplayName";
			DisplayNameColumn.HeaderText = Localization.LoadString("COL_DISPLAY_NAME");
			DisplayNameColumn.Name = "DisplayName";
			DisplayNameColumn.ReadOnly = true;

			FaxColumn = new DataGridViewTextBoxColumn();
			FaxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			FaxColumn.DataPropertyName = "Fax";
			FaxColumn.HeaderText = Localization.LoadString("COL_FAX");
			FaxColumn.Name = "Fax";
			FaxColumn.ReadOnly = true;
			FaxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

			CompanyColumn = new DataGridViewTextBoxColumn();
			CompanyColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			CompanyColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			CompanyColumn.DataPropertyName = "Company"; 
			CompanyColumn.HeaderText = Localization.LoadString("COL_COMPANY");
			CompanyColumn.Name = "Company";
			CompanyColumn.ReadOnly = true;

			BusinessPhoneColumn = new DataGridViewTextBoxColumn();
			BusinessPhoneColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			BusinessPhoneColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			BusinessPhoneColumn.DataPropertyName = "BusinessPhone"; 
			BusinessPhoneColumn.HeaderText = Localization.LoadString("COL_BUSINESS_PHONE");
			BusinessPhoneColumn.Name = "BusinessPhone";
			BusinessPhoneColumn.ReadOnly = true;
			
			directoryGridView.Columns.AddRange( new DataGridViewColumn[] { DisplayNameColumn, FaxColumn, CompanyColumn, BusinessPhoneColumn } );
			
			txtSearchText.KeyUp += new KeyEventHandler(OnSearchTextKeyUp);

			// Watching the directory configuration starts asynchronously. The dropdown is filled
			// only in ConfigStartWatchingAsyncCompleted, so the list is empty until that
			// completes.
			_manager = DirectoriesManager.GetInstance(ConnManager.IceLibSession);
			_dirConfig = new DirectoryConfiguration(_manager);
			_dirConfig.StartWatchingAsync(ConfigStartWatchingAsyncCompleted, null);

		}

		/// <summary>
		/// Initializes the ui controls which are displayed when there are errors loading contacts
		/// </summary>
		private void InitializeErrorControls()
		{
			_errorPanel = new Panel();
			_errorPanel.BackColor = Color.White;
			_errorPanel.BorderStyle = BorderStyle.FixedSingle;

			Label _label = new Label();
			_label.ForeColor = Color.Gray;
			_label.Text = Localization.LoadString("LOAD_DIRECTORY_ERROR");
			_label.TextAlign = ContentAlignment.MiddleCenter;
			_label.Dock = DockStyle.Fill;

			_errorPanel.Controls.Add(_label);
		}

		/// <summary>
		/// Displays the error controls for when the directory can not be loaded or fails to load
		/// </summary>
		private void ShowErrorControls()
		{
			// Async completions may arrive off the UI thread. BeginInvoke queues the call on the
			// UI thread and returns at once, so the panel changes happen later, not before this
			// returns.
			if (InvokeRequired)
			{
				MethodInvoker _del = new MethodInvoker(ShowErrorControls);
				BeginInvoke(_del);
				return;
			}

			using (TraceTopics.MainForm.scope("DirectoryContactSelector.ShowErrorControls"))
			{
				try
				{
					loadDirProgressBar.Enabled = false;
					loadDirProgressBar.Visible = false;

					_errorPanel.Location = directoryGridView.Location;
					_errorPanel.Size = directoryGridView.Size;
					_errorPanel.Visible = true;

					// The panel is added to Controls each time it is shown and removed when
					// hidden. It is placed over the grid using the grid's current location and
					// size.
					Controls.Add(_errorPanel);
					directoryGridView.Visible = false;

				}
				catch (Exception err)
				{
					TraceTopics.MainForm.exception(err, "Exception caught in DirectoryContactSelector.ShowErrorControls");
					throw;
				}
			}
		}

		/// <summary>
		/// Hides the error controls indicating there were issues loading the directory
		/// </summary>
		private void HideErrorControls()
		{
			// LoadDirectoryContacts calls this before every load, so a previous error panel
			// disappears once a new load starts.
			if (InvokeRequired)
			{
				MethodInvoker _del = new MethodInvoker(HideErrorControls);
				BeginInvoke(_del);
				return;
			}

			using (TraceTopics.MainForm.scope("DirectoryContactSelector.HideErrorControls"))
			{
				try
				{
					directoryGridView.Visible = true;
					txtSearchText.Enabled = true;
					_errorPanel.Visible = false;
					// Removing the panel returns the layout to just the grid until the next error.
					Controls.Remove(_errorPanel);
				}
				catch (Exception err)
				{
					TraceTopics.MainForm.exception(err, "Exception caught in DirectoryContactSelector.HideErrorControls");
					throw;
				}
			}
		}

		private void OnControlLostFocus(object sender, EventArgs e)
		{
			// Focus changes on child controls are raised as this control's own GotFocus and
			// LostFocus events, so a parent form sees the selector as a single focus target.
			base.OnLostFocus(e);
		}

		private void OnControlGotFocus(object sender, EventArgs e)
		{
			base.OnGotFocus(e);		
		}

		/// <summary>
		/// Override the default Dispose method to handle component disposal
		/// </summary>
		/// <param name="disposing">If true, the components should be disposed</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				using (TraceTopics.MainForm.scope("DirectoryContactSelector.Dispose"))
				{
					try
					{
						// Exceptions while stopping are logged but not rethrown, so base.Dispose
						// below always runs.
						if (_currentDirectory != null && _currentDirectory.IsWatching())
						{
							_currentDirectory.StopWatching();
						}

						if (_dirConfig != null)
						{
							_dirConfig.StopWatching();
						}
					}
					catch (Exception err)
					{
						TraceTopics.MainForm.exception(err, "Exception caught in DirectoryContactSelector.Dispose while calling StopWatching()");
					}
				}
			}
			base.Dispose(disposing);
		}
	

		/// <summary>
		/// Override the default OnVisibleChanged behavior to set our focus
		/// </summary>
		/// <param name="e"></param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);

			if (Visible)
			{
				ActiveControl = directoryGridView;	
			}
		}

		/// <summary>
		/// Clears selected entries.
		/// </summary>
		public void ClearSelectedEntries()
		{
			txtSearchText.Clear();
			directoryGridView.ClearSelection();
		}

		/// <summary>
		/// Selected contact entries.
		/// </summary>
		public List<ContactEntry> SelectedContactEntries
		{
			get
			{
				using (TraceTopics.MainForm.scope("DirectoryContactSelector.SelectedContactEntries"))
				{
					try
					{
						// DataBoundItem is cast with "as", so a row not bound to a ContactEntry
						// adds null to the list rather than throwing.
						List<ContactEntry> _entries = new List<ContactEntry>(directoryGridView.SelectedRows.Count);
						foreach (DataGridViewRow _row in directoryGridView.SelectedRows)
						{
							_entries.Add(_row.DataBoundItem as ContactEntry);
						}
						return _entries;
					}
					catch (Exception _exc)
					{
						TraceTopics.MainForm.exception(_exc, "Exception caught in DirectoryContactSelector.SelectedContactEntries");
						throw;
					}
				}
			}
		}

		private delegate void ConfigStartWatchingAsyncCompletedDel(object sender, AsyncCompletedEventArgs e);

		private void ConfigStartWatchingAsyncCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (InvokeRequired)
			{
				ConfigStartWatchingAsyncCompletedDel _del = new ConfigStartWatchingAsyncCompletedDel(ConfigStartWatchingAsyncCompleted);
				BeginInvoke(_del, new object[] { sender, e });
				return;
			}

			using (TraceTopics.MainForm.scope("DirectoryContactSelector.ConfigStartWatchingAsyncCompleted"))
			{
				try
				{
					if (e.Error == null)
					{
						TraceTopics.MainForm.note("No errors detected, populating the list of available directories");
						PopulateDirectoryList();
					}					
					else
					{
						TraceTopics.MainForm.note("Error starting watch of directory list, disabling controls: {}", e.Error.Message);
						cmbDirectories.Items.Clear();
						cmbDirectories.Items.Add(Localization.LoadString("ERROR_LOADING_DIRECTORY_LIST"));
						// Selecting this placeholder raises SelectedValueChanged and starts the
						// directory timer. SetNewDirectory then ignores it because the item is not
						// a DirectoryMetadata.
						cmbDirectories.SelectedIndex = 0;
						// Both inputs stay disabled until a later successful load;
						// HideErrorControls re-enables only the search box.
						this.txtSearchText.Enabled = false;
						directoryGridView.Enabled = false;
					}
				}
				catch (Exception _exc)
				{
					TraceTopics.MainForm.exception(_exc, "Exception caught in DirectoryContactSelector.ConfigStartWatchingAsyncCompleted");
					throw;
				}
			}
		}

		private void PopulateDirectoryList()
		{
			using (TraceTopics.MainForm.scope("DirectoryContactSelector.PopulateDirectoryList"))
			{
				// attempt to load previously selected value
				string _defaultDirectoryId = LocalSettings.GetValue(DEFAULT_DIRECTORY_KEY, String.Empty);
				TraceTopics.MainForm.note("Retrieved previously selected directory: {}", _defaultDirectoryId);

				DirectoryMetadata _companyDirectory = null;

				ReadOnlyCollection<DirectoryMetadata> _dirMetas = _dirConfig.GetList();
				cmbDirectories.Items.Clear();
				foreach (DirectoryMetadata _dirMeta in _dirMetas)
				{
					// Only Custom and Shared directories are offered. Other categories never
					// appear in the list.
					if (_dirMeta.Category == DirectoryMetadataCategory.Custom || _dirMeta.Category == DirectoryMetadataCategory.Shared)
					{
						// The first Shared directory is kept as the fallback when no remembered
						// directory is found.
						if (_companyDirectory == null && _dirMeta.Category == DirectoryMetadataCategory.Shared)
						{
							// we default the directory to the company directory only if necessary
							_companyDirectory = _dirMeta;
						}

						cmbDirectories.Items.Add(_dirMeta);
						
						// set our defaulted value if not already done
						if (cmbDirectories.SelectedItem == null && !string.IsNullOrEmpty(_defaultDirectoryId)
							&& String.Compare(_dirMeta.Id, _defaultDirectoryId, true) == 0 )
						{
							TraceTopics.MainForm.note("Previously selected directory found ({}), setting as selected item", _dirMeta.Id);
							cmbDirectories.SelectedItem = _dirMeta;
						}
					}
				}

				// default the current directory to company if no 
				// directory selection present and we have found the company directory
				if (cmbDirectories.SelectedItem == null && _companyDirectory != null)
				{
					TraceTopics.MainForm.note("No directory selection was defaulted, setting to Company Directory");
					cmbDirectories.SelectedItem = _companyDirectory;
				}
			}
		}

		/// <summary>
		/// events handler for when the directory dropdown selection changes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cmbDirectories_SelectedValueChanged(object sender, EventArgs e)
		{
			// start our timer
			changeDirectoryTimer.Enabled = false;
			// Toggling Enabled off and on restarts the 500 ms interval, so quickly changing the
			// selection several times loads only the last choice once the user pauses.
			changeDirectoryTimer.Enabled = true;

			// display our progress bar to indicate something is happening in the background
			loadDirProgressBar.Visible = true;
			loadDirProgressBar.Enabled = true;
		}

		/// <summary>
		/// Based on the directory selected from the dropdown, gets the 
		/// watch values set
		/// </summary>
		private void SetNewDirectory()
		{
			using (TraceTopics.MainForm.scope("DirectoryContactSelector.SetNewDirectory"))
			{
				try
				{
					// Anything in the dropdown that is not DirectoryMetadata, such as the error
					// placeholder, leaves the current directory unchanged.
					DirectoryMetadata _newDirectory = cmbDirectories.SelectedItem as DirectoryMetadata;
					if (_newDirectory != null)
					{
						TraceTopics.MainForm.note("New directory selected: {}", _newDirectory.Id);

						// cache the last used directory id
						LocalSettings.SetValue(DEFAULT_DIRECTORY_KEY, _newDirectory.Id);

						// set our new directory and get data
						_currentDirectory = new ContactDirectory(_manager, _newDirectory);
						LoadDirectoryContacts();
					}
				}
				catch (Exception _exc)
				{
					TraceTopics.MainForm.exception(_exc, "Exception caught in DirectoryContactSelector.SetNewDirectory");
					throw;
				}
			}
		}

		/// <summary>
		/// Event handler for when the search text value changes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void txtSearchText_TextChanged(object sender, EventArgs e)
		{
			// start our timer if this event is from the user-controlled text box
			if (txtSearchText.Focused)
			{
				// Disabling then re-enabling restarts the 500 ms countdown, so a search runs only
				// after typing has paused for that long rather than on every keystroke.
				searchTextTimer.Enabled = false;
				searchTextTimer.Enabled = true;
			}
		}

		/// <summary>
		/// Event handler for when time elapses waiting for user input before initiating
		/// a search
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void searchTextTimer_Tick(object sender, EventArgs e)
		{
			// stop our timer
			searchTextTimer.Enabled = false;

			// reload the directory data
			LoadDirectoryContacts();
		}

		/// <summary>
		/// Sets watch settings on current selected directory based
		/// on the search text the user has provided
		/// </summary>
		private void BuildWatchSettings()
		{
			using (TraceTopics.MainForm.scope("DirectoryContactSelector.BuildWatchSettings"))
			{
				try
				{
					// build our filter
					string _filterText = txtSearchText.Text.Trim();

					// build our sort items
					List<ContactSortItem> _sortItems = new List<ContactSortItem>(1);		// the number of custom sorts inserted below
					_sortItems.Add(new ContactSortItem(ContactProperty.DisplayName, ListSortDirection.Ascending));

					// build our filters
					List<ContactFilterItem> _filterItems = new List<ContactFilterItem>();
					_filterItems.Add(new ContactFilterMatch(ContactProperty.DisplayTypeId, ContactFilterType.Equal, "*"));

					// An empty or whitespace-only search adds no text filter, so the whole
					// directory is paged.
					if (!String.IsNullOrEmpty(_filterText))
					{
						TraceTopics.MainForm.note("Filtering contacts based on: {}", _filterText);
				        
						// add corresponding sort items
						_sortItems.Add(new ContactSortItem(ContactProperty.DisplayName, ListSortDirection.Ascending));
						
						// Filter contacts by some basic attributes
						List<ContactFilterItem> _basicContactFilter = new List<ContactFilterItem>();
						_basicContactFilter.Add(new ContactFilterMatch(ContactProperty.FirstName, ContactFilterType.BeginsWith, _filterText));
						_basicContactFilter.Add(new ContactFilterMatch(ContactProperty.LastName, ContactFilterType.BeginsWith, _filterText));
						_basicContactFilter.Add(new ContactFilterMatch(ContactProperty.DisplayName, ContactFilterType.BeginsWith, _filterText));
						_basicContactFilter.Add(new ContactFilterMatch(ContactProperty.Fax, ContactFilterType.BeginsWith, _filterText));
						_basicContactFilter.Add(new ContactFilterMatch(ContactProperty.DisplayTypeId, ContactFilterType.BeginsWith, _filterText));
						_basicContactFilter.Add(new ContactFilterMatch(ContactProperty.BusinessPhone, ContactFilterType.BeginsWith, _filterText));

						ContactFilterGroup _basicContactFilterGroup = new ContactFilterGroup(_basicContactFilter, true);
						_filterItems.Add(_basicContactFilterGroup);
					}

					// A new settings object always starts at index 0, so any change of filter or
					// directory returns to the first page.
					_directoryWatchSettings = new ContactDirectoryWatchSettings(0, _pageSize, _filterItems, _sortItems);
				}
				catch (Exception _exc)
				{
					TraceTopics.MainForm.exception(_exc, "Exception caught in DirectoryContactSelector.buildWatchSettings");
					throw;
				}
			}
		}

		/// <summary>
		/// Loads the contact directory
		/// </summary>
		private void LoadDirectoryContacts()
		{
			using (TraceTopics.MainForm.scope(("DirectoryContactSelector.LoadDirectoryData")))
			{
				try
				{
					// Loading is skipped until a directory has been chosen, for example when the
					// search timer fires before the directory list arrives.
					if (_currentDirectory == null)
					{
						TraceTopics.MainForm.warning("A directory must be selected first");
						return;
					}

					loadDirProgressBar.Enabled = true;
					loadDirProgressBar.Visible = true;

					this.HideErrorControls();

					BuildWatchSettings();

					// An already watched directory only has its settings changed. A directory that
					// is not yet watched is started instead.
					if (_currentDirectory.IsWatching())
					{
						_currentDirectory.ChangeWatchedAsync(_directoryWatchSettings, DirWatchAsyncCompleted, null);
					}
					else
					{
						TraceTopics.MainForm.note("Start watching specified directory ({})", _currentDirectory.Metadata.Id);
						_currentDirectory.StartWatchingAsync(_directoryWatchSettings, DirWatchAsyncCompleted, null);
					}
				}
				catch (Exception _exc)
				{
					// The progress bar is hidden here only when starting the load throws.
					// Otherwise DirWatchAsyncCompleted hides it.
					loadDirProgressBar.Visible = false;
					loadDirProgressBar.Enabled = false;

					TraceTopics.MainForm.exception(_exc, "Exception caught in DirectoryContactSelector.LoadDirectoryContacts");
					throw;
				}
			}
		}

		private delegate void DirWatchAsyncCompletedDel(object sender, AsyncCompletedEventArgs e);
		
		private void DirWatchAsyncCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (InvokeRequired)
			{
				DirWatchAsyncCompletedDel _del = new DirWatchAsyncCompletedDel(DirWatchAsyncCompleted);
				BeginInvoke(_del, new object[] { sender, e });
				return;
			}

			using (TraceTopics.MainForm.scope("DirectoryContactSelector.DirWatchAsyncCompleted"))
			{
				try
				{
					if (e.Error == null)
					{
						TraceTopics.MainForm.note("Directory watching completed without error");
						ContactDirectory _contactDir = (ContactDirectory) sender;
						// Completions can arrive for a directory that has since been replaced,
						// because each switch creates a new ContactDirectory. Only results from
						// the current instance reach the grid, so a slow earlier load cannot
						// overwrite a newer one.
						if (!_contactDir.Equals(_currentDirectory))
						{
							TraceTopics.MainForm.warning("The directory ({}) is no longer the current directory", _contactDir.Metadata.DisplayName);
						}
						else if (_currentDirectory.IsWatching())
						{
							UpdateDataGridView(_currentDirectory.GetList());
							UpdatePageControls();
						}
						else
						{
							TraceTopics.MainForm.warning("Current Directory is not watching");
						}
					}
					else
					{
						TraceTopics.MainForm.exception(e.Error, "Error retrieved watching a directory");

						// for now we have generic UI text for an error; not sure what type of error 
						// message is feasible here
						ShowErrorControls();
					}
				}
				catch (Exception _exc)
				{
					TraceTopics.MainForm.exception(_exc, "Exception caught in DirectoryContactSelector.DirStartWatchingAsyncCompleted");
					throw;
				}
				finally
				{
					// The progress bar hides after every completion, whether it succeeded, failed
					// or was stale.
					loadDirProgressBar.Visible = false;
					loadDirProgressBar.Enabled = false;
				}
			}
		}

		private delegate void DirStopWatchingAsyncCompletedDel(object sender, AsyncCompletedEventArgs e);

		private void DirStopWatchingAsyncCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (InvokeRequired)
			{
				DirStopWatchingAsyncCompletedDel _del = new DirStopWatchingAsyncCompletedDel(DirStopWatchingAsyncCompleted);
				BeginInvoke(_del, new object[] { sender, e });
				return;
			}

			using (TraceTopics.MainForm.scope("DirectoryContactSelector.DirStopWatchingAsyncCompleted"))
			{
				try
				{
					ContactDirectory _contactDir = (ContactDirectory) sender;
					if (e.Error == null)
					{
						TraceTopics.MainForm.note("Directory stop  watching completed without error");
						// Only the current directory goes on to SetNewDirectory. A late stop
						// notice for an older instance is logged and otherwise ignored.
						if (!_contactDir.Equals(_currentDirectory))
						{
							TraceTopics.MainForm.warning("The directory {} is no longer the current directory", _contactDir.Metadata.DisplayName);
						}
						else
						{
							SetNewDirectory();
						}
					}
					else
					{
						TraceTopics.MainForm.exception(e.Error, "Error retrieved stopping the watch on directory {}", _contactDir.Metadata.DisplayName);

						// for now we have generic UI text for an error; not sure what type of error 
						// message is feasible here
						ShowErrorControls();
					}
				}
				catch (Exception _exc)
				{
					TraceTopics.MainForm.exception(_exc, "Exception caught in DirectoryContactSelector.DirStopWatchingAsyncCompleted");
					throw;
				}
			}
		}

		/// <summary>
		/// Updates our information regarding the available contacts, and displays the
		/// appropriate navigation controls that are enabled based on contact availability.
		/// </summary>
		private void UpdatePageControls()
		{
			// With no filtered contacts both buttons are disabled. This also avoids a "1 to 0"
			// range in the label.
			if (_currentDirectory.FilteredCount > 0)
			{
				prev.Enabled = _directoryWatchSettings.Index > 0;
				// Example with a page size of 25 and 60 filtered contacts: at Index 25 next stays
				// enabled because 50 < 60, and the label reads 26 to 50 of 60. At Index 50, 75 is
				// not < 60, so next is disabled and the upper bound is capped at 60.
				next.Enabled = ((_directoryWatchSettings.Index + _pageSize) < _currentDirectory.FilteredCount);
				lblViewingContacts.Text = string.Format(Localization.LoadString("VIEWING_CONTACTS"), (_directoryWatchSettings.Index+1), 
					((_directoryWatchSettings.Index + _pageSize < _currentDirectory.FilteredCount) ? _directoryWatchSettings.Index+_pageSize : _currentDirectory.FilteredCount), 
					_currentDirectory.FilteredCount);
			}
			else
			{
				prev.Enabled = false;
				next.Enabled = false;
				lblViewingContacts.Text = Localization.LoadString("NO_VIEWABLE_CONTACTS");
			}
		}

		/// <summary>
		/// Updates the data grid view with given contacts
		/// </summary>
		/// <param name="list"></param>
		private void UpdateDataGridView(ReadOnlyCollection<ContactEntry> list)
		{
			directoryGridView.DataSource = list;
		}

		/// <summary>
		/// Allow the user to navigate the dataGridView even though they are in the search text box
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnSearchTextKeyUp(object sender, KeyEventArgs e)
		{
			// if theyre trying to do the classic up down navigation
			if(e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
				this.ActiveControl = directoryGridView;

				// ensure we have some results we can work with
				if (directoryGridView.Rows.GetRowCount(DataGridViewElementStates.Visible) > 0)
				{
					// was there anything selected
					if(directoryGridView.SelectedRows.Count == 1)
					{
						int _currentRow = directoryGridView.Rows.GetFirstRow(DataGridViewElementStates.Selected);
						if(e.KeyCode == Keys.Up)
						{
							// if the current row is not the first one
							if(directoryGridView.Rows.GetFirstRow(DataGridViewElementStates.Visible) != _currentRow)
							{
								// clear any current selection
								directoryGridView.ClearSelection();
								int _previousRow = directoryGridView.Rows.GetPreviousRow(_currentRow, DataGridViewElementStates.Visible);
								directoryGridView.Rows[_previousRow].Selected = true;
								directoryGridView.CurrentCell = directoryGridView.Rows[_previousRow].Cells[0];
								// Only upward moves scroll explicitly, bringing the new row to the
								// top of the view.
								directoryGridView.FirstDisplayedScrollingRowIndex = _previousRow;
							}
						}
						else
						{
							// if the current row is not the last one
							if(directoryGridView.Rows.GetLastRow(DataGridViewElementStates.Visible) != _currentRow)
							{
								// clear any current selection
								directoryGridView.ClearSelection();
								int _nextRow = directoryGridView.Rows.GetNextRow(_currentRow, DataGridViewElementStates.Visible);
								directoryGridView.Rows[_nextRow].Selected = true;
								directoryGridView.CurrentCell = directoryGridView.Rows[_nextRow].Cells[0];
							}
						}
					}
					else
					{
						int _firstRow = directoryGridView.Rows.GetFirstRow(DataGridViewElementStates.Visible);
						directoryGridView.Rows[_firstRow].Selected = true;
						directoryGridView.CurrentCell = directoryGridView.Rows[_firstRow].Cells[0];
					}
				}
			}
		}

		/// <summary>
		/// Take the letter they typed and put it in the search dialog
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnDataGridViewKeyPress(object sender, KeyPressEventArgs e)
		{
			using (TraceTopics.MainForm.scope("DirectoryContactSelector.OnDataGridViewKeyPress"))
			{
				TraceTopics.MainForm.note("Key pressed: {}", e.KeyChar);
				// Character codes 13 (Enter), 9 (Tab) and 17 are left to the grid. Every other
				// typed character is moved into the search box, so typing while the grid has focus
				// still filters.
				if((e.KeyChar != 13) && (e.KeyChar != 17) && (e.KeyChar != 9))
				{
					TraceTopics.MainForm.verbose("Appending keypress char to the search text");
					txtSearchText.Select();
					txtSearchText.AppendText(e.KeyChar.ToString());
					txtSearchText.SelectionLength = 0;
					// Putting the caret at the end with no selection means the next forwarded
					// character is appended instead of replacing text. Only the TextChanged
					// handler starts a search, because Select() gives the box focus.
					txtSearchText.SelectionStart = txtSearchText.Text.Length;
					e.Handled = true;
				}
			}
		}


		/// <summary>
		/// If they hit the enter key pass it to the parent form so that the
		/// default action of the parent form is invoked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnDataGridViewKeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Enter && ParentForm != null)
			{
				e.Handled = true;
				this.ParentForm.AcceptButton.PerformClick();
			}
		}


		/// <summary>
		/// If they double click know what to do
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnDataGridViewDoubleClick(object sender, MouseEventArgs e)
		{
			if(ParentForm != null) 
			{
				this.ParentForm.AcceptButton.PerformClick();
			}
		}

		private void next_Click(object sender, EventArgs e)
		{
			if (_currentDirectory != null)
			{
				loadDirProgressBar.Visible = true;
				loadDirProgressBar.Enabled = true;
				// Next() returns new settings that replace the stored ones. UpdatePageControls
				// reads the Index from these.
				_directoryWatchSettings = _directoryWatchSettings.Next();
				_currentDirectory.ChangeWatchedAsync(_directoryWatchSettings, DirWatchAsyncCompleted, null);
			}
		}

		private void prev_Click(object sender, EventArgs e)
		{
			if (_currentDirectory != null)
			{
				loadDirProgressBar.Visible = true;
				loadDirProgressBar.Enabled = true;
				// Previous() returns new settings that replace the stored ones. UpdatePageControls
				// reads the Index from these.
				_directoryWatchSettings = _directoryWatchSettings.Previous();
				_currentDirectory.ChangeWatchedAsync(_directoryWatchSettings, DirWatchAsyncCompleted, null);

			}
		}

		private void changeDirectoryTimer_Tick(object sender, EventArgs e)
		{
			using (TraceTopics.MainForm.scope("DirectoryContactSelector.cmbDirectories_SelectedValueChanged"))
			{
				try
				{
					// stop our timer
					changeDirectoryTimer.Enabled = false;

					// stop watching the current directory if encoutered
					if (_currentDirectory != null && _currentDirectory.IsWatching())
					{
						// A watched directory is stopped first, and the new one is set up in
						// DirStopWatchingAsyncCompleted. This keeps two directories from being
						// watched at once. When nothing is being watched, the new directory is set
						// up right away below.
						_currentDirectory.StopWatchingAsync(this.DirStopWatchingAsyncCompleted, null);
					}
					else
					{
						SetNewDirectory();
					}
				}
				catch (Exception _exc)
				{
					// Exceptions are logged and not rethrown here, unlike the other handlers.
					TraceTopics.MainForm.exception(_exc, "Exception caught in DirectoryContactSelector.cmbDirectories_SelectedValueChanged");
				}
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DirectoryContactSelector));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			this.lblSearch = new System.Windows.Forms.Label();
			this.lblDirList = new System.Windows.Forms.Label();
			this.txtSearchText = new System.Windows.Forms.TextBox();
			this.cmbDirectories = new System.Windows.Forms.ComboBox();
			this.directoryGridView = new System.Windows.Forms.DataGridView();
			this.searchTextTimer = new System.Windows.Forms.Timer(this.components);
			this.loadDirProgressBar = new System.Windows.Forms.ProgressBar();
			this.prev = new System.Windows.Forms.Button();
			this.changeDirectoryTimer = new System.Windows.Forms.Timer(this.components);
			this.lblViewingContacts = new System.Windows.Forms.Label();
			this.next = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.directoryGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// lblSearch
			// 
			resources.ApplyResources(this.lblSearch, "lblSearch");
			this.lblSearch.Name = "lblSearch";
			// 
			// lblDirList
			// 
			resources.ApplyResources(this.lblDirList, "lblDirList");
			this.lblDirList.Name = "lblDirList";
			// 
			// txtSearchText
			// 
			resources.ApplyResources(this.txtSearchText, "txtSearchText");
			this.txtSearchText.Name = "txtSearchText";
			this.txtSearchText.TextChanged += new System.EventHandler(this.txtSearchText_TextChanged);
			// 
			// cmbDirectories
			// 
			resources.ApplyResources(this.cmbDirectories, "cmbDirectories");
			this.cmbDirectories.DisplayMember = "DisplayName";
			this.cmbDirectories.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDirectories.FormattingEnabled = true;
			this.cmbDirectories.Name = "cmbDirectories";
			this.cmbDirectories.Sorted = true;
			this.cmbDirectories.SelectedValueChanged += new System.EventHandler(this.cmbDirectories_SelectedValueChanged);
			// 
			// directoryGridView
			// 
			this.directoryGridView.AllowUserToAddRows = false;
			this.directoryGridView.AllowUserToDeleteRows = false;
			this.directoryGridView.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(225)))));
			this.directoryGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.directoryGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
			this.directoryGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			resources.ApplyResources(this.directoryGridView, "directoryGridView");
			this.directoryGridView.Name = "directoryGridView";
			this.directoryGridView.ReadOnly = true;
			this.directoryGridView.RowHeadersVisible = false;
			this.directoryGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			// 
			// searchTextTimer
			// 
			this.searchTextTimer.Interval = 500;
			this.searchTextTimer.Tick += new System.EventHandler(this.searchTextTimer_Tick);
			// 
			// loadDirProgressBar
			// 
			resources.ApplyResources(this.loadDirProgressBar, "loadDirProgressBar");
			this.loadDirProgressBar.Name = "loadDirProgressBar";
			this.loadDirProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			// 
			// prev
			// 
			resources.ApplyResources(this.prev, "prev");
			this.prev.Name = "prev";
			this.prev.UseVisualStyleBackColor = true;
			this.prev.Click += new System.EventHandler(this.prev_Click);
			// 
			// changeDirectoryTimer
			// 
			this.changeDirectoryTimer.Interval = 500;
			this.changeDirectoryTimer.Tick += new System.EventHandler(this.changeDirectoryTimer_Tick);
			// 
			// lblViewingContacts
			// 
			resources.ApplyResources(this.lblViewingContacts, "lblViewingContacts");
			this.lblViewingContacts.Name = "lblViewingContacts";
			// 
			// next
			// 
			resources.ApplyResources(this.next, "next");
			this.next.Name = "next";
			this.next.UseVisualStyleBackColor = true;
			this.next.Click += new System.EventHandler(this.next_Click);
			// 
			// DirectoryContactSelector
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblViewingContacts);
			this.Controls.Add(this.prev);
			this.Controls.Add(this.next);
			this.Controls.Add(this.loadDirProgressBar);
			this.Controls.Add(this.directoryGridView);
			this.Controls.Add(this.cmbDirectories);
			this.Controls.Add(this.txtSearchText);
			this.Controls.Add(this.lblDirList);
			this.Controls.Add(this.lblSearch);
			this.MinimumSize = new System.Drawing.Size(363, 224);
			this.Name = "DirectoryContactSelector";
			((System.ComponentModel.ISupportInitialize)(this.directoryGridView)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
