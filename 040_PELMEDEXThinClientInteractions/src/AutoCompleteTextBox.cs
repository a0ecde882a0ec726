/*
 * Shows search matches for the typed text in a borderless details ListView hosted in a
 * ToolStripDropDown placed beside the text box. Callers set up columns and icons, fill the list
 * with AddEntry or AddDigitsEntry, call RecalcDropDownSize and then ShowDropDown; ClearItems
 * empties the list for the next search. Key, click and focus handlers pass focus between the text
 * box and the list, raise ItemSelected with the chosen row's Tag and close the drop-down.
 * _dropdownDisplayed is set by ShowDropDown and HideDropDown and reset by the drop-down's Closed
 * event, and two flag fields carry state from a key handler into a later focus or closing event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Resources;
// using PELMEDEX.ThinClient.Core;  // binds nothing in the tree

namespace PELMEDEX.ThinClient.Interactions
{
    public class AutoCompleteTextBox : TextBox
    {
        // Item seelction
        public delegate void ItemSelectedEventHandler(object sender, ItemSelectedEventArgs args);

        // How many items to show in a non-scrolable drop down
        private const int DROPDOWN_MAX_ITEMS = 15;

        // Columns for the AutoComplete ListView
        private enum AutoCompleteColumnID
        {
            /// <summary>
            /// These values serve as column indexes both when the columns are inserted and when a
            /// column is looked up by index, so DisplayName must stay 0 and Department 1.
            /// </summary>
            DisplayName = 0,
            Department
        };

        // Contact types, used for display of icons
        public enum ContactType
        {
            /// <summary>
            /// The values are cast straight to ImageIndex, so the small image list must hold its
            /// icons in this order (User at 0 through DialDigits at 6); Unknown leaves the row
            /// without an image.
            /// </summary>
            User = 0,
            Workgroup,
            StandAlonePhone,
            Station,
            StationGroup,
            AttendantProfile,
            DialDigits,
            NumTypes,
            Unknown = -1
        };

        // Location of the drop down ListView
        private static readonly Point ListViewLocation = new Point(1, 3);

        // Used to help determine if we be display the drop down over strange key events
        private bool _bFromTextBoxKeyDown;
        /// <summary>
        /// _bFromTextBoxKeyDown is set just before the Down key moves focus into the list, so the
        /// LostFocus that follows does not close the drop-down; _bFromListViewKeyUp is set when Up
        /// is pressed on the first row and is cleared by the closing handler.
        /// </summary>
        private bool _bFromListViewKeyUp;

        // Toolstrip (Host and Dropdown) to display our AutoComplete ListView
        private ToolStripControlHost _toolstriphostListView;
        private ToolStripDropDown _toolstripdropdown;

        // List of search results displayed in a ListView
        private ListView _lvAutoComplete;

        // Event that's thrown when the user selects a name
        public event EventHandler TextEnterSelected;

        // Event thrown when someone selects an item from the drop down
        public event ItemSelectedEventHandler ItemSelected;

        // If the drop down is displayed
        private bool _dropdownDisplayed;
        /// <summary>
        /// Read-only view of the visibility flag, which also drops to false when the drop-down
        /// closes by any route.
        /// </summary>
        public bool DropDownDisplayed
        {
            get { return _dropdownDisplayed; }
        }

        /// <summary>
        /// Any exception during setup is logged and swallowed, which can leave a text box without a
        /// working drop-down.
        /// </summary>
        public AutoCompleteTextBox()
        {
            try
            {
                // AutoComplete ListView
                _lvAutoComplete = new ListView();
                // Starts at zero size; RecalcDropDownSize sets the real size from the items.
                _lvAutoComplete.Width = 0;
                _lvAutoComplete.Height = 0;
                _lvAutoComplete.View = View.Details;
                _lvAutoComplete.FullRowSelect = true;
                _lvAutoComplete.MultiSelect = false;
                _lvAutoComplete.GridLines = false;
                _lvAutoComplete.BorderStyle = BorderStyle.None;
                _lvAutoComplete.Scrollable = false;
                _lvAutoComplete.HeaderStyle = ColumnHeaderStyle.None;
                _lvAutoComplete.LabelWrap = false;
                _lvAutoComplete.Dock = DockStyle.Fill;
                // Keeps the selected row highlighted while focus stays in the text box, which
                // ShowDropDown relies on when it selects a row and gives focus back.
                _lvAutoComplete.HideSelection = false; // needed for UTS-32138
                _lvAutoComplete.RightToLeftChanged += new EventHandler(AutoCompleteRightToLeftChanged);

                // ToolStrip Host into which we will place our ListView
                _toolstriphostListView = new ToolStripControlHost(_lvAutoComplete);
                _toolstriphostListView.AutoSize = true;

                // The ToolStrip DropDwon
                _toolstripdropdown = new ToolStripDropDown();
                _toolstripdropdown.Items.Add(_toolstriphostListView);
                // With AutoClose off the drop-down does not close by itself on an outside click;
                // closing is driven by HideDropDown from Escape, selection and LostFocus.
                _toolstripdropdown.AutoClose = false;
                _toolstripdropdown.Closed += new ToolStripDropDownClosedEventHandler(_toolstripdropdown_Closed);
                _toolstripdropdown.TabStop = true;
                _toolstripdropdown.TabIndex = 51;
                _lvAutoComplete.TabStop = true;
                _lvAutoComplete.TabIndex = 50;

                // Registers for events
                this.LostFocus += new EventHandler(AutoCompleteTextBox_LostFocus);
                this.KeyDown += new KeyEventHandler(AutoCompleteTextBox_KeyDown);
                _lvAutoComplete.KeyDown += new KeyEventHandler(_lvAutoComplete_KeyDown);
                _lvAutoComplete.Click += new EventHandler(_lvAutoComplete_Click);
                // A double click goes to the same handler as a single click, so both select the
                // current row.
                _lvAutoComplete.DoubleClick += new EventHandler(_lvAutoComplete_Click);
            }
            catch (Exception exc)
            {
                TraceTopics.Interactions.exception(exc, "AutoCompleteTextBox.AutoCompleteTextBox ctor");
            }
        }

        /// <summary>
        /// Reset the RightToLeft layout when the RightToLeft setting changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AutoCompleteRightToLeftChanged(object sender, EventArgs e)
        {
            _lvAutoComplete.RightToLeftLayout = (this.RightToLeft == RightToLeft.Yes);
        }

        public void ShowDropDown(bool autoSelect)
        {
            try
            {
                // The location is relative to this text box and is chosen by
                // DetermineDropDownLocation for the reading direction.
                _toolstripdropdown.Show(this, this.DetermineDropDownLocation());
                _lvAutoComplete.Location = AutoCompleteTextBox.ListViewLocation;
                _dropdownDisplayed = true;
                // With autoSelect, one item selects index 0 and two or more select index 1; for
                // example three items leave the second row focused and selected.
                if (autoSelect && _lvAutoComplete.Items.Count > 0)
                {
                    int selectedIndex = 0;
                    // Hack to avoid navigating to the group call log entry (always first)
                    // and seeing the group log entry in the drop down box where it is hidden
                    // and selected but still displays in the list.
                    if (_lvAutoComplete.Items.Count > 1)
                    {
                        selectedIndex = 1;
                    }
                    _lvAutoComplete.Items[selectedIndex].Focused = true;
                    _lvAutoComplete.Items[selectedIndex].Selected = true;
                    // Selecting the row pulls focus into the list, so focus is returned to let
                    // typing continue in the text box.
                    this.Focus(); // lvAuto lost focus to this, need to return it
                }
            }
            catch (Exception exc)
            {
                TraceTopics.Interactions.exception(exc, "AutoCompleteTextBox.ShowDropDown");
            }
        }

        /// <summary>
        /// Determines where to show the drop down list based on the right to left setting.
        /// </summary>
        /// <returns></returns>
        private Point DetermineDropDownLocation()
        {
            // For a box 200 wide and 20 high, right-to-left gives (201, 21) and left-to-right
            // gives (1, 21), one pixel below the box in both cases.
            if (this.RightToLeft == RightToLeft.Yes)
            {
                return new Point(this.Width + 1, this.Height + 1);
            }
            else
            {
                return new Point(1, this.Height + 1);
            }
        }

        public void HideDropDown()
        {
            try
            {
                // Closing raises the Closed event, which also clears the flag; the flag is set
                // here as well in case closing fails partway.
                _toolstripdropdown.Close(ToolStripDropDownCloseReason.CloseCalled);
                _dropdownDisplayed = false;
            }
            catch (Exception exc)
            {
                TraceTopics.Interactions.exception(exc, "AutoCompleteTextBox.HideDropDown");
            }
        }

        public void ClearItems()
        {
            // The only member here that marshals to the UI thread; Invoke blocks the calling
            // thread until the list is cleared.
            if (this.InvokeRequired == true)
            {
                this.Invoke(new MethodInvoker(this.ClearItems));
                return;
            }

            _lvAutoComplete.Items.Clear();
        }

        public void SetSmallImageList(ImageList imageList)
        {
            _lvAutoComplete.SmallImageList = imageList;
        }

        public void InitDefaultColumns()
        {
            try
            {
                // A width of -1 sizes each column to its content at insert time;
                // RecalcDropDownSize later resizes them again.
                _lvAutoComplete.Columns.Insert((int)AutoCompleteColumnID.DisplayName, Localization.LoadString("AUTOCOMPLETE_COLUMNTEXT_DISPLAYNAME"), -1, HorizontalAlignment.Left);
                _lvAutoComplete.Columns.Insert((int)AutoCompleteColumnID.Department, Localization.LoadString("AUTOCOMPLETE_COLUMNTEXT_DEPARTMENTNAME"), -1, HorizontalAlignment.Left);
            }
            catch (Exception exc)
            {
                TraceTopics.Interactions.exception(exc, "AutoCompleteTextBox.InitAutoCompleteColumns");
            }
        }

        public void RecalcDropDownSize()
        {
            try
            {
                // Sizes every column to its content, then widens the Department column by the
                // width of the localized end character; this needs the Department column to exist,
                // otherwise the exception is logged and the size is left unchanged.
                _lvAutoComplete.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);

                // Add a little more width to account for where we tack on "-"
                using (Graphics g = _lvAutoComplete.CreateGraphics())
                {
                    float endCharWidth = g.MeasureString(Localization.LoadString("AUTOCOMPLETE_ENTRY_ENDCHAR"), _lvAutoComplete.Font).Width;
                    _lvAutoComplete.Columns[(int)AutoCompleteColumnID.Department].Width += (int)endCharWidth;
                }

                // Figure out the height of the drop down and width of the drop down
                int lvCount = _lvAutoComplete.Items.Count;
                int scrollableAdd = 0;
                if (_lvAutoComplete.Items.Count > DROPDOWN_MAX_ITEMS)
                {
                    lvCount = AutoCompleteTextBox.DROPDOWN_MAX_ITEMS;
                    _lvAutoComplete.Scrollable = true;
                    scrollableAdd = AutoCompleteTextBox.DROPDOWN_MAX_ITEMS;
                }
                else
                {
                    _lvAutoComplete.Scrollable = false;
                }
                _lvAutoComplete.Height = (lvCount + 1) * (_lvAutoComplete.Font.Height + 2);
                int desiredWidth = 0;
                for (int i = 0; i < _lvAutoComplete.Columns.Count; i++)
                {
                    // Each column adds its width plus one pixel, so two columns of 100 and 60 give
                    // 162 before the scroll allowance.
                    desiredWidth += _lvAutoComplete.Columns[i].Width + 1;
                }
                _lvAutoComplete.Width = desiredWidth + scrollableAdd;
                _lvAutoComplete.Update();
            }
            catch (Exception exc)
            {
                TraceTopics.Interactions.exception(exc, "AutoCompleteTextBox.RecalcDropDownSize");
            }
        }

        /// <summary>
        /// Returns the added row, or null when the entry is null or building the row throws.
        /// </summary>
        public ListViewItem AddEntry(PELMEDEX.IceLib.People.LookupEntry entry)
        {
            using (ScopeTrace trace = TraceTopics.Interactions.scope())
            {
                if (entry == null)
                {
                    TraceTopics.Interactions.always("entry param is null; no entry to add");
                    return null;
                }

                TraceTopics.Interactions.note("Adding entry - displayName={}, entryId={}, extension={}", entry.DisplayName, entry.EntryId, entry.Extension);
                ContactType type = GetContactType(entry.LookupEntryType);
                ListViewItem item = null;
                try
                {
                    // A null DisplayName or Extension throws here or below; the exception is
                    // caught and the method returns null without adding anything.
                    item = new ListViewItem(entry.DisplayName.Trim());
                    if (type != ContactType.Unknown)
                    {
                        item.ImageIndex = (int)type;
                    }
                    // Attendant profiles get no second column; every other type gets one, an empty
                    // string when there is no extension, so the columns stay aligned.
                    if (type != ContactType.AttendantProfile)
                    {
                        string extension = "";
                        if (entry.Extension.Length > 0)
                        {
                            extension = string.Format(Localization.LoadString("AUTOCOMPLETE_FORMATENTRY"), entry.Extension);
                        }
                        item.SubItems.Add(extension);
                    }

                    // The LookupEntry itself is stored as Tag, so ItemSelected hands the whole
                    // entry back to the subscriber.
                    item.Tag = entry;

                    return _lvAutoComplete.Items.Add(item);
                }
                catch (Exception ex)
                {
                    TraceTopics.Interactions.exception(ex, "AutoCompleteTextBox.AddEntry");
                }

                return null;
            }
        }

        /// <summary>
        /// Adds a row with the dial-digits icon; a null or empty name returns null and adds
        /// nothing.
        /// </summary>
        public ListViewItem AddDigitsEntry(string entryName, string extension, object tag)
        {
            try
            {
                if (string.IsNullOrEmpty(entryName))
                {
                    return null;
                }

                ListViewItem item = null;
                item = new ListViewItem(entryName);
                item.ImageIndex = (int)ContactType.DialDigits;
                // An extension made only of spaces is treated as absent, so no second column is
                // added and the text is trimmed before formatting.
                if (!string.IsNullOrEmpty(extension) && !string.IsNullOrEmpty(extension.Trim()))
                {
                    item.SubItems.Add(string.Format(Localization.LoadString("AUTOCOMPLETE_FORMATENTRY"), extension.Trim()));
                }

                // The tag is stored as given and is what ItemSelected later passes back.
                item.Tag = tag;
                return _lvAutoComplete.Items.Add(item);
            }
            catch (Exception exc)
            {
                TraceTopics.Interactions.exception(exc, "AutoCompleteTextBox.AddDigitsEntry");
            }

            return null;
        }

        private ContactType GetContactType(PELMEDEX.IceLib.People.LookupEntryType lookupType)
        {
            // Any lookup type not listed below maps to Unknown, which leaves the row without an
            // icon.
            ContactType contactType = ContactType.Unknown;
            try
            {
                switch (lookupType)
                {
                    case IceLib.People.LookupEntryType.AttendantProfile:
                        contactType = ContactType.AttendantProfile;
                        break;
                    case IceLib.People.LookupEntryType.StandAlonePhone:
                        contactType = ContactType.StandAlonePhone;
                        break;
                    case IceLib.People.LookupEntryType.Station:
                        contactType = ContactType.Station;
                        break;
                    case IceLib.People.LookupEntryType.StationGroup:
                        contactType = ContactType.StationGroup;
                        break;
                    case IceLib.People.LookupEntryType.User:
                        contactType = ContactType.User;
                        break;
                    case IceLib.People.LookupEntryType.Workgroup:
                        contactType = ContactType.Workgroup;
                        break;
                    default:
                        contactType = ContactType.Unknown;
                        break;
                }
            }
            catch (Exception exc)
            {
                TraceTopics.Interactions.exception(exc, "AutoCompleteTextBox.GetContactType");
            }

            return contactType;
        }

		/// <summary>
		/// The item, not this text box, is passed as the event sender, and handler exceptions are
		/// logged instead of reaching the caller.
		/// </summary>
		protected virtual void OnTextEnterSelected(object item)
		{
			try
			{
				if (this.TextEnterSelected != null)
				{
					this.TextEnterSelected(item, EventArgs.Empty);
				}
			}
			catch (Exception exc)
			{
				TraceTopics.Interactions.exception(exc, "AutoCompleteTextBox.OnTextEnterSelected()");
			}
		}

		/// <summary>
		/// Exceptions from subscribers are logged and swallowed, so a failing handler does not stop
		/// the caller from hiding the drop-down.
		/// </summary>
		protected virtual void OnItemSelected(ItemSelectedEventArgs args)
		{
			try
			{
				if (this.ItemSelected != null)
				{
					this.ItemSelected(this, args);
				}
			}
			catch (Exception exc)
			{
				TraceTopics.Interactions.exception(exc, "AutoCompleteTextBox.OnItemSelected()");
			}
		}

        // ---------- UI Events  ------------------------

        private void _toolstripdropdown_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Catches every close, including ones not started by HideDropDown, so the flag matches
            // what is shown.
            _dropdownDisplayed = false;
        }

        private void _lvAutoComplete_Click(object sender, EventArgs e)
        {
            try
            {
                // A click with no row selected, such as on empty space, does nothing and leaves
                // the drop-down open.
                ListView.SelectedListViewItemCollection col = _lvAutoComplete.SelectedItems;
                if (col.Count > 0)
                {
                    this.OnItemSelected(new ItemSelectedEventArgs(col[0].Tag));
                    this.HideDropDown();
                }
            }
            catch (Exception exc)
            {
                TraceTopics.Interactions.exception(exc, "AutoCompleteTextBox._lvAutoComplete_Click");
            }
        }

        private void _toolstripdropdown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            try
            {
                // Only a close requested by code right after an Up key on the first row clears the
                // flag; other closes leave it as it is.
                if (e.CloseReason == ToolStripDropDownCloseReason.CloseCalled
                    && _bFromListViewKeyUp)
                {
                    e.Cancel = false;
                    _bFromListViewKeyUp = false;
                }
            }
            catch (Exception exc)
            {
                TraceTopics.Interactions.exception(exc, "AutoCompleteTextBox._toolstripdropdown_Closing");
            }
        }

        /// <summary>
        /// Since we keep the AutoCompleteColumn ListView always under the text box,
        /// we must forward key taps that are relevant to the textbox back to the text box (if focus
        /// is not on the ListView when they were thrown)
        /// </summary>
        private void _lvAutoComplete_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Escape in the list closes the drop-down and keeps the key from reaching other
                // controls.
                if (e.KeyCode == Keys.Escape)
                {
                    this.HideDropDown();
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.Up)
                {
                    ListView.SelectedIndexCollection col = _lvAutoComplete.SelectedIndices;
                    // Up on the first row moves focus back to the text box, selects its text and
                    // re-shows the list with nothing selected; Up on any other row is left to the
                    // ListView to move the selection.
                    if (col.Count == 1 && col[0] == 0)
                    {
                        _bFromListViewKeyUp = true;
                        this.Focus();
                        this.SelectAll();
                        this.ShowDropDown(false); // don't auto select first item
                        e.Handled = true;
                    }
                }
                else if (e.KeyCode == Keys.Return
                    || e.KeyCode == Keys.Tab)
                {
                    // Return or Tab selects the first selected row, raises ItemSelected with its
                    // Tag and closes the drop-down.
                    ListView.SelectedListViewItemCollection col = _lvAutoComplete.SelectedItems;
                    this.OnItemSelected(new ItemSelectedEventArgs(col[0].Tag));
                    this.HideDropDown();
                    e.Handled = true;
                }
            }
            catch (Exception exc)
            {
                TraceTopics.Interactions.exception(exc, "AutoCompleteTextBox._lvAutoComplete_KeyDown");
            }
        }

        /// <summary>
        /// Handles the enter key when the drop is not displayed.  (If the drop down
        /// is displayed, the enter key is an item selection and is handled by _lvAutoComplete_KeyDown.)
        /// </summary>
        private void AutoCompleteTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    HideDropDown();
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.Down)
                {
                    // The flag must be set before focus moves, because moving focus raises
                    // LostFocus on the text box, which would otherwise hide the drop-down.
                    _bFromTextBoxKeyDown = true;
                    _lvAutoComplete.Select();
                    _lvAutoComplete.Focus();
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.Return
                    || e.KeyCode == Keys.Tab)
                {
                    // Handles the case where a match was hidden (e.g., mike_m is hidden by mike_mc)
                    // and "Enter" is pressed without pressing the down arrow to display it.
                    // In such a case, there's a selected item in the list view (if there are any items).
                    if (_lvAutoComplete.Items.Count > 0)
                    {
                        ListView.SelectedListViewItemCollection col = _lvAutoComplete.SelectedItems;
                        if (col != null && col.Count > 0)
                        {
                            this.OnItemSelected(new ItemSelectedEventArgs(col[0].Tag));
                        }
                    }

                    e.Handled = true;
                }
            }
            catch (Exception exc)
            {
                TraceTopics.Interactions.exception(exc, "AutoCompleteTextBox.AutoCompleteTextBox_KeyDown");
            }
        }

        private void AutoCompleteTextBox_LostFocus(object sender, EventArgs e)
        {
            try
            {
                // Hides only when focus did not move into the list or the drop-down and did not
                // come from the Down key; otherwise the flag is cleared, so it covers one focus
                // change only.
                if (false == _bFromTextBoxKeyDown
                    && false == _lvAutoComplete.Focused
                    && false == _toolstripdropdown.Focused)
                {
                    this.HideDropDown();
                }
                else
                {
                    _bFromTextBoxKeyDown = false;
                }
            }
            catch (Exception exc)
            {
                TraceTopics.Interactions.exception(exc, "AutoCompleteTextBox.AutoCompleteTextBox_LostFocus");
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The drop-down is not a child control of this text box, so base.Dispose would not
            // release it; it is disposed here and nulled so a second call skips it.
            if (disposing && (_toolstripdropdown != null))
            {
                _toolstripdropdown.Dispose();
                _toolstripdropdown = null;
            }
            base.Dispose(disposing);
        }
    }
}
