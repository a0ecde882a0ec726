/*
 * Keeps a combo box of account codes in step with the connection's user settings and with the
 * account code attribute of the current interaction. When the connection comes up, or the code
 * list or sort setting changes, UpdateControl rebuilds the items from GetAccountCodes behind an
 * empty first entry and reselects the earlier choice or the interaction's code. A user's pick
 * starts a 1.5 second one-shot timer, and the code is written to the interaction only when that
 * timer fires or when the Interaction property is reassigned. The _bUpdatingList flag keeps
 * selections made by code from starting that timer, and bound controls show only while a real code
 * is listed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Timers;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Desktop
{
    public class AccountCodeControlManager : IUserSettingsCallback, IConnManagerCallback, IDisposable
    {
        /// <summary>
        /// Orders AccountCodeItem objects by code or by description, as chosen by the
        /// sort-by-number user setting, which is read once when the sorter is built.
        /// </summary>
        public class AccountCodeSorter : IComparer
        {
            /// <summary>
            /// Sorting by code stays the choice when the connection is down or the setting cannot
            /// be read.
            /// </summary>
            private bool _bSortByCode = true;

            public AccountCodeSorter()
            {
                if (ConnManager.Up && ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ACCOUNT_CODE_SORT_BY_NUMBER, out string ddData))
                {
                    // The current choice is passed as the fallback, so a value that cannot be
                    // parsed keeps sorting by code.
                    _bSortByCode = UserSettings.IsValueTrue(ddData, _bSortByCode);
                }
            }

            int IComparer.Compare(object x, object y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }

                // Nulls sort after every item; for example Compare(null, a) returns 1, which
                // places the null later in the list.
                if (x == null)
                {
                    return 1;
                }

                if (y == null)
                {
                    return -1;
                }

                AccountCodeItem itemX = x as AccountCodeItem;
                AccountCodeItem itemY = y as AccountCodeItem;

                if (_bSortByCode)
                {
                    // string.Compare with two arguments uses the current culture's ordering, not
                    // an ordinal one.
                    return string.Compare(itemX.Code, itemY.Code);
                }

                return string.Compare(itemX.Description, itemY.Description);
            }
        }

        /// <summary>
        /// The list is not filled here; NewConn or ConnUp, delivered after the subscription below,
        /// triggers the first UpdateControl.
        /// </summary>
        public AccountCodeControlManager(ComboBox combobox)
        {
            _combobox = combobox;
            _combobox.SelectedValueChanged += new EventHandler(_combobox_SelectedValueChanged);

            _timer = new System.Timers.Timer();
            _timer.Interval = 1500;
            // With AutoReset off, each Start raises Elapsed at most once.
            _timer.AutoReset = false;
            _timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
            // Setting the combo box as SynchronizingObject marshals Elapsed onto the UI thread, so
            // SetAccountCode can read SelectedItem there.
            _timer.SynchronizingObject = combobox;

            ConnManager.Subscribe(this);
        }

        /// <summary>
        /// The control takes the current visibility at once and is updated again on every rebuild.
        /// </summary>
        public void AddVisibleBoundControl(Control c)
        {
            _arrayVisibleBound.Add(c);
            UpdateVisibleControls();
        }

        public Interaction Interaction
        {
            get
            {
                return _intc;
            }
            set
            {
                // A pending selection belongs to the interaction it was made on.
                if (_timer.Enabled)
                {
                    _timer.Stop();
                    SetAccountCode();
                }
                // The new interaction's own code is not loaded here; the combo box keeps its
                // selection until UpdateSelection is called.
                _intc = value;
            }
        }

        /// <summary>
        /// Reads the watched account code attribute of the current interaction and selects the
        /// matching entry; if the attribute cannot be read the selection is left unchanged, and any
        /// exception is traced rather than thrown.
        /// </summary>
        private void UpdateSelection()
        {
            try
            {
                if (ConnManager.Up && _intc != null)
                {
                    if (ConnManager.Interactions.QueryWatchedAttribute(_intc, "Eic_AccountCode", out string data))
                    {
                        UpdateSelection(data);
                    }
                }
                else
                {
                    TraceTopics.Desktop.warning("AccountCodeControlManager.UpdateSelection conn is down or no intc is set {}", _intc);
                }
            }
            catch (Exception e)
            {
                TraceTopics.Desktop.exception(e, "AccountCodeControlManager.UpdateSelection {}", _intc);
            }
        }

        private void _combobox_SelectedValueChanged(object sender, EventArgs e)
        {
            // Selections made while rebuilding or reselecting the list must not be written back to
            // the interaction.
            if (_bUpdatingList)
            {
                return;
            }

            if (_intc == null)
            {
                return;
            }

            // Stopping before starting restarts the wait, so several quick picks produce one write
            // carrying only the last choice.
            _timer.Stop();
            _timer.Start();
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            SetAccountCode();
        }

        private void SetAccountCode()
        {
            if (ConnManager.Up)
            {
                var code = string.Empty;
                // The empty first entry is a string, not an AccountCodeItem, so choosing it writes
                // an empty code to the interaction.
                if (_combobox.SelectedItem is AccountCodeItem item)
                {
                    code = item.Code;
                }
                TraceTopics.Desktop.note("AccountCodeControlManager.SetAccountCode setting {} to {}", _intc, code);
                ConnManager.Interactions.SetAttribute(_intc, "Eic_AccountCode", code);
            }
            else
            {
                // While the connection is down the pending pick is dropped, not retried.
                TraceTopics.Desktop.warning("AccountCodeControlManager.SetAccountCode conn is down");
            }
        }

        private void UpdateVisibleControls()
        {
            // Example: with only the empty entry Count is 1 and the bound controls hide; one real
            // code makes Count 2 and they show.
            var visible = _combobox.Items.Count > 1;
            foreach (Control c in _arrayVisibleBound)
            {
                c.Visible = visible;
            }
        }

        public static object[] GetAccountCodes()
        {
            // Returns null when the setting is missing or empty, so callers must check before
            // adding the result to a list.
            if (!ConnManager.UserSettings.UserSettingsGetValue(Permissions.ACCOUNT_CODE_LIST, out string[] ddData))
            {
                return null;
            }

            if (ddData == null || ddData.Length < 1)
            {
                return null;
            }

            ArrayList list = new ArrayList();
            foreach (string data in ddData)
            {
                AccountCodeItem item = new AccountCodeItem(data);
                list.Add(item);
            }
            // A new sorter is built on each call so the current sort setting applies.
            list.Sort(new AccountCodeSorter());

            return list.ToArray();
        }

        /// <summary>
        /// Rebuilds the item list from the user settings while keeping the selection. Callbacks may
        /// arrive on other threads, so the method re-posts itself to the UI thread with
        /// BeginInvoke, and a disposed combo box ends the manager through Dispose.
        /// </summary>
        private void UpdateControl()
        {
            if (_combobox == null)
            {
                return;
            }

            if (_combobox.IsDisposed)
            {
                Dispose();
                return;
            }

            if (_combobox.InvokeRequired)
            {
                _combobox.BeginInvoke(new MethodInvoker(UpdateControl));
                return;
            }

            try
            {
                // The selection is captured before Clear so it can be restored by its code after
                // the rebuild.
                AccountCodeItem item = _combobox.SelectedItem as AccountCodeItem;

                _combobox.Items.Clear();
                // The empty entry at index 0 lets the user choose no code and is the fallback that
                // UpdateSelection selects.
                _combobox.Items.Add(string.Empty);

                // add to combo
                var rawValues = GetAccountCodes();
                if (rawValues != null)
                {
                    _combobox.Items.AddRange(rawValues);
                    // The earlier choice takes priority over the interaction's stored attribute.
                    if (item != null)
                    {
                        UpdateSelection(item.Code);
                    }
                    else if (_intc != null)
                    {
                        UpdateSelection();
                    }
                }
            }
            catch (Exception e)
            {
                TraceTopics.Desktop.exception(e, "AccountCodeCombo.UpdateList");
            }
            finally
            {
                // Runs even after an exception, so the combo box is disabled whenever only the
                // empty entry remains, for example when GetAccountCodes returned null.
                _combobox.Enabled = _combobox.Items.Count > 1;
                UpdateVisibleControls();
            }
        }

        public void UpdateSelection(string code)
        {
            // Returns early when the selected item already carries this code, avoiding a needless
            // selection change.
            AccountCodeItem item2 = _combobox.SelectedItem as AccountCodeItem;
            if (item2 != null && item2.Code.CompareTo(code) == 0)
            {
                return;
            }

            try
            {
                // Raised so the selection change below does not start the write timer; the finally
                // block always lowers it.
                _bUpdatingList = true;

                bool bSet = false;
                // Every item is checked, so with duplicate codes the last match ends up selected.
                foreach (object objItems in _combobox.Items)
                {
                    AccountCodeItem item = objItems as AccountCodeItem;
                    if (item != null && item.Code.CompareTo(code) == 0)
                    {
                        _combobox.SelectedItem = item;
                        bSet = true;
                    }
                }

                if (!bSet)
                {
                    // A code not found in the list selects the empty entry.
                    _combobox.SelectedIndex = 0;
                }
            }
            catch (Exception e)
            {
                TraceTopics.Desktop.exception(e, "AccountCodeControlManager.SetSelection");
            }
            finally
            {
                _bUpdatingList = false;
            }
        }

        /// <summary>
        /// Leaves the items in place and only disables the combo box, so the next UpdateControl
        /// restores it.
        /// </summary>
        private void DisableControl()
        {
            if (_combobox != null)
            {
                if (_combobox.IsDisposed)
                {
                    Dispose();
                    return;
                }

                _combobox.Enabled = false;
            }
        }

#region IUserSettingsCallback Members
        public void UserSettingsValuesChanged(string[] p_Names, string[][] p_Values)
        {
            // Names are compared case-insensitively, and the break gives one rebuild per batch
            // even when both settings change.
            foreach (var p_Name in p_Names)
            {
                if (string.Compare(p_Name, Permissions.ACCOUNT_CODE_LIST, true) == 0 || string.Compare(p_Name, UserSettings.ACCOUNT_CODE_SORT_BY_NUMBER, true) == 0)
                {
                    UpdateControl();
                    break;
                }
            }
        }

        public void UserSettingsFileChanged(string p_FileName)
        {
        }
#endregion

#region IConnManagerCallback Members
        public void NewConn()
        {
            // Change notifications are registered again on each new connection, before the list is
            // filled.
            ConnManager.UserSettings.WatchUserSettingsChanges(this, true, true);
            UpdateControl();
        }

        public void ConnUp()
        {
            UpdateControl();
        }

        public void ConnDown()
        {
            DisableControl();
        }

        public void ConnKilled()
        {
            DisableControl();
        }
#endregion

#region IDisposable Members
        public void Dispose()
        {
            ConnManager.Unsubscribe(this);
            // A null combo box turns later UpdateControl and DisableControl calls into no-ops.
            _combobox = null;
            // The settings watch is only removed while the connection is up.
            if (ConnManager.Up)
            {
                ConnManager.UserSettings.WatchUserSettingsChanges(this, false, true);
            }
        }
#endregion

        private System.Timers.Timer _timer;
        private ComboBox _combobox;
        private Interaction _intc;
        private bool _bUpdatingList;
        private ArrayList _arrayVisibleBound = new ArrayList();
    }

    /// <summary>
    /// One entry of the account code list, shown in the combo box through ToString.
    /// </summary>
    public class AccountCodeItem
    {
        internal AccountCodeItem()
        {
            _code = string.Empty;
            _description = string.Empty;
            _display = string.Empty;
        }

        internal AccountCodeItem(string rawValue)
        {
            // Example: "100|Sales" gives code "100" and description "Sales"; "200" has no
            // separator and "|x" has it at index 0, so either whole string becomes the code and
            // the description stays empty.
            var tokenIndex = rawValue.IndexOf('|');
            if (tokenIndex > 0)
            {
                _code = rawValue.Substring(0, tokenIndex);
                _description = rawValue.Substring(tokenIndex + 1);
            }
            else
            {
                _code = rawValue;
            }
            // The display text comes from a localized format string, with the code as argument 0
            // and the description as argument 1, and is built once.
            _display = string.Format(FORMAT, _code, _description);
        }

        public string Code
        {
            get
            {
                return _code;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
        }

        public override string ToString()
        {
            return _display;
        }

        private string _code = string.Empty;
        private string _description = string.Empty;
        private string _display = string.Empty;
        private static readonly string FORMAT = Localization.LoadString("ACCOUNT_CODE_FORMAT");
    }
}
