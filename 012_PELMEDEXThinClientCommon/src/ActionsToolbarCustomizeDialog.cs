namespace PELMEDEX.ThinClient.Common
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using System.Diagnostics;

    /// <summary>
    /// A dialog used to modify the actions toolstrip.
    /// </summary>
    public class ActionsToolbarCustomizeDialog : Form
    {
		private static string _separatorLabel = Localization.LoadString( "TOOLBAR_SEPARATOR" );
        private static string _showText = Localization.LoadString("DROPDOWN_TEXT_SHOWTEXT");
        private static string _hideText = Localization.LoadString("DROPDOWN_TEXT_NOTEXT");
        private static readonly object padlock = new object();
        private static string FORMAT = Localization.LoadString("CUSTOMIZE_DIALOG_TOOLTIP_FORMAT");
        private bool _bInitalizing = true;
        /// <summary>
        /// Create the new dialog.
        /// </summary>
        /// <param name="toolStrip">
        /// The toolstrip provides access to the actions available and the actions
        /// shown.
        /// </param>
        /// <param name="availableItems">A list of items that are presented in the available buttons list box.</param>
        /// <param name="currentItems">A list of items that are shown in the current buttons list box.</param>
        /// <param name="actionsToItems">
        /// A dictionary that is used to associate actions in the toolstrip to real
        /// controls in the toolstrip.  This is used to hide actions that are not visible.
        /// </param>
        public ActionsToolbarCustomizeDialog(
            ActionsToolStrip toolStrip,
            List<IconListBoxItem> availableItems,
            List<IconListBoxItem> currentItems,
            Dictionary<Action, ToolStripItem> actionsToItems)
        {
            // Only one customize dialog stays open: a new instance closes the one recorded in
            // _prevform. Closing it runs its Dispose, which clears _prevform, so this instance
            // must be recorded after Close returns, or the older dialog would clear the newer
            // registration.
            lock (padlock)
            {
                if (_prevform != null)
                {
                    _prevform.Close();
                }
                _prevform = this;
            }
            _toolStrip = toolStrip;
			_origAvailableItems = availableItems;
			_origCurrentItems = currentItems;
            _actionsToItems = actionsToItems;
            // Must run before InitializeLocation, which needs this.Width and this.Height from the
            // resources.
            InitializeComponent();

            // Initialize the toolstrip buttons
            InitializeLocation();
            InitializeListBoxItems(availableItems, currentItems);
            InitializeToolTip();
            InitializeTextOptions();
            // The list handlers are subscribed only after the lists are filled, so filling them
            // here can never call UpdateToolbarButtons. Double-clicking an available item adds it.
            _listboxAvailableBtns.SelectedIndexChanged += new EventHandler(_listboxAvailableBtns_SelectedIndexChanged);
            _listboxAvailableBtns.DoubleClick += new EventHandler(_btnAdd_Click);
            _listboxAvailableBtns.MouseEnter += new EventHandler(OnListBoxMouseEnter);
            _listboxAvailableBtns.MouseMove += new MouseEventHandler(OnListBoxMouseMove);
            _listboxAvailableBtns.MouseLeave += new EventHandler(OnListBoxMouseLeave);

            _listboxCurrentBtns.SelectedIndexChanged += new EventHandler(_listboxCurrentBtns_SelectedIndexChanged);
            // Double-clicking a current item removes it.
            _listboxCurrentBtns.DoubleClick += new EventHandler(_btnRemove_Click);
            _listboxCurrentBtns.MouseEnter += new EventHandler(OnListBoxMouseEnter);
            _listboxCurrentBtns.MouseMove += new MouseEventHandler(OnListBoxMouseMove);
            _listboxCurrentBtns.MouseLeave += new EventHandler(OnListBoxMouseLeave);
            // Every add, move or remove in the current list is written to the toolbar at once, so
            // the toolbar tracks the dialog live.
            _listboxCurrentBtns.ItemAdded += new IconListBoxItemChangedEventHandler(OnModifyCurrentItems);
            _listboxCurrentBtns.ItemMoved += new IconListBoxItemChangedEventHandler(OnModifyCurrentItems);
            _listboxCurrentBtns.ItemRemoved += new IconListBoxItemChangedEventHandler(OnModifyCurrentItems);

            // Cleared only after InitializeTextOptions has set the combo's selection, so that
            // setup selection is not written back to the toolbar as a ShowText change.
            _bInitalizing = false;
        }

        /// <summary>
        /// Item order matters: index 0 is the show-text entry and index 1 the hide-text entry,
        /// matching the ShowText test below.
        /// </summary>
        private void InitializeTextOptions()
        {
            _cmbTextOptions.Items.Clear();
            _cmbTextOptions.Items.Add(_showText);
            _cmbTextOptions.Items.Add(_hideText);
            if (_toolStrip.ShowText)
            {
                _cmbTextOptions.SelectedIndex = 0;
            }
            else
            {
                _cmbTextOptions.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// Tooltips are turned off only when the CLR major version is 2 and the host process name
        /// is the one tested below, compared case-insensitively. Any exception, such as being
        /// denied access to the process's main module, is swallowed and leaves tooltips on.
        /// </summary>
        private void InitializeToolTip()
        {
            try
            {
                // Check if we are running in Outlook
                // Outlook 2003 has an issue with phantom windows when mouse moves over a listbox
                System.Version objVersion = Environment.Version;
                if (objVersion != null && objVersion.Major == 2)
                {
                    // Running on .NET 2, likely a plugin loaded DLL
                    Process currentProcess = Process.GetCurrentProcess();
                    string processName = System.IO.Path.GetFileNameWithoutExtension(currentProcess.MainModule.ModuleName);
                    if (processName.ToUpperInvariant() == "OUTLOOK")
                    {
                        _disableTooltip = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The lists are copied into the list boxes, so later edits in the dialog do not change the
        /// caller's lists. The items themselves are the same objects.
        /// </summary>
        private void InitializeListBoxItems(
            List<IconListBoxItem> availableItems,
            List<IconListBoxItem> currentItems)
        {
            _listboxAvailableBtns.BeginUpdate();
            _listboxAvailableBtns.Items.Clear();
            _listboxAvailableBtns.Items.AddRange(availableItems.ToArray());
            _listboxAvailableBtns.EndUpdate();

            _listboxCurrentBtns.BeginUpdate();
            _listboxCurrentBtns.Items.Clear();
            _listboxCurrentBtns.Items.AddRange(currentItems.ToArray());
            _listboxCurrentBtns.EndUpdate();
        }

        /// <summary>
        /// Centers the dialog under the toolbar, clamped to the working area of the toolbar's
        /// screen. For example, with the toolbar at screen (100, 50) and 800x30 and the dialog
        /// 400x300, the dialog goes to X = 100 + 400 - 200 = 300 and Y = 80. StartPosition must be
        /// set before the form is first shown to take effect.
        /// </summary>
        private void InitializeLocation()
        {
            if (_toolStrip != null)
            {
                // Position below buttonstrip
                Point upperLeft = _toolStrip.PointToScreen(new Point(0, 0));
                int desiredUpperY = upperLeft.Y + _toolStrip.Height;
                Screen toolStripScreen = Screen.FromPoint(upperLeft);

                // Center on buttonstrip
                int desiredUpperX = upperLeft.X + (_toolStrip.Width / 2) - (this.Width / 2);
                if (desiredUpperX < toolStripScreen.WorkingArea.X)
                {
                    desiredUpperX = toolStripScreen.WorkingArea.X;
                }
                else if ((desiredUpperX + this.Width) > toolStripScreen.WorkingArea.Right)
                {
                    // Currently is on a screen edge, set within bounds of screen
                    desiredUpperX = toolStripScreen.WorkingArea.Right - this.Width;
                }

                // Below is tried first, then above, and otherwise Windows picks the position.
                if ((toolStripScreen.WorkingArea.Bottom - desiredUpperY) >= this.Height)
                {
                    // Room for Dialog below the toolbar, place it below the toolbar
                    this.StartPosition = FormStartPosition.Manual;
                    Point newLoc = new Point(desiredUpperX, desiredUpperY);
                    this.Location = newLoc;
                }
                else if (upperLeft.Y >= this.Height)
                {
                    // Room for Dialog above the toolbar, place it above the toolbar
                    this.StartPosition = FormStartPosition.Manual;
                    int desiredUpperAboveY = upperLeft.Y - this.Height;
                    Point newLoc = new Point(desiredUpperX, desiredUpperAboveY);
                    this.Location = newLoc;
                }
                else
                {
                    // The Dialog doesn't fit above or below the toolbar, place in the middle of the screen
                    this.StartPosition = FormStartPosition.WindowsDefaultLocation;
                }
            }
            else
            {
                // Place wherever windows thinks an Dialog should go
                this.StartPosition = FormStartPosition.WindowsDefaultLocation;
            }
        }

        /// <summary>
        /// Use to access the items in the 'available buttons' list.
        /// </summary>
        public IconListBox AvailableButtons
        {
            get
            {
                return _listboxAvailableBtns;
            }
        }

        /// <summary>
        /// Use to access the items in the 'current buttons' listbox.
        /// </summary>
        public IconListBox CurrentButtons
        {
            get
            {
                return _listboxCurrentBtns;
            }
        }

        /// <summary>
        /// Cleanup.
        /// </summary>
        /// <param name="disposing">Passed in my Dispose().</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // Only clears the static if it still points at this dialog, so a newer dialog's
                // registration survives.
                if( _prevform == this )
                {
                    _prevform = null;
                }
                if( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Initialize the UI.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActionsToolbarCustomizeDialog));
			this._availableBtnLabel = new System.Windows.Forms.Label();
			this._currentBtnLabel = new System.Windows.Forms.Label();
			this._btnClose = new System.Windows.Forms.Button();
			this._btnReset = new System.Windows.Forms.Button();
			this._btnMoveUp = new System.Windows.Forms.Button();
			this._btnMoveDown = new System.Windows.Forms.Button();
			this._btnAdd = new System.Windows.Forms.Button();
			this._btnRemove = new System.Windows.Forms.Button();
			this._listboxAvailableBtns = new PELMEDEX.ThinClient.Common.IconListBox();
			this._listboxCurrentBtns = new PELMEDEX.ThinClient.Common.IconListBox();
			this._listBoxToolTip = new System.Windows.Forms.ToolTip(this.components);
			this._labelTextOptions = new System.Windows.Forms.Label();
			this._cmbTextOptions = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// _availableBtnLabel
			// 
			this._availableBtnLabel.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(this._availableBtnLabel, "_availableBtnLabel");
			this._availableBtnLabel.Name = "_availableBtnLabel";
			// 
			// _currentBtnLabel
			// 
			this._currentBtnLabel.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(this._currentBtnLabel, "_currentBtnLabel");
			this._currentBtnLabel.Name = "_currentBtnLabel";
			// 
			// _btnClose
			// 
			this._btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this._btnClose, "_btnClose");
			this._btnClose.ForeColor = System.Drawing.SystemColors.WindowText;
			this._btnClose.Name = "_btnClose";
			this._btnClose.Click += new System.EventHandler(this._btnClose_Click);
			// 
			// _btnReset
			// 
			resources.ApplyResources(this._btnReset, "_btnReset");
			this._btnReset.ForeColor = System.Drawing.SystemColors.WindowText;
			this._btnReset.Name = "_btnReset";
			this._btnReset.Click += new System.EventHandler(this._btnReset_Click);
			// 
			// _btnMoveUp
			// 
			resources.ApplyResources(this._btnMoveUp, "_btnMoveUp");
			this._btnMoveUp.ForeColor = System.Drawing.SystemColors.WindowText;
			this._btnMoveUp.Name = "_btnMoveUp";
			this._btnMoveUp.Click += new System.EventHandler(this._btnMoveUp_Click);
			// 
			// _btnMoveDown
			// 
			resources.ApplyResources(this._btnMoveDown, "_btnMoveDown");
			this._btnMoveDown.ForeColor = System.Drawing.SystemColors.WindowText;
			this._btnMoveDown.Name = "_btnMoveDown";
			this._btnMoveDown.Click += new System.EventHandler(this._btnMoveDown_Click);
			// 
			// _btnAdd
			// 
			resources.ApplyResources(this._btnAdd, "_btnAdd");
			this._btnAdd.ForeColor = System.Drawing.SystemColors.WindowText;
			this._btnAdd.Name = "_btnAdd";
			this._btnAdd.Click += new System.EventHandler(this._btnAdd_Click);
			// 
			// _btnRemove
			// 
			resources.ApplyResources(this._btnRemove, "_btnRemove");
			this._btnRemove.ForeColor = System.Drawing.SystemColors.WindowText;
			this._btnRemove.Name = "_btnRemove";
			this._btnRemove.Click += new System.EventHandler(this._btnRemove_Click);
			// 
			// _listboxAvailableBtns
			// 
			this._listboxAvailableBtns.AllowReorder = false;
			this._listboxAvailableBtns.IconSize = new System.Drawing.Size(24, 24);
			this._listboxAvailableBtns.ItemPadding = 1;
			resources.ApplyResources(this._listboxAvailableBtns, "_listboxAvailableBtns");
			this._listboxAvailableBtns.Name = "_listboxAvailableBtns";
			// 
			// _listboxCurrentBtns
			// 
			this._listboxCurrentBtns.AllowReorder = true;
			this._listboxCurrentBtns.IconSize = new System.Drawing.Size(24, 24);
			this._listboxCurrentBtns.ItemPadding = 1;
			resources.ApplyResources(this._listboxCurrentBtns, "_listboxCurrentBtns");
			this._listboxCurrentBtns.Name = "_listboxCurrentBtns";
			// 
			// _labelTextOptions
			// 
			resources.ApplyResources(this._labelTextOptions, "_labelTextOptions");
			this._labelTextOptions.Name = "_labelTextOptions";
			// 
			// _cmbTextOptions
			// 
			this._cmbTextOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this._cmbTextOptions, "_cmbTextOptions");
			this._cmbTextOptions.Name = "_cmbTextOptions";
			this._cmbTextOptions.SelectedIndexChanged += new System.EventHandler(this._cmbTextOptions_SelectedIndexChanged);
			// 
			// ActionsToolbarCustomizeDialog
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this._cmbTextOptions);
			this.Controls.Add(this._labelTextOptions);
			this.Controls.Add(this._listboxCurrentBtns);
			this.Controls.Add(this._listboxAvailableBtns);
			this.Controls.Add(this._btnRemove);
			this.Controls.Add(this._btnAdd);
			this.Controls.Add(this._btnMoveDown);
			this.Controls.Add(this._btnMoveUp);
			this.Controls.Add(this._btnReset);
			this.Controls.Add(this._btnClose);
			this.Controls.Add(this._currentBtnLabel);
			this.Controls.Add(this._availableBtnLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ActionsToolbarCustomizeDialog";
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.Load += new System.EventHandler(this.ActionsToolbarCustomizeDialog_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.Label _availableBtnLabel;
		private System.Windows.Forms.Label _currentBtnLabel;
		private IconListBox _listboxAvailableBtns;
		private System.Windows.Forms.Button _btnClose;
		private System.Windows.Forms.Button _btnReset;
		private System.Windows.Forms.Button _btnMoveUp;
		private System.Windows.Forms.Button _btnMoveDown;
		private System.Windows.Forms.Button _btnAdd;
		private System.Windows.Forms.Button _btnRemove;
		private IconListBox _listboxCurrentBtns;

    #region Event Handlers
    private void ActionsToolbarCustomizeDialog_Load(object sender, EventArgs e) {}

    // Handle Reset button click events
	private void _btnReset_Click( object sender, EventArgs e )
	{
        ResetState();
	}

    // Handle Move Up button click events
	private void _btnMoveUp_Click( object sender, EventArgs e )
	{
        MoveActionUp();
	}

    // Handle Move Down button click events
	private void _btnMoveDown_Click( object sender, EventArgs e )
	{
        MoveActionDown();
	}

    // Handle Add button click events
	private void _btnAdd_Click( object sender, EventArgs e )
	{
        AddAction();
	}

    // Handle Remove button click events
	private void _btnRemove_Click( object sender, EventArgs e )
	{
        RemoveAction();
	}

    // Handle the selection change event on the active buttons list box
	private void _listboxCurrentBtns_SelectedIndexChanged( object sender, EventArgs e )
	{
		// Enable/Disable up/down/remove buttons based on the current selection
		int selectedIndex = _listboxCurrentBtns.SelectedIndex;

		// The first row cannot move up and the last cannot move down. -1 means nothing is
		// selected.
		_btnMoveUp.Enabled = selectedIndex > 0;
		_btnMoveDown.Enabled = selectedIndex != -1 && selectedIndex < ( _listboxCurrentBtns.Items.Count - 1 );
		_btnRemove.Enabled = selectedIndex != -1;
	}

    // Handle the selection change event on the button pool list box
	private void _listboxAvailableBtns_SelectedIndexChanged( object sender, EventArgs e )
	{
		// Enable/Disable the add button based on the current selection
		int selectedIndex = _listboxAvailableBtns.SelectedIndex;
		_btnAdd.Enabled = selectedIndex != -1;
	}

	void OnModifyCurrentItems( object sender, IconListBoxItemEventArgs e )
	{
		UpdateToolbarButtons();
	}

    // Write what we are doing to the toolbar
	void UpdateToolbarButtons()
	{
		// Builds one entry per current row, in display order. A row whose Data is not an Action
		// leaves a null at its position.
		int numButtons = _listboxCurrentBtns.Items.Count;
		string[] buttonsShown = new string[ numButtons ];
		for( int index = 0; index < numButtons; index++ )
		{
			IconListBoxItem listItem = _listboxCurrentBtns.Items[ index ] as IconListBoxItem;
			if( listItem != null )
			{
				Action actionItem = listItem.Data as Action;
				if( actionItem != null )
				{
					buttonsShown[ index ] = actionItem.ID;
				}
			}
		}

		// Tell the toolstrip to update our buttons
		_toolStrip.SetShownButtons( buttonsShown );
	}

    // Perform the reset.
	void ResetState()
	{
		// With defaults, both lists are rebuilt from the toolbar's default IDs. Without defaults,
		// the dialog returns to the lists it was opened with. Here "items" fills the available
		// list and "poolItems" the current list.
		if( _toolStrip.DefaultButtons != null && _toolStrip.DefaultButtons.Length > 0 )
		{
			List<IconListBoxItem> items = new List<IconListBoxItem>();
			List<IconListBoxItem> poolItems = new List<IconListBoxItem>();

			string[] defaultButtons = _toolStrip.DefaultButtons;

			// First add a dash/separator to the pool of buttons.
			IconListBoxItem separatorItem = new IconListBoxItem(_separatorLabel);
			separatorItem.Data = new SeparatorAction();
			// CopyOnMove makes AddAction insert a copy, so the separator stays in the pool and can
			// be added any number of times.
			separatorItem.CopyOnMove = true;
			items.Add( separatorItem );

			// Push the list of visible and unshown actions onto the pool of buttons. To keep things logically sorted
			// we use the actions associated visibility.
			ToolStripItem parentItem;
			foreach( Action actionType in _toolStrip.Actions )
			{
				parentItem = null;
				if( _actionsToItems.ContainsKey( actionType ) )
				{
					parentItem = _actionsToItems[ actionType ];
				}

				// An action mapped to a toolbar item is offered only while Visible. Unmapped
				// actions are always offered.
				if( parentItem == null || ( parentItem != null && actionType.Visible ) )
				{
					bool isShown = false;
					for( int index = 0; index < defaultButtons.Length; index++ )
					{
						if( actionType.ID == defaultButtons[ index ] )
						{
							isShown = true;
							break;
						}
					}

					// If we are still here, the item is visible and should be in our pool of buttons.
					if( !isShown )
					{
						// Actions without a 24 px image are left out of the pool, though the
						// current list below accepts them with a null icon.
						if( actionType.Image24 != null )
						{
							Icon actionTypeIcon = null;
							Bitmap actionTypeBitmap = new Bitmap(actionType.Image24);
							actionTypeIcon = Icon.FromHandle(actionTypeBitmap.GetHicon());
							string text = actionType.ID == SeparatorAction.DASH ? _separatorLabel : actionType.TitleShort;
							// DASH is mapped to the separator label and to an empty tooltip.
							string toolTip = actionType.ToolTip == SeparatorAction.DASH ? string.Empty : actionType.ToolTip;
							IconListBoxItem item = new IconListBoxItem( text, actionTypeIcon, actionType, toolTip );
							items.Add( item );
						}
					}
				}
			}

			// Then iterate the default button ids and match them to actions.
			foreach( string itemId in defaultButtons )
			{
				IconListBoxItem item = null;
				if( itemId == SeparatorAction.DASH )
				{
					item = new IconListBoxItem(_separatorLabel);
					item.Data = new SeparatorAction();
				}
				else
				{
					// There is no break here, so if several actions share an ID, the last matching
					// visible one wins. An ID that matches no action, or only hidden ones, leaves
					// item null and is dropped.
					foreach( Action actionType in _toolStrip.Actions )
					{
						if( actionType.ID == itemId )
						{
							// Action matched
							parentItem = null;
							if( _actionsToItems.ContainsKey( actionType ) )
							{
								parentItem = _actionsToItems[ actionType ];
							}

							if( parentItem == null || ( parentItem != null && actionType.Visible ) )
							{
								Icon actionTypeIcon = null;
								if( actionType.Image24 != null )
								{
									Bitmap actionTypeBitmap = new System.Drawing.Bitmap(actionType.Image24);
									actionTypeIcon = System.Drawing.Icon.FromHandle(actionTypeBitmap.GetHicon());
								}
								string text = actionType.ID == SeparatorAction.DASH ? _separatorLabel : actionType.TitleShort;
								string toolTip = actionType.ToolTip == SeparatorAction.DASH ? string.Empty : actionType.ToolTip;
								item = new IconListBoxItem( text, actionTypeIcon, actionType, toolTip );
							}
						}
					}
				}

				if( item != null )
				{
					poolItems.Add( item );
				}
			}

			// Finally update the list controls in the dialog
			_listboxAvailableBtns.BeginUpdate();
			_listboxAvailableBtns.Items.Clear();
			_listboxAvailableBtns.Items.AddRange( items.ToArray() );
			_listboxAvailableBtns.EndUpdate();

			_listboxCurrentBtns.BeginUpdate();
			_listboxCurrentBtns.Items.Clear();
			_listboxCurrentBtns.Items.AddRange( poolItems.ToArray() );
			_listboxCurrentBtns.EndUpdate();
			// Replacing the items is followed by calling the selection handlers directly to
			// refresh the button states. Both handlers ignore their arguments, so nulls are fine.
			_listboxCurrentBtns_SelectedIndexChanged( null, null );
            _listboxAvailableBtns_SelectedIndexChanged(null, null);

			// Pushes the rebuilt current list to the toolbar explicitly.
			UpdateToolbarButtons();
		}
		else
		{
			// Reset to the state the dialog was originally called.
			_listboxAvailableBtns.BeginUpdate();
			_listboxAvailableBtns.Items.Clear();
			_listboxAvailableBtns.Items.AddRange( _origAvailableItems.ToArray() );
			_listboxAvailableBtns.EndUpdate();

			_listboxCurrentBtns.BeginUpdate();
			_listboxCurrentBtns.Items.Clear();
			_listboxCurrentBtns.Items.AddRange( _origCurrentItems.ToArray() );
			_listboxCurrentBtns.EndUpdate();
			_listboxCurrentBtns_SelectedIndexChanged( null, null );
            _listboxAvailableBtns_SelectedIndexChanged(null, null);

			UpdateToolbarButtons();
		}
	}

    // Move the current action up by one action
	void MoveActionUp()
	{
		// Repaint of the list is suppressed during the move by ControlRedrawLock.
		using( new ControlRedrawLock( _listboxCurrentBtns ) )
		{
			if( _listboxCurrentBtns.SelectedIndex != -1 )
			{
				_listboxCurrentBtns.MoveItemUp( _listboxCurrentBtns.SelectedIndex );
			}
			_btnMoveUp.Focus();
		}
	}

    // Move the current action down by one action
	void MoveActionDown()
	{
		using( new ControlRedrawLock( _listboxCurrentBtns ) )
		{
			if( _listboxCurrentBtns.SelectedIndex != -1 )
			{
				_listboxCurrentBtns.MoveItemDown( _listboxCurrentBtns.SelectedIndex );
			}
			_btnMoveDown.Focus();
		}
	}

    // Add an action from the pool to the current list
	void AddAction()
	{
		// Ordinary items move out of the pool. CopyOnMove items are cloned so each current row is
		// its own object. Adding inserts above the current selection, or appends when nothing is
		// selected.
		var selectedItem = _listboxAvailableBtns.SelectedItem as IconListBoxItem;
		if( selectedItem != null )
		{
			// Index is captured before the removal below shifts later items.
			int selectedIndex = _listboxAvailableBtns.Items.IndexOf( selectedItem );

			if( !selectedItem.CopyOnMove )
			{
				// We are moving an item, remove from the old list
				_listboxAvailableBtns.RemoveItem( selectedItem );
			}
			else
			{
				// We need a copy of the item so we don't add the same item more than once.
				selectedItem = new IconListBoxItem( selectedItem );
			}

			int selectedCurrentIndex = _listboxCurrentBtns.SelectedIndex;
			if( selectedCurrentIndex != -1 )
			{
				// Insert right above
				_listboxCurrentBtns.InsertItemAt( selectedCurrentIndex, selectedItem );
			}
			else
			{
				// Append to the end of the list
				_listboxCurrentBtns.AddItem( selectedItem );
			}

			// Keeps the pool selection at the same position, clamped to the last item. For
			// example, removing index 2 of 3 selects index 1, and an empty pool gives -1, meaning
			// no selection.
			if( selectedIndex != -1 )
			{
				// Update the selection if there is more to select
				_listboxAvailableBtns.SelectedIndex = ( selectedIndex < _listboxAvailableBtns.Items.Count ) ? selectedIndex : _listboxAvailableBtns.Items.Count - 1;
			}
		}
		// Also reached from a double-click on the list, in which case focus moves to the Add
		// button.
		_btnAdd.Focus();
	}

    // Remove an action from the current list. If the action is not a seperator then place it back
    // in the available pool.
	void RemoveAction()
	{
		// The removed item is appended to the pool unless its Data is an Action with the DASH ID.
		// Items with non-Action Data are returned as well. The current selection is then clamped
		// the same way as in AddAction.
		var selectedItem = _listboxCurrentBtns.SelectedItem as IconListBoxItem;
		if( selectedItem != null )
		{
			// Remove the item and get the item data for difference
			int selectedIndex = _listboxCurrentBtns.Items.IndexOf( selectedItem );
			_listboxCurrentBtns.RemoveItem( selectedItem );
			Action actionType = selectedItem.Data as Action;

			// Dashes are always in the available list
			if( actionType == null || ( actionType != null && actionType.ID != SeparatorAction.DASH ) )
			{
				_listboxAvailableBtns.AddItem( selectedItem );
			}

			if( selectedIndex != -1 )
			{
				// If there is more to select, do it
				_listboxCurrentBtns.SelectedIndex = ( selectedIndex < _listboxCurrentBtns.Items.Count ) ?
					selectedIndex : _listboxCurrentBtns.Items.Count - 1;
			}
			_btnRemove.Focus();
		}
	}

    // Close if we are running modelessly
	private void _btnClose_Click( object sender, EventArgs e )
	{
		// When modal, the button's DialogResult.OK ends the dialog, so Close is only needed when
		// shown modelessly.
		if( !Modal )
		{
			Close();
		}
	}
    #endregion

    #region ToolTip Code Section
    /// <summary>
    /// Raised when the mouse enters the listbox. Update the tooltip to the text of the item under the cursor.
    /// </summary>
	private void OnListBoxMouseEnter( object sender, EventArgs e )
    {
        IconListBox listBox = sender as IconListBox; 
        ProcessTooltip(listBox);
    }

    /// <summary>
    /// Raised when the mouse moves inside listbox.  Update the tooltip to the text of the item under the cursor.
    /// </summary>
    private void OnListBoxMouseMove(object sender, MouseEventArgs e)
    {
        IconListBox listBox = sender as IconListBox;
        ProcessTooltip(listBox);
    }

    /// <summary>
    /// Raised when the mouse leaves the listbox.  Update the tooltip for the current mouse position.
    /// </summary>
    private void OnListBoxMouseLeave(object sender, EventArgs e)
    {
        IconListBox listBox = sender as IconListBox;
        ProcessTooltip(listBox);
    }

    /// <summary>
    /// Shows or hides the tooltip based on the mouse position of the specified listbox.
    /// </summary>
    /// <param name="listBox">The listbox to process the tooltip for.</param>
    private void ProcessTooltip(IconListBox listBox)
    {
        // On MouseLeave the cursor is outside the items, so IndexFromPoint yields -1 and the
        // tooltip is cleared.
        if (_disableTooltip)
        {
            return;
        }

        try
        {
            Point pt = listBox.PointToClient(Control.MousePosition);
            int index = listBox.IndexFromPoint(pt);

            IconListBoxItem item = null;
            if (index != -1)
            {
                item = listBox.Items[index] as IconListBoxItem;
            }

            string toolTip = string.Empty;
            if (item != null && item.ToolTip != null && item.ToolTip.Length > 0)
            {
                // FORMAT receives the item text as {0} and the item tooltip as {1}. If formatting
                // throws, the catch leaves the previous tooltip in place.
                toolTip = string.Format(FORMAT, item.Text, item.ToolTip);
            }

            // Setting the tooltip only when the text changes avoids re-registering it on every
            // mouse move.
            if (_listBoxToolTip.GetToolTip(listBox) != toolTip)
            {
                _listBoxToolTip.SetToolTip(listBox, toolTip);
            }
        }
        catch (Exception)
        {
        }
    }
    #endregion

    /// <summary>
    /// The most recently instantiated dialog.
    /// </summary>
	private static ActionsToolbarCustomizeDialog _prevform;
    private ActionsToolStrip _toolStrip;
    private List<IconListBoxItem> _origAvailableItems;
    private List<IconListBoxItem> _origCurrentItems;
    private Dictionary<Action, ToolStripItem> _actionsToItems;
    private ToolTip _listBoxToolTip;
    private bool _disableTooltip;
    private System.ComponentModel.IContainer components;

    private Label _labelTextOptions;
    private ComboBox _cmbTextOptions;
    private void _cmbTextOptions_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (!_bInitalizing)
        {
            // Matches the selection by text, not by index.
            string strTextOption = (string)_cmbTextOptions.SelectedItem;
            if (strTextOption == _showText)
            {
                _toolStrip.ShowText = true;
            }
            else if (strTextOption == _hideText)
            {
                _toolStrip.ShowText = false;
            }
        }
    }
}
}
