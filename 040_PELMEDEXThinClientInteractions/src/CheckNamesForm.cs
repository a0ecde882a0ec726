/*
 * Shows a dialog that resolves a typed name to email addresses through an EmailResolver and lets
 * the user pick one. The name must be set before the form loads, because OnLoad starts the
 * asynchronous lookup and covers the form with a loading veil. Results arrive through the
 * EmailResolved event, which is moved onto the UI thread and fills the list with rows whose Tag
 * holds the EmailAddress. A failed lookup is reported through the completion callback instead.
 * Choosing a result row closes with OK and sets SelectedEmailAddress, while More Options closes
 * with Retry and no selection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.Client.Common.UI;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.Interactions;

namespace PELMEDEX.ThinClient.Interactions
{
    public class CheckNamesForm : Form
    {
        /// <summary>
        /// These are the keys, not the captions, of the two list columns. The constructor inserts
        /// columns under these names so that ContainsKey, RemoveByKey and the string indexer can
        /// find them.
        /// </summary>
        private readonly string ColumnDisplayName = "DisplayName";
        private readonly string ColumnEmailAddress = "Address";
        /// <summary>
        /// These are format strings that take the checked name as argument {0}, loaded once for
        /// each form instance.
        /// </summary>
        private readonly string Label_NoSuggestions = Localization.LoadString("CHECKNAMES_LABEL_NO_SUGGESTIONS");
        private readonly string Label_HasMatches = Localization.LoadString("CHECKNAMES_LABEL_HAS_MATCHES");
        private readonly string NoSuggestions = Localization.LoadString("CHECKNAMES_NO_SUGGESTIONS");

        private EmailResolver _resolver;

        private IContainer components;
        private Label _labelPrompt;
        private Label label1;
        private Button _buttonMoreOptions;
        private Button _buttonOK;
        private Button _buttonCancel;
        private CheckBox _checkBoxShowEmailAddress;
        private ListView _listViewNames;
        private ColumnHeader DisplayName;
        private ColumnHeader Address;
        private LoadingVeil _loadingVeil;

        /// <summary>
        /// This is read only when the form loads, so setting NameToCheck after that does not change
        /// the lookup already started.
        /// </summary>
        private string _nameToCheck = null;
        public string NameToCheck
        {
            get { return _nameToCheck; }
            set { _nameToCheck = value; }
        }

        /// <summary>
        /// This stays null until a result row is chosen, and More Options clears it again.
        /// </summary>
        private EmailAddress _selectedEmailAddress;
        public EmailAddress SelectedEmailAddress
        {
            get { return _selectedEmailAddress; }
        }


        public CheckNamesForm()
            : this(null)
        {
        }

        public CheckNamesForm(string nameToCheck)
        {
            this.InitializeComponent();

            // This runs after InitializeComponent, which sets a fixed progress text, so the
            // localized text replaces it.
            this._loadingVeil.ProgressText = Localization.LoadString("CHECKNAMES_LOADINGVEIL_PROGRESS");

            _nameToCheck = nameToCheck;
            _labelPrompt.Text = string.Empty;

            InteractionsManager im = InteractionsManager.GetInstance(ConnManager.IceLibSession);
            _resolver = new EmailResolver(im);
            // The handler is attached before any lookup can start, since the lookup only begins in
            // OnLoad.
            _resolver.EmailResolved += new EventHandler<EmailAddressesEventArgs>(Resolver_EmailResolved);

            // The designer-created headers have no key names, so they are replaced by keyed
            // columns. The display name goes in column 0 and the address in column 1, matching the
            // subitem order of each result row.
            _listViewNames.Columns.Clear();
            _listViewNames.Columns.Insert(0, ColumnDisplayName, Localization.LoadString("CHECKNAMES_COLUMN_DISPLAYNAME"), 150, HorizontalAlignment.Left, -1);
            _listViewNames.Columns.Insert(1, ColumnEmailAddress, Localization.LoadString("CHECKNAMES_COLUMN_EMAILADDRESS"), 150, HorizontalAlignment.Left, -1);
        }

        protected override void OnLoad(EventArgs e)
        {
            // With no name the form closes itself. Returning before base.OnLoad means the Load
            // event is not raised and the veil is not shown.
            if (!this.CheckName())
            {
                return;
            }

            this.UpdateShowEmailAddress();

            base.OnLoad(e);
            // The veil fills the form and stays until a result or an error hides it.
            _loadingVeil.Dock = DockStyle.Fill;
            _loadingVeil.Visible = true;
            _loadingVeil.ShowForControl(this);
            this.Cursor = Cursors.WaitCursor;
        }

        /// <summary>
        /// Both OK and double-click call this. The OK button's own DialogResult sets the form's
        /// result to OK before its Click handler runs, so resetting it to None is what keeps the
        /// dialog open when nothing usable is selected.
        /// </summary>
        private void CheckNameSelected()
        {
            try
            {
                if ((_listViewNames.SelectedItems == null) || (_listViewNames.SelectedItems.Count == 0))
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }

                // Only rows built from results carry an EmailAddress in Tag. The "no suggestions"
                // row has no Tag, so choosing it keeps the dialog open.
                this._selectedEmailAddress = _listViewNames.SelectedItems[0].Tag as EmailAddress;
                if (this._selectedEmailAddress == null)
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception x)
            {
                TraceTopics.Interactions.exception(x);
            }
        }

        /// <summary>
        /// Returns false when the name is empty or starting the lookup throws. True only means the
        /// lookup was started, not that it found anything.
        /// </summary>
        private bool CheckName()
        {
            try
            {
                if (string.IsNullOrEmpty(this._nameToCheck))
                {
                    TraceTopics.Interactions.error("CheckNameForm _nameToCheck is empty; closing form");
                    this.Close();

                    return false;
                }

                Cursor = Cursors.WaitCursor;
                _resolver.ResolveNameAsync(this._nameToCheck, new AsyncCompletedEventHandler(this.ResolveNameCompleted), null);
            }
            catch (Exception x)
            {
                TraceTopics.ThinClient.exception(x);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hiding addresses removes their column rather than narrowing it. Rows keep both subitems,
        /// so inserting the column again at index 1 shows the addresses without rebuilding the
        /// list. When unchecked, the name column widens to the list's display width minus one
        /// pixel.
        /// </summary>
        private void UpdateShowEmailAddress()
        {
            try
            {
                if (_checkBoxShowEmailAddress.Checked)
                {
                    if (!_listViewNames.Columns.ContainsKey(ColumnEmailAddress))
                    {
                        _listViewNames.Columns.Insert(1, this.ColumnEmailAddress, Localization.LoadString("CHECKNAMES_COLUMN_EMAILADDRESS"), 150, HorizontalAlignment.Left, -1);
                    }

                    _listViewNames.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
                }
                else
                {
                    if (_listViewNames.Columns.ContainsKey(ColumnEmailAddress))
                    {
                        _listViewNames.Columns.RemoveByKey(ColumnEmailAddress);
                    }

                    _listViewNames.Columns[ColumnDisplayName].Width = _listViewNames.DisplayRectangle.Width - 1;
                }
            }
            catch (Exception x)
            {
                TraceTopics.Interactions.exception(x);
            }
        }

        private void _checkBoxShowEmailAddress_CheckedChanged(object sender, EventArgs e)
        {
            UpdateShowEmailAddress();
        }

        private void _buttonOK_Click(object sender, EventArgs e)
        {
            CheckNameSelected();
        }

        private void _buttonMoreOptions_Click(object sender, EventArgs e)
        {
            // Because this dialog is modal, the code will continue after Close is called.
            this.DialogResult = DialogResult.Retry;
            // This is cleared so a caller that reads SelectedEmailAddress after a Retry result
            // gets null.
            this._selectedEmailAddress = null;
            this.Close();
        }

        private void _listViewNames_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The no-suggestions row also counts as a selection here, and CheckNameSelected
            // rejects it later because it has no Tag.
            _buttonOK.Enabled = _listViewNames.SelectedItems != null && _listViewNames.SelectedItems.Count > 0;
        }

        private void _listViewNames_DoubleClick(object sender, EventArgs e)
        {
            CheckNameSelected();
        }

        /// <summary>
        /// Only a failed lookup is handled here. It shows the same no-suggestions text and row as
        /// an empty result and hides the veil, while result rows are listed by
        /// Resolver_EmailResolved.
        /// </summary>
        private void ResolveNameCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null)
                {
                    TraceTopics.Interactions.exception(e.Error, "CheckNamesForm - ResolveNameCompleted");

                    if (_listViewNames.Items.Count > 0)
                    {
                        _listViewNames.Items.Clear();
                    }

                    _labelPrompt.Text = string.Format(Label_NoSuggestions, _nameToCheck);
                    _listViewNames.Items.Add(NoSuggestions);

                    _checkBoxShowEmailAddress.Visible = false;
                    _buttonOK.Enabled = false;
                    Cursor = Cursors.Default;
                    this._loadingVeil.Visible = false;
                }
            }
            catch (Exception x)
            {
                TraceTopics.Interactions.exception(x);
            }
        }

        private void Resolver_EmailResolved(object sender, EmailAddressesEventArgs e)
        {
            // Guards against an event that arrives after the form is disposed, when its controls
            // can no longer be used.
            if (this.IsDisposed)
            {
                return;
            }

            // When called off the UI thread, the handler posts itself again with the same
            // arguments and returns, so the second pass runs on the form's thread.
            if (this.InvokeRequired)
            {
                TraceTopics.Interactions.status("CheckNamesForm.Resolver_EmailResolved - InvokeRequired...calling BeginInvoke now");
                EventHandler<EmailAddressesEventArgs> eh = new EventHandler<EmailAddressesEventArgs>(Resolver_EmailResolved);
                this.BeginInvoke(eh, new object[] { sender, e });
                return;
            }

            try
            {
                // Each event replaces the whole list, so rows from an earlier event never remain.
                if (_listViewNames.Items.Count > 0)
                {
                    _listViewNames.Items.Clear();
                }
                
                if (e.Results == null || e.Results.Count < 1)
                {
                    _labelPrompt.Text = string.Format(Label_NoSuggestions, _nameToCheck);
                    _listViewNames.Items.Add(NoSuggestions);

                    _checkBoxShowEmailAddress.Visible = false;
                    _buttonOK.Enabled = false;
                }
                else
                {
                    _labelPrompt.Text = string.Format(Label_HasMatches, _nameToCheck);

                    ListViewItem item;
                    // For example, two results give two rows, each with the display name in column
                    // 0, the address in column 1 and the EmailAddress in Tag for
                    // CheckNameSelected.
                    foreach (EmailAddress email in e.Results)
                    {
                        item = new ListViewItem(new string[] { email.DisplayName, email.Address });
                        item.Tag = email;

                        _listViewNames.Items.Add(item);
                    }

                    // OK stays disabled until the user selects a row.
                    _buttonOK.Enabled = false;
                }

                _checkBoxShowEmailAddress.Visible = true;
                // Unchecking raises CheckedChanged only if the box was checked, so
                // UpdateShowEmailAddress is also called directly to apply the single-column layout
                // every time.
                _checkBoxShowEmailAddress.Checked = false;
                this.UpdateShowEmailAddress();

                this._loadingVeil.Visible = false;
            }
            catch (Exception x)
            {
                TraceTopics.Interactions.exception(x, "Resolver_EmailResolved");

                // After a failure, pressing Enter activates Cancel.
                this.AcceptButton = _buttonCancel;
                this._loadingVeil.Visible = false;
            }
            finally
            {
                // The cursor resets whether filling the list succeeded or failed, but not on the
                // disposed or re-posted paths, which return before the try block.
                Cursor = Cursors.Default;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The veil is added first, which puts it in front of the controls added after it so it can
        /// cover them while loading.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CheckNamesForm));
            this._labelPrompt = new Label();
            this.label1 = new Label();
            this._buttonMoreOptions = new Button();
            this._buttonOK = new Button();
            this._buttonCancel = new Button();
            this._checkBoxShowEmailAddress = new CheckBox();
            this._listViewNames = new ListView();
            this.DisplayName = new ColumnHeader();
            this.Address = new ColumnHeader();
            this._loadingVeil = new LoadingVeil();
            this.SuspendLayout();
            // 
            // _labelPrompt
            // 
            resources.ApplyResources(this._labelPrompt, "_labelPrompt");
            this._labelPrompt.AutoEllipsis = true;
            this._labelPrompt.Name = "_labelPrompt";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _buttonMoreOptions
            // 
            resources.ApplyResources(this._buttonMoreOptions, "_buttonMoreOptions");
            this._buttonMoreOptions.Name = "_buttonMoreOptions";
            this._buttonMoreOptions.UseVisualStyleBackColor = true;
            this._buttonMoreOptions.Click += new EventHandler(this._buttonMoreOptions_Click);
            // 
            // _buttonOK
            // 
            resources.ApplyResources(this._buttonOK, "_buttonOK");
            this._buttonOK.DialogResult = DialogResult.OK;
            this._buttonOK.Name = "_buttonOK";
            this._buttonOK.UseVisualStyleBackColor = true;
            this._buttonOK.Click += new EventHandler(this._buttonOK_Click);
            // 
            // _buttonCancel
            // 
            resources.ApplyResources(this._buttonCancel, "_buttonCancel");
            this._buttonCancel.DialogResult = DialogResult.Cancel;
            this._buttonCancel.Name = "_buttonCancel";
            this._buttonCancel.UseVisualStyleBackColor = true;
            // 
            // _checkBoxShowEmailAddress
            // 
            resources.ApplyResources(this._checkBoxShowEmailAddress, "_checkBoxShowEmailAddress");
            this._checkBoxShowEmailAddress.Name = "_checkBoxShowEmailAddress";
            this._checkBoxShowEmailAddress.UseVisualStyleBackColor = true;
            this._checkBoxShowEmailAddress.CheckedChanged += new EventHandler(this._checkBoxShowEmailAddress_CheckedChanged);
            // 
            // _listViewNames
            // 
            resources.ApplyResources(this._listViewNames, "_listViewNames");
            this._listViewNames.Columns.AddRange(new ColumnHeader[] { this.DisplayName, this.Address });
            this._listViewNames.FullRowSelect = true;
            this._listViewNames.MultiSelect = false;
            this._listViewNames.Name = "_listViewNames";
            this._listViewNames.ShowGroups = false;
            this._listViewNames.UseCompatibleStateImageBehavior = false;
            this._listViewNames.View = View.Details;
            this._listViewNames.SelectedIndexChanged += new EventHandler(this._listViewNames_SelectedIndexChanged);
            this._listViewNames.DoubleClick += new EventHandler(this._listViewNames_DoubleClick);
            // 
            // DisplayName
            // 
            resources.ApplyResources(this.DisplayName, "DisplayName");
            // 
            // Address
            // 
            resources.ApplyResources(this.Address, "Address");
            // 
            // _loadingVeil
            // 
            resources.ApplyResources(this._loadingVeil, "_loadingVeil");
            this._loadingVeil.Name = "_loadingVeil";
            this._loadingVeil.ProgressImage = (Image)resources.GetObject("_loadingVeil.ProgressImage");
            this._loadingVeil.ProgressText = "Loading...";
            // 
            // CheckNamesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._loadingVeil);
            this.Controls.Add(this._listViewNames);
            this.Controls.Add(this._checkBoxShowEmailAddress);
            this.Controls.Add(this._buttonCancel);
            this.Controls.Add(this._buttonOK);
            this.Controls.Add(this._buttonMoreOptions);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._labelPrompt);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CheckNamesForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
