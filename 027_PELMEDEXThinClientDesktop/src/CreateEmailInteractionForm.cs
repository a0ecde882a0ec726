/*
 * Lets the user choose the workgroup mailbox an outbound email is sent from, in a dialog that
 * shows a two-level tree of workgroups and their mailboxes. The caller supplies the data through
 * OutboundEmailWorkgroups, which builds the tree and preselects the choice remembered by
 * AdvancedOutboundEmailHelper. After an OK result the caller reads OutboundWorkgroup and
 * OutboundWorkgroupMailbox. Every selection change re-runs validation, which requires a node that
 * carries a mailbox, and a confirmed OK stores that pair as the new last-used choice.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.IceLib.People;

namespace PELMEDEX.ThinClient.Desktop
{
    public class CreateEmailInteractionForm : Form
    {
        /// <summary>
        /// Static, so every instance of the form shares this bitmap and applies MakeTransparent to
        /// the same object.
        /// </summary>
        private static Bitmap _FormIcon = global::PELMEDEX.ThinClient.Desktop.Resources.EmailNormal32nm;
        private ImageList _imageList;

        #region Constructors

        /// <summary>
        /// The image list has to exist before InitializeWorkgroupView assigns it to the tree, so
        /// these calls keep this order.
        /// </summary>
        public CreateEmailInteractionForm()
        {
            InitializeComponent();

            _FormIcon.MakeTransparent(Color.Magenta);
            Icon = System.Drawing.Icon.FromHandle(_FormIcon.GetHicon());

            // Reset the form.
            ResetControls();

            // Initialize image list.
            InitializeImageList();

            // Initialize the Workgroup View
            InitializeWorkgroupView();
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// A failed check returns without closing and puts focus on the tree.
        /// </summary>
        private void _btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                if (!ValidateFields(true))
                {
                    return;
                }

                //save workgroup and mailbox as last used
                AdvancedOutboundEmailHelper.Instance.UpdateLastUsed(this.OutboundWorkgroup, this.OutboundWorkgroupMailbox.Address, this.OutboundWorkgroupMailbox.DisplayName);
                // The choice is recorded before closing, and only after validation.
                // Validation requires a selected node that carries a mailbox, so
                // OutboundWorkgroupMailbox is not null here.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                TraceTopics.Desktop.exception(ex,
                    "An unexpected exception occurred in CreateEmailInteractioNForm._btnOk_Click()");
            }
        }

        #endregion Events

        #region Properties

        /// <summary>
        /// Returns the mailbox stored in the selected node's Tag, which is set on a mailbox child
        /// node or on a workgroup node that has exactly one mailbox. A workgroup node with several
        /// mailboxes has no Tag, so selecting it yields null.
        /// </summary>
        public ACDRoutingOutboundMailbox OutboundWorkgroupMailbox
        {
            get
            {
                if (_workgroupTreeView.Nodes.Count == 0)
                {
                    return null;
                }

                TreeNode selectedNode = _workgroupTreeView.SelectedNode;
                if (selectedNode == null)
                {
                    return null;
                }
                                
                return (selectedNode.Tag as ACDRoutingOutboundMailbox);
            }
        }

        /// <summary>
        /// Returns the text of the selected node when it is a top-level workgroup, otherwise the
        /// text of its parent; the tree is built two levels deep, so a mailbox node's parent is its
        /// workgroup.
        /// </summary>
        public string OutboundWorkgroup
        {
            get
            {
                TreeNode selectedNode = _workgroupTreeView.SelectedNode;
                if (selectedNode == null)
                {
                    return null;
                }

                var workgroup = selectedNode.Parent == null ? selectedNode : selectedNode.Parent;

                return workgroup.Text;
            }
        }

        /// <summary>
        /// Write-only; assigning rebuilds the tree, possibly later on the UI thread (see
        /// PopulateWorkgroupNodes).
        /// </summary>
        public SortedList<string, List<ACDRoutingOutboundMailbox>> OutboundEmailWorkgroups
        {
            set
            {
                PopulateWorkgroupNodes(value);
            }
        }

        #endregion Properties

        #region Private Methods

        private void SetFocusToControl(Control control)
        {
            control.Select();
        }

        /// <summary>
        /// Both values must be non-null, which means the selected node carries a mailbox. With
        /// changeFocus the tree gets focus on failure, and focus stays put on success.
        /// </summary>
        private bool ValidateFields(bool changeFocus)
        {
            if (this.OutboundWorkgroup == null || this.OutboundWorkgroupMailbox == null)
            {
                if (changeFocus)
                {
                    SetFocusToControl(_workgroupTreeView);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Shows the tree view's DisplayText only while a node is selected; with no selection the
        /// label keeps its previous text.
        /// </summary>
        private void UpdateSelectedMailboxText()
        {
            if (this.OutboundWorkgroup != null)
            {
                _lblSelectedMailbox.Text = (_workgroupTreeView.DisplayText);
            }
        }

        private void InitializeWorkgroupView()
        {
            _workgroupTreeView.ExpandAllNodesOnDisplay = true;
            _workgroupTreeView.ImageList = _imageList;
        }

        /// <summary>
        /// When called from another thread it queues itself on the tree's UI thread with
        /// BeginInvoke and returns before the tree is built. Workgroups come in the SortedList's
        /// key order. A workgroup with one mailbox becomes a single selectable node tagged with it,
        /// and one with several gets a child per mailbox, keyed by address and labeled with the
        /// display name. Example: Support with one mailbox is one node; Sales with two is a node
        /// with two children.
        /// </summary>
        private void PopulateWorkgroupNodes(SortedList<string, List<ACDRoutingOutboundMailbox>> workgroupList)
        {
            if (_workgroupTreeView.InvokeRequired)
            {
                _workgroupTreeView.BeginInvoke((MethodInvoker)(() => this.PopulateWorkgroupNodes(workgroupList)));
                return;
            }

            _workgroupTreeView.Nodes.Clear();
            if (workgroupList == null || workgroupList.Count < 1)
            {
                _workgroupTreeView.Enabled = false;
                _lblOnBehalfOf.Enabled = false;
                return;
            }

            foreach (var workgroup in workgroupList)
            {
                TreeNode newWorkgroupNode = _workgroupTreeView.Nodes.Add(workgroup.Key, workgroup.Key, 0, 0);
                foreach (var mbox in workgroup.Value)
                {
                    // The one-mailbox case stops after tagging, so no child is added for it; a
                    // workgroup with no mailboxes ends up with neither Tag nor children and can't
                    // pass validation.
                    if (workgroup.Value.Count == 1)
                    {
                        newWorkgroupNode.Tag = mbox;
                        break;
                    }

                    var newMailboxNode = newWorkgroupNode.Nodes.Add(mbox.Address, mbox.DisplayName, 1, 1);
                    newMailboxNode.Tag = mbox;                                        
                }
            }

            _workgroupTreeView.Enabled = true;
            _lblOnBehalfOf.Enabled = true;
            _workgroupTreeView.ExpandAll();

            //select last used mailbox
            var lastUsed = AdvancedOutboundEmailHelper.Instance.GetLastUsed();
            if (!string.IsNullOrEmpty(lastUsed.WorkgroupName))
            {
                // IndexOfKey matches names case-insensitively; a remembered workgroup missing from
                // the new list leaves the tree with no selection.
                int workgroupIndex = _workgroupTreeView.Nodes.IndexOfKey(lastUsed.WorkgroupName);
                var workgroup = workgroupIndex != -1 ? _workgroupTreeView.Nodes[workgroupIndex] : null;
                if (workgroup != null)
                {
                    //outbound workgroup is found, get the mailbox or the workgroup node
                    int mailboxIndex = workgroup.Nodes.IndexOfKey(lastUsed.WorkgroupMailAddress);
                    // A workgroup with children selects the child keyed by the remembered address,
                    // or nothing if that address is gone; a workgroup without children selects
                    // itself.
                    TreeNode node = workgroup.GetNodeCount(true) > 0 ?
                         (mailboxIndex != -1 ? workgroup.Nodes[mailboxIndex] : null) : workgroup;

                    if (node != null)
                    {
                        _workgroupTreeView.SelectedNode = node;                        
                    }
                    // Focus goes to the tree whenever the remembered workgroup still exists, even
                    // if no node was selected.
                    _workgroupTreeView.Select();
                }
            }
        }

        /// <summary>
        /// Clears the tree and the selected-mailbox label without changing the controls' enabled
        /// state.
        /// </summary>
        public void ResetControls()
        {
            if (_workgroupTreeView != null)
            {
                _workgroupTreeView.Nodes.Clear();
            }

            _lblSelectedMailbox.Text = string.Empty;
        }
        #endregion Private Methods

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private DropDownTreeView _workgroupTreeView;
        private System.Windows.Forms.Button _btnCancel;
        private System.Windows.Forms.Button _btnOk;
        private System.Windows.Forms.Label _lblOnBehalfOf;
        private System.Windows.Forms.Label _lblSelectedMailbox;

        /// <summary>
        /// After any selection the label is refreshed and OK re-checked; passing true returns focus
        /// to the tree when the new node has no mailbox.
        /// </summary>
        private void _workgroupTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                UpdateSelectedMailboxText();

                UpdateButtons(true);
            }
            catch(Exception ex)
            {
                TraceTopics.Desktop.exception(ex, "An unexpected exception occurred in _workgroupTreeView_Click()");
            }
        }

        /// <summary>
        /// Wired to _lblOnBehalfOf.VisibleChanged in InitializeComponent; it re-checks OK the same
        /// way as after a selection.
        /// </summary>
        private void createEmailInteractionForm_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateButtons(true);
            }
            catch (Exception ex)
            {
                TraceTopics.Desktop.exception(ex, "An unexpected exception occurred in CreateEmailInteractionForm_VisibleChanged()");
            }
        }

        /// <summary>
        /// Built once; the array order gives index 0 to the workgroup image and 1 to the mailbox
        /// image, matching the node constructors in PopulateWorkgroupNodes.
        /// </summary>
        private void InitializeImageList()
        {
            if (_imageList == null)
            {
                _imageList = new ImageList();

                Bitmap[] bitmaps =
                    {
                        global::PELMEDEX.ThinClient.Desktop.Resources.Workgroup32nm,
                        global::PELMEDEX.ThinClient.Desktop.Resources.EmailNormal32nm,
                        global::PELMEDEX.ThinClient.Desktop.Resources.AccountCode24nm,
                    };

                foreach (Bitmap imageItem in bitmaps)
                {
                    imageItem.MakeTransparent(Color.Magenta);
                    _imageList.Images.Add(imageItem);
                }
            }
        }
        /// <summary>
        /// OK is enabled exactly when ValidateFields passes.
        /// </summary>
        private void UpdateButtons(bool changeFocus)
        {
            _btnOk.Enabled = ValidateFields(changeFocus);
        }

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
        /// Cancel has no click handler: its Cancel DialogResult closes the dialog, and it is also
        /// the CancelButton. HideSelection is off, so the chosen node stays highlighted when the
        /// tree loses focus.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateEmailInteractionForm));
            this._workgroupTreeView = new DropDownTreeView();
            this._btnCancel = new System.Windows.Forms.Button();
            this._btnOk = new System.Windows.Forms.Button();
            this._lblOnBehalfOf = new System.Windows.Forms.Label();
            this._lblSelectedMailbox = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _workgroupTreeView
            // 
            this._workgroupTreeView.CloseComboDelegate = null;
            this._workgroupTreeView.ExpandAllNodesOnDisplay = true;
            this._workgroupTreeView.HideSelection = false;
            resources.ApplyResources(this._workgroupTreeView, "_workgroupTreeView");
            this._workgroupTreeView.Name = "_workgroupTreeView";
            this._workgroupTreeView.ShowParentInDisplayText = false;
            this._workgroupTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._workgroupTreeView_AfterSelect);
            // 
            // _btnCancel
            // 
            resources.ApplyResources(this._btnCancel, "_btnCancel");
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            // 
            // _btnOk
            // 
            resources.ApplyResources(this._btnOk, "_btnOk");
            this._btnOk.Name = "_btnOk";
            this._btnOk.UseVisualStyleBackColor = true;
            this._btnOk.Click += new System.EventHandler(this._btnOk_Click);
            // 
            // _lblOnBehalfOf
            // 
            resources.ApplyResources(this._lblOnBehalfOf, "_lblOnBehalfOf");
            this._lblOnBehalfOf.Name = "_lblOnBehalfOf";
            this._lblOnBehalfOf.VisibleChanged += new System.EventHandler(this.createEmailInteractionForm_VisibleChanged);
            // 
            // _lblSelectedMailbox
            // 
            resources.ApplyResources(this._lblSelectedMailbox, "_lblSelectedMailbox");
            this._lblSelectedMailbox.Name = "_lblSelectedMailbox";
            // 
            // CreateEmailInteractionForm
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this._btnOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btnCancel;
            this.Controls.Add(this._lblSelectedMailbox);
            this.Controls.Add(this._lblOnBehalfOf);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnOk);
            this.Controls.Add(this._workgroupTreeView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateEmailInteractionForm";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
