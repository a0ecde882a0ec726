/*
 * Collects a dial string plus an optional account code and workgroup in a modal dialog. Callers
 * fill the choice lists through the AccountCodes and Workgroups setters, may preset values through
 * AccountCode, Number and Workgroup, show the form, and read those getters back after an OK
 * result. Each list lives in a DropDownTreeView hosted inside a ComboBoxExtended, and an empty or
 * null list disables its label and dropdown. UpdateButtons runs on every edit and when visibility
 * changes, re-deriving whether account codes apply and whether OK may be pressed. The OK click
 * repeats that validation before closing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.IceLib.People;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Desktop
{
    public class AdvancedDialOptionsForm : Form
    {
        #region Member Variables

        /// <summary>
        /// Flat list of account code nodes, one per AccountCodeItem, keyed by the code and tagged
        /// with the item; unlike the workgroup list it has no placeholder node.
        /// </summary>
        private DropDownTreeView _accountcodeTreeView;
        /// <summary>
        /// Shared by both tree views; InitializeImageList fills it so index 0 is the workgroup
        /// image and index 2 the account code image, which the node constructors below rely on.
        /// </summary>
        private ImageList _imageList;
        /// <summary>
        /// Flat list of workgroup names whose first node is the NO_ITEM_SELECTED placeholder once
        /// Workgroups has received a non-empty list.
        /// </summary>
        private DropDownTreeView _workgroupTreeView;

        /// <summary>
        /// Text and key of the workgroup placeholder node; the getters treat a selected node with
        /// this text as no selection.
        /// </summary>
        private static readonly string NO_ITEM_SELECTED = Localization.LoadString("NO_ITEM_SELECTED");

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// The tree views must exist before Reset runs, because Reset goes through property setters
        /// that dereference them, and the image list must be built before it is assigned to them.
        /// </summary>
        public AdvancedDialOptionsForm()
        {
            InitializeComponent();

            // Initialize Image List.
            InitializeImageList();

            _accountcodeTreeView = new DropDownTreeView();
            _accountcodeTreeView.ImageList = _imageList;
            _accountcodeTreeView.ShowLines = false;
            _accountcodeTreeView.ShowPlusMinus = false;
            _accountcodeTreeView.ShowRootLines = false;

            _workgroupTreeView = new DropDownTreeView();
            _workgroupTreeView.ShowLines = false;
            _workgroupTreeView.ShowPlusMinus = false;
            _workgroupTreeView.ShowRootLines = false;
            _workgroupTreeView.ImageList = _imageList;

            // Each tree view becomes the dropdown of its ComboBoxExtended; the combos are what the
            // setters enable, disable and blank out.
            _ddAccountCodes.AddControl(_accountcodeTreeView);
            _ddWorkgroups.AddControl(_workgroupTreeView);

            // Leaves both lists empty and disabled until a caller supplies them.
            Reset();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Returns the Code of the selected AccountCodeItem, or null when account codes don't apply
        /// (no nodes, or the number contains '*'), nothing is selected, or the node carries no
        /// item. Assigning runs SelectAccountCode; an unknown code leaves the current selection as
        /// it is.
        /// </summary>
        public string AccountCode
        {
            get
            {
                // If account codes are disabled, return null.
                if (!UseAccountCode())
                {
                    return null;
                }

                if (_accountcodeTreeView.Nodes.Count == 0)
                {
                    return null;
                }

                TreeNode selectedNode = _accountcodeTreeView.SelectedNode;
                if (selectedNode == null || selectedNode.Text == NO_ITEM_SELECTED)
                {
                    return null;
                }

                AccountCodeItem accountCodeItem = selectedNode.Tag as AccountCodeItem;
                if (accountCodeItem != null)
                {
                    return accountCodeItem.Code;
                }

                return null;
            }

            set
            {
                string accountCode = value;
                SelectAccountCode(accountCode);
            }
        }

        /// <summary>
        /// Rebuilds the account code list from scratch. Example: Code "100" with Description
        /// "Sales" becomes a node with key "100" and text "[100] Sales". The closing AccountCode =
        /// null blanks the combo text without choosing a node, so the user has to pick a code
        /// before OK is enabled.
        /// </summary>
        public AccountCodeItem[] AccountCodes
        {
            set
            {
                _accountcodeTreeView.Nodes.Clear();
                // A null or empty array disables the label and dropdown, which makes
                // UsingAccountCodes false, so validation stops asking for a code.
                if (value == null || value.Length < 1)
                {
                    _lblAccountCode.Enabled = false;
                    _ddAccountCodes.Enabled = false;
                    return;
                }

                TreeNode newNode = null;
                foreach (AccountCodeItem accountCodeItem in value)
                {
                    newNode = new TreeNode(accountCodeItem.Code, 2, 2);
                    newNode.Text = string.Format("[{0}] {1}", accountCodeItem.Code, accountCodeItem.Description);
                    newNode.Tag = accountCodeItem;
                    newNode.Name = accountCodeItem.Code;
                    _accountcodeTreeView.Nodes.Add(newNode);
                }

                _lblAccountCode.Enabled = true;
                _ddAccountCodes.Enabled = true;
                // Matches the dropdown width to the combo that hosts it.
                _accountcodeTreeView.Width = _ddAccountCodes.Width;
                AccountCode = null;
            }
        }

        public Icon DialogIcon
        {
            set { Icon = value; }
        }

        /// <summary>
        /// Returns the text trimmed, or null when it is blank: "  5551234 " gives "5551234" and "
        /// " gives null. The setter stores the value untrimmed.
        /// </summary>
        public string Number
        {
            get
            {
                if (_txtNumber.Text == null)
                {
                    return null;
                }

                string number = _txtNumber.Text.Trim();
                if (number.Length < 1)
                {
                    return null;
                }

                return number;
            }

            set { _txtNumber.Text = value; }
        }

        /// <summary>
        /// Returns the selected workgroup name, or null for no selection or the placeholder node.
        /// Assigning goes through SelectWorkgroup, which falls back to the placeholder for null,
        /// blank or unknown names.
        /// </summary>
        public string Workgroup
        {
            get
            {
                TreeNode selectedNode = _workgroupTreeView.SelectedNode;
                if (selectedNode == null || selectedNode.Text == NO_ITEM_SELECTED)
                {
                    return null;
                }

                return selectedNode.Text;
            }

            set
            {
                string workgroup = value;
                SelectWorkgroup(workgroup);
            }
        }

        /// <summary>
        /// Rebuilds the workgroup list with the placeholder first and then each name in the given
        /// order, each node using the name as both key and text. The closing Workgroup = null
        /// selects the placeholder, so unlike an account code a workgroup is never required.
        /// </summary>
        public IList<string> Workgroups
        {
            set
            {
                _workgroupTreeView.Nodes.Clear();
                if (value == null || value.Count < 1)
                {
                    _lblWorkgroup.Enabled = false;
                    _ddWorkgroups.Enabled = false;
                    return;
                }

                // Copies the names into an array first, so the loop walks a snapshot of the list.
                string[] workgroups = new string[value.Count];
                value.CopyTo(workgroups, 0);

                _workgroupTreeView.Nodes.Add(NO_ITEM_SELECTED, NO_ITEM_SELECTED, 0, 0);
                foreach (string workgroup in workgroups)
                {
                    _workgroupTreeView.Nodes.Add(workgroup, workgroup, 0, 0);
                }

                _lblWorkgroup.Enabled = true;
                _ddWorkgroups.Enabled = true;
                _workgroupTreeView.Width = _ddWorkgroups.Width;
                Workgroup = null;
            }
        }

        /// <summary>
        /// Check the current state of the TreeView, if it contains any items then
        /// the control will have been enabled for use otherwise it will be disabled.
        /// </summary>
        private bool UsingAccountCodes
        {
            // UpdateButtons turns the dropdown off when the number contains '*', so this also
            // becomes false in that case even while nodes exist.
            get
            {
                return (_ddAccountCodes.Enabled && _accountcodeTreeView.Nodes.Count > 0);
            }
        }

        /// <summary>
        /// Only the Workgroups setter enables or disables the workgroup dropdown, so this is true
        /// exactly after it received a non-empty list.
        /// </summary>
        private bool UsingWorkgroups
        {
            get
            {
                return (_ddWorkgroups.Enabled && _workgroupTreeView.Nodes.Count > 0);
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Order matters: AccountCodes = null and Workgroups = null disable their dropdowns, so the
        /// AccountCode = null and Workgroup = null that follow take the early branch in their
        /// Select methods and only blank the combo text.
        /// </summary>
        public void Reset()
        {
            if (_accountcodeTreeView != null)
            {
                _accountcodeTreeView.Nodes.Clear();
            }
            if (_workgroupTreeView != null)
            {
                _workgroupTreeView.Nodes.Clear();
            }
            AccountCodes = null;
            AccountCode = null;
            Number = null;
            Workgroups = null;
            Workgroup = null;
        }

        #endregion Methods

        #region Events

        /// <summary>
        /// Pressing Escape also triggers this handler, because the button is the form's
        /// CancelButton.
        /// </summary>
        private void _btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                TraceTopics.Desktop.exception(ex,
                    "An unexpected exception occurred in AdvancedDialOptionsForm._btnCancel_Click()");
            }
        }

        /// <summary>
        /// Runs the same check as UpdateButtons with focus moving, so a failed check leaves the
        /// dialog open with focus on the first missing field.
        /// </summary>
        private void _btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                if (!ValidateFields(true))
                {
                    return;
                }

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                TraceTopics.Desktop.exception(ex,
                    "An unexpected exception occurred in AdvancedDialOptionsForm._btnOk_Click()");
            }
        }

        /// <summary>
        /// Passes false so a committed selection never pulls focus away from the control the user
        /// is working in.
        /// </summary>
        private void _ddAccountCodes_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                UpdateButtons(false);
            }
            catch (Exception ex)
            {
                TraceTopics.Desktop.exception(ex,
                    "An unexpected exception occurred in AdvancedDialOptionsForm._ddAccountCodes_SelectionChangeCommitted()");
            }
        }

        /// <summary>
        /// The workgroup choice never affects validity, but OK is still re-evaluated here.
        /// </summary>
        private void _ddworkgroups_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                UpdateButtons(false);
            }
            catch (Exception ex)
            {
                TraceTopics.Desktop.exception(ex,
                    "An unexpected exception occurred in AdvancedDialOptionsForm._ddworkgroups_SelectionChangeCommitted()");
            }
        }

        /// <summary>
        /// Each keystroke re-evaluates OK and whether account codes apply, since a '*' in the
        /// number turns them off.
        /// </summary>
        private void _txtNumber_TextChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateButtons(false);
            }
            catch (Exception ex)
            {
                TraceTopics.Desktop.exception(ex,
                    "An unexpected exception occurred in AdvancedDialOptionsForm._txtNumber_TextChanged()");
            }
        }

        /// <summary>
        /// Passes true, so when the form is shown focus lands on the number box, the account code
        /// dropdown or OK, whichever ValidateFields reaches first.
        /// </summary>
        private void AdvancedDialOptionsForm_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateButtons(true);
            }
            catch (Exception ex)
            {
                TraceTopics.Desktop.exception(ex,
                    "An unexpected exception occurred in AdvancedDialOptionsForm.AdvancedDialOptionsForm_VisibleChanged()");
            }
        }

        #endregion Events

        #region Event Handlers

        /// <summary>
        /// Builds the list once; the array order sets the image indices used by the node
        /// constructors (0 for workgroups, 2 for account codes). Magenta pixels become transparent
        /// before each image is added.
        /// </summary>
        private void InitializeImageList()
        {
            if (_imageList == null)
            {
                _imageList = new ImageList();

                Bitmap[] images =
                {
                    Resources.Workgroup32nm,
                    Resources.EmailNormal32nm,
                    Resources.AccountCode24nm,
                };

                foreach (Bitmap image in images)
                {
                    image.MakeTransparent(Color.Magenta);
                    _imageList.Images.Add(image);
                }
            }
        }

        /// <summary>
        /// Compares the trimmed value with each node's AccountCodeItem.Code, then selects the node
        /// that IndexOfKey finds for that code. Example: " 100 " trims to "100", selects the "[100]
        /// Sales" node and returns "100" through the AccountCode getter. No match returns null and
        /// leaves the selection alone.
        /// </summary>
        private string SelectAccountCode(string accountCode)
        {
            // When account codes are off or the value is empty, only the combo's visible text is
            // blanked; the tree's selection is left as it is.
            if (!UsingAccountCodes || string.IsNullOrEmpty(accountCode))
            {
                _ddAccountCodes.Text = string.Empty;
                return null;
            }

            string localAccountCode = accountCode.Trim();
            if (localAccountCode.Length < 1)
            {
                accountCode = NO_ITEM_SELECTED;
            }

            foreach (TreeNode treeNode in _accountcodeTreeView.Nodes)
            {
                var accountCodeItem = treeNode.Tag as AccountCodeItem;
                if (accountCodeItem != null && accountCodeItem.Code != null && localAccountCode == accountCodeItem.Code)
                {
                    int index = _accountcodeTreeView.Nodes.IndexOfKey(accountCodeItem.Code);
                    if (index != -1)
                    {
                        _accountcodeTreeView.SelectedNode = _accountcodeTreeView.Nodes[index];
                    }

                    return AccountCode;
                }
            }

            return null;
        }

        /// <summary>
        /// Trims the name and compares it exactly with each node's text, selecting the first match.
        /// Null becomes the placeholder text, and an unmatched or blank name falls back to the
        /// placeholder found by key. Example: " Sales " selects the Sales node and returns "Sales";
        /// "Unknown" selects the placeholder and returns null.
        /// </summary>
        private string SelectWorkgroup(string workgroup)
        {
            if (!UsingWorkgroups)
            {
                _ddWorkgroups.Text = string.Empty;
                return null;
            }

            if (workgroup == null)
            {
                workgroup = NO_ITEM_SELECTED;
            }

            string localWorkgroup = workgroup.Trim();
            if (localWorkgroup.Length < 1)
            {
                workgroup = NO_ITEM_SELECTED;
            }

            foreach (TreeNode treeNode in _workgroupTreeView.Nodes)
            {
                if (treeNode != null && localWorkgroup == treeNode.Text)
                {
                    _workgroupTreeView.SelectedNode = treeNode;
                    return Workgroup;
                }
            }

            int index = _workgroupTreeView.Nodes.IndexOfKey(NO_ITEM_SELECTED);
            if (index != -1)
            {
                _workgroupTreeView.SelectedNode = _workgroupTreeView.Nodes[index];
            }

            return Workgroup;
        }

        /// <summary>
        /// Ignores null, so callers need no check.
        /// </summary>
        private void SetFocusToControl(Control control)
        {
            if (control == null)
            {
                return;
            }

            control.Select();
        }

        /// <summary>
        /// Account code enablement is re-derived first because ValidateFields reads
        /// UsingAccountCodes, which depends on the Enabled flag set here. Example: typing "*55"
        /// disables the account code controls, and OK can then be enabled with no code chosen.
        /// </summary>
        private void UpdateButtons(bool changeFocus)
        {
            _lblAccountCode.Enabled = UseAccountCode();
            _ddAccountCodes.Enabled = _lblAccountCode.Enabled;

            _btnOk.Enabled = ValidateFields(changeFocus);
        }

        /// <summary>
        /// Account codes apply only when at least one code exists and the number has no '*':
        /// "5551234" uses them, "*5551234" does not.
        /// </summary>
        private bool UseAccountCode()
        {
            return !_txtNumber.Text.Contains('*'.ToString()) && _accountcodeTreeView.Nodes.Count > 0;
        }

        /// <summary>
        /// Checks in order: a non-blank number, then a chosen account code when account codes are
        /// in use. With changeFocus it moves focus to the first field that fails, or to OK when
        /// both pass.
        /// </summary>
        private bool ValidateFields(bool changeFocus)
        {
            if (Number == null)
            {
                if (changeFocus)
                {
                    SetFocusToControl(_txtNumber);
                }

                return false;
            }

            if (UsingAccountCodes && AccountCode == null)
            {
                if (changeFocus)
                {
                    SetFocusToControl(_ddAccountCodes);
                }

                return false;
            }

            if (changeFocus)
            {
                SetFocusToControl(_btnOk);
            }

            return true;
        }

        #endregion Event Handlers

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label _lblNumber;
        private System.Windows.Forms.Label _lblWorkgroup;
        private Label _lblAccountCode;
        private System.Windows.Forms.Button _btnOk;
        private System.Windows.Forms.Button _btnCancel;
        private System.Windows.Forms.TextBox _txtNumber;
        private GroupBox groupBox1;
        /// <summary>
        /// These combos host the tree views; their Enabled flags are the switches UsingAccountCodes
        /// and UsingWorkgroups test.
        /// </summary>
        private ComboBoxExtended _ddWorkgroups;
        private ComboBoxExtended _ddAccountCodes;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the handlers above: the OK and Cancel clicks, number text changes,
        /// SelectionChangeCommitted on both combos and the form's VisibleChanged. OK is the
        /// AcceptButton, and Cancel is the CancelButton with a Cancel dialog result.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof (AdvancedDialOptionsForm));
            this._lblNumber = new System.Windows.Forms.Label();
            this._lblWorkgroup = new System.Windows.Forms.Label();
            this._lblAccountCode = new System.Windows.Forms.Label();
            this._btnOk = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            this._txtNumber = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._ddWorkgroups = new PELMEDEX.ThinClient.Desktop.ComboBoxExtended();
            this._ddAccountCodes = new PELMEDEX.ThinClient.Desktop.ComboBoxExtended();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _lblNumber
            // 
            resources.ApplyResources(this._lblNumber, "_lblNumber");
            this._lblNumber.Name = "_lblNumber";
            // 
            // _lblWorkgroup
            // 
            resources.ApplyResources(this._lblWorkgroup, "_lblWorkgroup");
            this._lblWorkgroup.Name = "_lblWorkgroup";
            // 
            // _lblAccountCode
            // 
            resources.ApplyResources(this._lblAccountCode, "_lblAccountCode");
            this._lblAccountCode.Name = "_lblAccountCode";
            // 
            // _btnOk
            // 
            resources.ApplyResources(this._btnOk, "_btnOk");
            this._btnOk.Name = "_btnOk";
            this._btnOk.UseVisualStyleBackColor = true;
            this._btnOk.Click += new System.EventHandler(this._btnOk_Click);
            // 
            // _btnCancel
            // 
            resources.ApplyResources(this._btnCancel, "_btnCancel");
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
            // 
            // _txtNumber
            // 
            resources.ApplyResources(this._txtNumber, "_txtNumber");
            this._txtNumber.Name = "_txtNumber";
            this._txtNumber.TextChanged += new System.EventHandler(this._txtNumber_TextChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this._ddWorkgroups);
            this.groupBox1.Controls.Add(this._ddAccountCodes);
            this.groupBox1.Controls.Add(this._txtNumber);
            this.groupBox1.Controls.Add(this._lblNumber);
            this.groupBox1.Controls.Add(this._lblWorkgroup);
            this.groupBox1.Controls.Add(this._lblAccountCode);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // _ddWorkgroups
            // 
            resources.ApplyResources(this._ddWorkgroups, "_ddWorkgroups");
            this._ddWorkgroups.FormattingEnabled = true;
            this._ddWorkgroups.Name = "_ddWorkgroups";
            this._ddWorkgroups.SelectionChangeCommitted += new System.EventHandler(this._ddworkgroups_SelectionChangeCommitted);
            // 
            // _ddAccountCodes
            // 
            resources.ApplyResources(this._ddAccountCodes, "_ddAccountCodes");
            this._ddAccountCodes.FormattingEnabled = true;
            this._ddAccountCodes.Name = "_ddAccountCodes";
            this._ddAccountCodes.SelectionChangeCommitted += new System.EventHandler(this._ddAccountCodes_SelectionChangeCommitted);
            // 
            // AdvancedDialOptionsForm
            // 
            this.AcceptButton = this._btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btnCancel;
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnOk);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdvancedDialOptionsForm";
            this.TopMost = true;
            this.VisibleChanged += new System.EventHandler(this.AdvancedDialOptionsForm_VisibleChanged);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion Windows Form Designer generated code
    }
}
