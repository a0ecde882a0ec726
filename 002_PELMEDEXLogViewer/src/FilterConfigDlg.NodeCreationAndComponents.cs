/*
 * Turns filter objects into the dialog's display trees and checks those trees before use.
 * CreateNodeObject walks a filter recursively and picks one node class per filter type. It
 * rebuilds AND, OR and surrounding context filters as nested nodes, while a NOT becomes an invert
 * flag on its child. Each node class derives from IDisplayTreeNode and keeps its settings in an
 * edit form. LoadFilterCriteria copies a filter into that form and BuildFilterCriteria reads it
 * back out, so the two must agree on every field. PerformNodeValidate and is_decendant serve
 * editing, and InitializeComponent lays out the trees, menus and buttons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    public partial class FilterConfigDlg : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds one display node for a filter and adds it to Nodes, recursing into surrounding
        /// context, AND, OR and NOT filters. A null filter or collection adds nothing, and a filter
        /// type that no branch matches is dropped without a node.
        /// </summary>
        private void CreateNodeObject(ILogFilter filterCriteria, TreeNodeCollection Nodes)
        {
            if (filterCriteria != null && Nodes != null)
            {
                // Branches are tested in order and the first type test that passes wins, so a
                // filter type derived from one tested earlier would get that earlier node class.
                if (filterCriteria is LogFilterOnString)
                {
                    TreeNodeStringMatch node = new TreeNodeStringMatch();
                    node.LoadFilterCriteria(filterCriteria);
                    Nodes.Add(node);
                }

                else if (filterCriteria is LogFilterOnUserMsgType)
                {
                    TreeNodeUserMessageType node = new TreeNodeUserMessageType();
                    node.LoadFilterCriteria(filterCriteria);
                    Nodes.Add(node);
                }

                else if (filterCriteria is LogFilterOnInException)
                {
                    TreeNodeInException node = new TreeNodeInException();
                    node.LoadFilterCriteria(filterCriteria);
                    Nodes.Add(node);
                }

                else if (filterCriteria is LogFilterOnBookmarks)
                {
                    TreeNodeBookmarks node = new TreeNodeBookmarks();
                    node.LoadFilterCriteria(filterCriteria);
                    Nodes.Add(node);
                }

                else if (filterCriteria is LogFilterOnFunctionName)
                {
                    TreeNodeFunctionName node = new TreeNodeFunctionName();
                    node.LoadFilterCriteria(filterCriteria);
                    Nodes.Add(node);
                }

                else if (filterCriteria is LogFilterOnTopicName)
                {
                    // The topic name and topic level nodes are given the dialog's m_TraceTopics as
                    // it stands when the node is made.
                    TreeNodeTopicName node = new TreeNodeTopicName(m_TraceTopics);
                    node.LoadFilterCriteria(filterCriteria);
                    Nodes.Add(node);
                }

                else if (filterCriteria is LogFilterOnTopicLevel)
                {
                    TreeNodeTopicLevel node = new TreeNodeTopicLevel(m_TraceTopics);
                    node.LoadFilterCriteria(filterCriteria);
                    Nodes.Add(node);
                }

                else if (filterCriteria is LogFilterOnCallLevel)
                {
                    TreeNodeCallLevel node = new TreeNodeCallLevel();
                    node.LoadFilterCriteria(filterCriteria);
                    Nodes.Add(node);
                }

                else if (filterCriteria is LogFilterOnTraceLevel)
                {
                    TreeNodeTraceLevel node = new TreeNodeTraceLevel();
                    node.LoadFilterCriteria(filterCriteria);
                    Nodes.Add(node);
                }

                else if (filterCriteria is LogFilterOnTrustLevel)
                {
                    TreeNodeTrustLevel node = new TreeNodeTrustLevel();
                    node.LoadFilterCriteria(filterCriteria);
                    Nodes.Add(node);
                }

                else if (filterCriteria is LogFilterOnThisPointer)
                {
                    TreeNodeThisPointer node = new TreeNodeThisPointer();
                    node.LoadFilterCriteria(filterCriteria);
                    Nodes.Add(node);
                }

                else if (filterCriteria is LogFilterOnThreadId)
                {
                    TreeNodeThreadID node = new TreeNodeThreadID();
                    node.LoadFilterCriteria(filterCriteria);
                    Nodes.Add(node);
                }

                else if (filterCriteria is LogFilterOnTimeRange)
                {
                    // The time range node receives the dialog's time zone choice, both zone
                    // offsets and the begin and end timestamps at construction, read from the
                    // dialog's fields at that moment.
                    TreeNodeTimestampRange node = new TreeNodeTimestampRange(
                        m_timeZoneOption,
                        m_iCreatorZoneOffset, 
                        m_iLocalZoneOffset,
                        m_timestampBeginUTC,
                        m_timestampEndUTC);
                    node.LoadFilterCriteria(filterCriteria);
                    Nodes.Add(node);
                }

                else if (filterCriteria is LogFilterOnStringContextAttribute ||
                         filterCriteria is LogFilterOnValueContextAttribute)
                {
                    // Both kinds of context attribute filter, string and value, share one node
                    // class, which is given m_ContextAttributes.
                    TreeNodeContextAttribute node = new TreeNodeContextAttribute(m_ContextAttributes);
                    node.LoadFilterCriteria(filterCriteria);
                    Nodes.Add(node);
                }

                else if (filterCriteria is LogFilterOnFileAndLine)
                {
                    TreeNodeFilenameAndLine node = new TreeNodeFilenameAndLine();
                    node.LoadFilterCriteria(filterCriteria);
                    Nodes.Add(node);
                }

                else if (filterCriteria is LogFilterOnWithinScope)
                {
                    TreeNodeWithinScope node = new TreeNodeWithinScope();
                    node.LoadFilterCriteria(filterCriteria);
                    Nodes.Add(node);
                }

                else if (filterCriteria is LogFilterOnSurroundingContext)
                {
                    // The node is added to Nodes before its sub filter is built, so the recursion
                    // can put the child into node.Nodes.
                    TreeNodeSurroundingContext node = new TreeNodeSurroundingContext();
                    node.LoadFilterCriteria(filterCriteria);
                    Nodes.Add(node);

                    LogFilterOnSurroundingContext theFilter = filterCriteria as LogFilterOnSurroundingContext;
                    ILogFilter subFilter = theFilter.sub_operation;
                    if (subFilter != null)
                    {
                        // A surrounding context filter holds at most one sub filter, which becomes
                        // a child node.
                        CreateNodeObject(subFilter, node.Nodes);
                    }
                }

                else if (filterCriteria is LogFilterOperatorAnd)
                {
                    // As with the surrounding context node, the AND node is in the tree before its
                    // operands are built under it.
                    TreeNodeOpAND node = new TreeNodeOpAND();
                    node.LoadFilterCriteria(filterCriteria);
                    Nodes.Add(node);

                    LogFilterOperatorAnd and = filterCriteria as LogFilterOperatorAnd;
                    // get_sub_operations fills the list passed in, so a fresh list is made for
                    // each operator.
                    List<ILogFilter> Filters = new List<ILogFilter>();
                    // Children are added in the order get_sub_operations returns them, so building
                    // the filter from the tree later keeps the same operand order.
                    and.get_sub_operations(Filters);

                    foreach (ILogFilter subFilter in Filters)
                    {
                        CreateNodeObject(subFilter, node.Nodes);
                    }
                }

                else if (filterCriteria is LogFilterOperatorOr)
                {
                    // OR is rebuilt exactly like AND: one node first, then each operand as a child
                    // in the order get_sub_operations gives.
                    TreeNodeOpOR node = new TreeNodeOpOR();
                    node.LoadFilterCriteria(filterCriteria);
                    Nodes.Add(node);

                    LogFilterOperatorOr or = filterCriteria as LogFilterOperatorOr;
                    List<ILogFilter> Filters = new List<ILogFilter>();
                    or.get_sub_operations(Filters);

                    foreach (ILogFilter subFilter in Filters)
                    {
                        CreateNodeObject(subFilter, node.Nodes);
                    }
                }

                else if (filterCriteria is LogFilterOperatorNot)
                {
                    LogFilterOperatorNot not = filterCriteria as LogFilterOperatorNot;
                    // A NOT with no sub filter adds nothing at all.
                    ILogFilter subFilter = not.sub_operation;
                    if (subFilter != null)
                    {
                        // A NOT has no tree node of its own: its child is added straight into this
                        // collection and then marked inverted, so one NOT level becomes the
                        // child's invert flag on the same level.
                        CreateNodeObject(subFilter, Nodes);

                        // the recursion adds the node we want to modify last
                        if (Nodes.Count > 0)
                        {
                            // The child just added is taken as the last node of the collection;
                            // this holds because the recursion only appends. If the child builds
                            // nothing, the last node is an older sibling and would be the one
                            // inverted.
                            IDisplayTreeNode newNode = Nodes[Nodes.Count - 1] as IDisplayTreeNode;
                            // Only display nodes carry an edit form, so a plain TreeNode at the
                            // end is left unchanged.
                            if (newNode != null)
                            {
                                if (newNode.m_editForm != null)
                                {
                                    newNode.m_editForm.m_InvertThisFilter.Checked = true;
                                    // The click handler is called by hand because setting Checked
                                    // in code does not go through it, and the node's image and
                                    // text are only updated there.
                                    newNode.m_editForm.m_InvertThisFilter_Click(this, new EventArgs());
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Checks every display node depth first in tree order and stops at the first invalid one.
        /// It selects that node so the user sees it, then throws with the node's reason, or with a
        /// generic message when the reason is empty. Callers must catch this exception. Plain
        /// TreeNodes are not checked, but their children are.
        /// </summary>
        private void PerformNodeValidate(TreeNodeCollection nodes)
        {
            if (nodes != null)
            {
                foreach (TreeNode node in nodes)
                {
                    IDisplayTreeNode displayNode = node as IDisplayTreeNode;
                    if (displayNode != null)
                    {
                        // Starts empty, so a validate that sets no reason falls through to the
                        // generic message.
                        string strReason = string.Empty;
                        if (!displayNode.validate(ref strReason))
                        {
                            if (strReason == null || strReason == string.Empty)
                                strReason = "The filter configuration is invalid.";
                            // This goes through the node's own TreeView, so it also works for
                            // nodes in the ad-hoc tree.
                            displayNode.TreeView.SelectedNode = displayNode;
                            // The throw leaves every level of the recursion, so nodes after the
                            // first invalid one are not checked and the selection stays on that
                            // one.
                            throw new Exception(strReason);
                        }
                    }
                    // Children are visited after their parent, so for a tree AND(A, B) the order
                    // is AND, A, B, and a bad AND is reported before its operands.
                    PerformNodeValidate(node.Nodes);
                }
            }
        }

        /// <summary>
        /// Returns true when node is parent itself or anywhere below it. Since a node counts as its
        /// own descendant, a drop of a node onto itself is caught by the same test.
        /// </summary>
        private bool is_decendant(TreeNode node, TreeNode parent)
        {
            // Example: for A with child B and B with child C, is_decendant(C, A) recurses through
            // A, B and C and returns true at C. is_decendant(A, C) finds that C has no children
            // and returns false.
            if (node == parent)
                return true;

            foreach (TreeNode decendant in parent.Nodes)
            {
                if (is_decendant(node, decendant))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Releases the designer components container along with the form; when disposing is false
        /// only the base class runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the dialog's controls: a menu, a left split pane holding two stacked trees (saved
        /// filters above, ad-hoc filters below), each with a caption strip and min and max buttons,
        /// and OK and Cancel. Many positions are computed from controls set up earlier, such as the
        /// link label placed after the label's right edge and the max buttons placed from the strip
        /// widths, so statement order matters. Panel1MinSize and Panel2MinSize are the caption
        /// heights plus one, so neither pane can shrink below its caption. The Close menu item runs
        /// cancel_Click, Cancel closes with the Cancel result, and OK sets no DialogResult here.
        /// </summary>
        private void InitializeComponent()
        {
            this.resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterConfigDlg));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainerTree = new System.Windows.Forms.SplitContainer();
            this.treePanel1LabelPanel = new System.Windows.Forms.Panel();
            this.treePanel1MinButton = new System.Windows.Forms.Button();
            this.treePanel1MaxButton = new System.Windows.Forms.Button();
            this.treePanel1Label = new System.Windows.Forms.Label();
            this.treePanel1LinkLabel = new System.Windows.Forms.LinkLabel();
            this.filterTreeNamed = new System.Windows.Forms.TreeView();
            this.treePanel2MinButton = new System.Windows.Forms.Button();
            this.treePanel2MaxButton = new System.Windows.Forms.Button();
            this.treePanel2Label = new System.Windows.Forms.Label();
            this.filterTreeAdHoc = new System.Windows.Forms.TreeView();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.fileExitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSaveFiltersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileImportFiltersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileExportFiltersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filePreExitSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.filterMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.filterCreateNamed = new System.Windows.Forms.ToolStripMenuItem();
            this.filterCreateAdhoc = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainerTree.Panel1.SuspendLayout();
            this.splitContainerTree.Panel2.SuspendLayout();
            this.splitContainerTree.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenu,
            this.filterMenu});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(968, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "MenuStrip";
            // 
            // fileMenu
            // 
            this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileSaveFiltersToolStripMenuItem,
            this.fileImportFiltersToolStripMenuItem,
            this.fileExportFiltersToolStripMenuItem,
            this.filePreExitSeparator,
            this.fileExitToolStripMenuItem});
            this.fileMenu.ImageTransparentColor = System.Drawing.SystemColors.ActiveBorder;
            this.fileMenu.Name = "fileMenu";
            this.fileMenu.Size = new System.Drawing.Size(35, 20);
            this.fileMenu.Text = "&File";
            // 
            // fileSaveFiltersToolStripMenuItem
            // 
            this.fileSaveFiltersToolStripMenuItem.Name = "fileSaveFiltersToolStripMenuItem";
            this.fileSaveFiltersToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.fileSaveFiltersToolStripMenuItem.Text = "&Save Filters...";
            this.fileSaveFiltersToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("buttonSaveFilters.Image")));
            // 
            // fileImportFiltersToolStripMenuItem
            // 
            this.fileImportFiltersToolStripMenuItem.Name = "fileImportFiltersToolStripMenuItem";
            this.fileImportFiltersToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.fileImportFiltersToolStripMenuItem.Text = "&Import Filters...";
            this.fileImportFiltersToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("buttonImportFilters.Image")));
            // 
            // fileExportFiltersToolStripMenuItem
            // 
            this.fileExportFiltersToolStripMenuItem.Name = "fileExportFiltersToolStripMenuItem";
            this.fileExportFiltersToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.fileExportFiltersToolStripMenuItem.Text = "&Export Filters...";
            // 
            // fileExitToolStripMenuItem
            // 
            this.fileExitToolStripMenuItem.Name = "fileExitToolStripMenuItem";
            this.fileExitToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.fileExitToolStripMenuItem.Text = "&Close";
            this.fileExitToolStripMenuItem.Click += new System.EventHandler(this.cancel_Click);
            // 
            // filterMenu
            // 
            this.filterMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterCreateNamed,
            this.filterCreateAdhoc});
            this.filterMenu.ImageTransparentColor = System.Drawing.SystemColors.ActiveBorder;
            this.filterMenu.Name = "filterMenu";
            this.filterMenu.Size = new System.Drawing.Size(35, 20);
            this.filterMenu.Text = "F&ilter";
            // 
            // filterCreateNamed
            // 
            this.filterCreateNamed.Name = "filterCreateNamed";
            this.filterCreateNamed.Size = new System.Drawing.Size(151, 22);
            this.filterCreateNamed.Text = "Create &Named Filter";
            // 
            // filterCreateAdhoc
            // 
            this.filterCreateAdhoc.Name = "filterCreateAdhoc";
            this.filterCreateAdhoc.Size = new System.Drawing.Size(151, 22);
            this.filterCreateAdhoc.Text = "Create &Ad-hoc Filter";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(12, 25);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainerTree);
            this.splitContainer1.Size = new System.Drawing.Size(685, 274);
            this.splitContainer1.SplitterDistance = 228;
            this.splitContainer1.TabIndex = 0;
            // 
            // splitContainerTree
            // 
            this.splitContainerTree.Name = "splitContainerTree";
            this.splitContainerTree.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerTree.Location = new Point(0, 0);
            this.splitContainerTree.Size = new Size(splitContainer1.Panel1.Width, splitContainer1.Panel1.Height - splitContainerTree.Top - 2);
            this.splitContainerTree.Anchor =
                ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) |
                AnchorStyles.Left) | AnchorStyles.Right));
            // 
            // filterTreeNamed
            // 
            this.filterTreeNamed.Location = new System.Drawing.Point(3, 31);
            this.filterTreeNamed.Name = "filterTreeNamed";
            this.filterTreeNamed.Size = new System.Drawing.Size(222, 253);
            this.filterTreeNamed.TabIndex = 0;
            this.filterTreeNamed.HideSelection = false;
            // 
            // filterTreeAdHoc
            // 
            this.filterTreeAdHoc.Location = new Point(3, 31);
            this.filterTreeAdHoc.Name = "filterTreeAdHoc";
            this.filterTreeAdHoc.Size = new Size(222, 253);
            this.filterTreeAdHoc.TabIndex = 0;
            this.filterTreeAdHoc.HideSelection = false;
            //
            // treePanel1MinButton
            //
            this.treePanel1MinButton.Name = "panel1MinButton";
            this.treePanel1MinButton.Image = ((System.Drawing.Image)(resources.GetObject("buttonToolwindowMin.Image")));
            this.treePanel1MinButton.Size = new System.Drawing.Size(14, 14);
            this.treePanel1MinButton.TabStop = false;
            this.treePanel1MinButton.BackColor = System.Drawing.SystemColors.Control;            
            //
            // treePanel1MaxButton
            //
            this.treePanel1MaxButton.Name = "panel1MaxButton";
            this.treePanel1MaxButton.Image = ((System.Drawing.Image)(resources.GetObject("buttonToolwindowMax.Image")));
            this.treePanel1MaxButton.Size = new System.Drawing.Size(14, 14);
            this.treePanel1MaxButton.TabStop = false;
            this.treePanel1MaxButton.BackColor = System.Drawing.SystemColors.Control;
            //
            // treePanel1Label
            //
            this.treePanel1Label.Name = "panel1Label";
            this.treePanel1Label.BackColor = SystemColors.ActiveCaption;
            this.treePanel1Label.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.treePanel1Label.Text = "Saved Filters";
            this.treePanel1Label.AutoSize = true;
            this.treePanel1Label.Location = new Point(0, 0);
            this.treePanel1Label.BorderStyle = System.Windows.Forms.BorderStyle.None;
            //
            // treePanel1LinkLabel
            //
            this.treePanel1LinkLabel.Name = "panel1LinkLabel";
            this.treePanel1LinkLabel.BackColor = SystemColors.ActiveCaption;
            this.treePanel1LinkLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.treePanel1LinkLabel.Text = " [Combine w/ AND]";
            this.treePanel1LinkLabel.AutoSize = true;
            this.treePanel1LinkLabel.Location = new Point(this.treePanel1Label.Right, 0);
            this.treePanel1LinkLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            //
            // treePanel1LabelPanel
            //
            this.treePanel1LabelPanel.Name = "panel1LabelPanel";
            this.treePanel1LabelPanel.Size = new System.Drawing.Size(14, treePanel1MaxButton.Height + 3);
            this.treePanel1LabelPanel.TabStop = false;
            this.treePanel1LabelPanel.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.treePanel1LabelPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treePanel1LabelPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.treePanel1MaxButton.Location = new System.Drawing.Point(this.treePanel1LabelPanel.Width - this.treePanel1MaxButton.Width, 0);
            this.treePanel1MinButton.Location = new System.Drawing.Point(this.treePanel1MaxButton.Left - this.treePanel1MinButton.Width, 0);
            this.treePanel1MinButton.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.treePanel1MaxButton.Anchor = (AnchorStyles.Top | AnchorStyles.Right);            
            this.splitContainerTree.Panel1MinSize = this.treePanel1LabelPanel.Height + 1;
            this.filterTreeNamed.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerTree.Panel1.Controls.Add(this.filterTreeNamed);
            this.treePanel1LabelPanel.Controls.Add(this.treePanel1MinButton);
            this.treePanel1LabelPanel.Controls.Add(this.treePanel1MaxButton);
            this.treePanel1LabelPanel.Controls.Add(this.treePanel1Label);
            this.treePanel1LabelPanel.Controls.Add(this.treePanel1LinkLabel);
            this.treePanel1LabelPanel.Width = 300;
            this.treePanel1LinkLabel.Left = this.treePanel1Label.Right + 2;
            this.treePanel1LinkLabel.Width = this.treePanel1LabelPanel.Width - this.treePanel1LinkLabel.Left - 2;
            this.treePanel1LinkLabel.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.splitContainerTree.Panel1.Controls.Add(this.treePanel1LabelPanel);
            //
            // treePanel2MinButton
            //
            this.treePanel2MinButton.Name = "panel2MinButton";
            this.treePanel2MinButton.Image = ((System.Drawing.Image)(resources.GetObject("buttonToolwindowMin.Image")));
            this.treePanel2MinButton.Size = new System.Drawing.Size(14, 14);
            this.treePanel2MinButton.TabStop = false;
            this.treePanel2MinButton.BackColor = System.Drawing.SystemColors.Control;            
            //
            // treePanel2MaxButton
            //
            this.treePanel2MaxButton.Name = "panel2MaxButton";
            this.treePanel2MaxButton.Image = ((System.Drawing.Image)(resources.GetObject("buttonToolwindowMax.Image")));
            this.treePanel2MaxButton.Size = new System.Drawing.Size(14, 14);
            this.treePanel2MaxButton.TabStop = false;
            this.treePanel2MaxButton.BackColor = System.Drawing.SystemColors.Control;
            //
            // treePanel2Label
            //
            this.treePanel2Label.Name = "panel2Label";
            this.treePanel2Label.BackColor = SystemColors.ActiveCaption;
            this.treePanel2Label.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.treePanel2Label.Text = "Ad-Hoc Filters";
            this.treePanel2Label.AutoSize = false;
            this.treePanel2Label.Location = new Point(0, 0);
            this.treePanel2Label.Size = new Size(this.treePanel2MaxButton.Left - 1, treePanel2MaxButton.Height + 3);
            this.treePanel2Label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treePanel2Label.Dock = System.Windows.Forms.DockStyle.Top;
            this.treePanel2MaxButton.Location = new System.Drawing.Point(this.treePanel2Label.Width - this.treePanel2MaxButton.Width, 0);
            this.treePanel2MinButton.Location = new System.Drawing.Point(this.treePanel2MaxButton.Left - this.treePanel2MinButton.Width, 0);
            this.treePanel2MinButton.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.treePanel2MaxButton.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.splitContainerTree.Panel2MinSize = this.treePanel2Label.Height + 1;
            this.filterTreeAdHoc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerTree.Panel2.Controls.Add(this.filterTreeAdHoc);
            this.treePanel2Label.Controls.Add(this.treePanel2MinButton);
            this.treePanel2Label.Controls.Add(this.treePanel2MaxButton);
            this.splitContainerTree.Panel2.Controls.Add(this.treePanel2Label);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(503, 305);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(94, 29);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(603, 305);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(94, 29);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FilterConfigDlg
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(709, 340);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.Name = "FilterConfigDlg";
            this.Text = "Filter Configuration";
            
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainerTree.Panel1.ResumeLayout(false);
            this.splitContainerTree.Panel2.ResumeLayout(false);
            this.splitContainerTree.ResumeLayout(false);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// These are static, so all nodes of both trees share them. They start null, and the
        /// strikeout font is fetched through GetStrikeoutFont when a disabled filter is loaded.
        /// </summary>
        private static Font s_strikeoutFont = null;
        private static Image s_filterExcludeImage = null;
        private static Image s_filterIncludeImage = null;
        /// <summary>
        /// These image indexes stay -1 until they are set elsewhere, so nodes built before that
        /// show no image.
        /// </summary>
        public static int IMAGE_INCLUDE_FILTER = -1;
        public static int IMAGE_EXCLUDE_FILTER = -1;
        /// <summary>
        /// State images mark a node enabled or disabled; -1 means the TreeView draws no state
        /// image, which is what nodes get until these are set.
        /// </summary>
        internal static int STATE_IMAGE_CHECKED = -1;
        internal static int STATE_IMAGE_UNCHECKED = -1;

        private static string CLIPBOARD_FORMAT_VIEWER_HINT = "LorbeTia_Hint";
        private static string CLIPBOARD_FORMAT_VIEWER_HINT_ROOT_LEVEL = "ROOT_LEVEL";

        /// <summary>
        /// Base for every node in the filter trees. Each node keeps an edit form holding its
        /// settings, and it converts between that form and an ILogFilter in both directions.
        /// </summary>
        private abstract class IDisplayTreeNode : TreeNode
        {
            /// <summary>
            /// Each node class makes this in its constructor; CreateNodeObject still checks it for
            /// null before inverting.
            /// </summary>
            public IDisplayEditBase m_editForm;

            /// <summary>
            /// May return null, and may return the filter wrapped by invert_filter when the form's
            /// invert box is checked, as the string match node does.
            /// </summary>
            public abstract ILogFilter BuildFilterCriteria();
            public abstract void LoadFilterCriteria(ILogFilter filterCriteria);
            /// <summary>
            /// Returns false when the node's settings can't build a filter, and may set
            /// strCustomMessage to a reason for the user.
            /// </summary>
            public abstract bool validate(ref string strCustomMessage);            
        }

        private partial class TreeNodeStringMatch : IDisplayTreeNode
        {
            public TreeNodeStringMatch()
                : base()
            {
                Text = "String Match";
                // The Text set here is only the starting caption; LoadFilterCriteria ends by
                // calling SetNodeText on the form.
                m_editForm = new EditForm(this);
            }

            /// <summary>
            /// Returns null when the edit form is not an EditForm. Search strings with empty text
            /// are skipped. When invert is checked the filter comes back wrapped by invert_filter,
            /// so callers may not get a LogFilterOnString.
            /// </summary>
            public override ILogFilter BuildFilterCriteria()
            {
                ILogFilter ret = null;
                EditForm thisForm = m_editForm as EditForm;

                if (thisForm != null)
                {
                    // Zero means neither format flag is set; each checked box adds one bit.
                    LogFilterOnString.EMatchFormatFlag flags = 0;

                    if (thisForm.checkUseFunctionName.Checked)
                        flags |= LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IncludeFuncName;
                    if (thisForm.checkIgnoreInvalidSeq.Checked)
                        flags |= LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IgnoreInvalidSeq;

                    LogFilterOnString theFilter = new LogFilterOnString();
                    // A disabled filter is still built and returned with its enabled state off,
                    // not dropped.
                    theFilter.set_enabled(thisForm.m_EnableThisFilter.Checked);

                    StringFilterSpecVector_t SearchStrings = new StringFilterSpecVector_t();

                    // Strings are added in list order, and each item's check box becomes that
                    // spec's enabled flag.
                    foreach (ListViewItem lviSearch in thisForm.listSearchStrings1.Items)
                    {
                        if (!String.IsNullOrEmpty(lviSearch.Text))
                        {
                            StringFilterSpec SearchString;
                            LogFilterOnString.EMatchModeFlag flag = 0;

                            // Column 1 reads "Yes" for a regex. Column 2 is case sensitivity, so
                            // "No" there sets the case insensitive flag. LoadFilterCriteria writes
                            // these same strings, and both places must change together.
                            if (lviSearch.SubItems[1].Text == "Yes")
                                flag |= LogFilterOnString.EMatchModeFlag.eMatchModeFlag_UseRegexp;
                            // Example: a row reading Yes, No gives UseRegexp | CaseInsensitive,
                            // and a row reading No, Yes gives no mode flags.
                            if (lviSearch.SubItems[2].Text == "No")
                                flag |= LogFilterOnString.EMatchModeFlag.eMatchModeFlag_CaseInsensitive;
                            
                            SearchString = new StringFilterSpec(lviSearch.Text, flag, lviSearch.Checked);
                            SearchStrings.Add(SearchString);
                        }
                    }

                    theFilter.set_strings(SearchStrings);
                    theFilter.set_format_flags(flags);

                    ret = theFilter;
                    // Inversion wraps the finished filter, so the enabled state and the strings
                    // stay on the inner filter.
                    if (thisForm.m_InvertThisFilter.Checked)
                        ret = FilterConfigDlg.invert_filter(ret);
                }
                return ret;
            }

            /// <summary>
            /// Fills the edit form from a LogFilterOnString and quietly ignores any other input.
            /// The form's list is appended to, not cleared, so it should be called once on a fresh
            /// node.
            /// </summary>
            public override void LoadFilterCriteria(ILogFilter filterCriteria)
            {
                if (filterCriteria == null)
                    return;

                LogFilterOnString theFilter = filterCriteria as LogFilterOnString;
                if (theFilter == null)
                    return;

                EditForm thisForm = m_editForm as EditForm;
                if (thisForm == null)
                    return;

                // Load up the edit form
                thisForm.m_EnableThisFilter.Checked = theFilter.is_enabled();
                // Only the disabled case changes the font, which suits a fresh node that still has
                // the default font.
                if (!thisForm.m_EnableThisFilter.Checked)
                    NodeFont = GetStrikeoutFont();

                // The state image follows the enable box, so the tree shows whether the filter is
                // on without opening the form.
                StateImageIndex = (thisForm.m_EnableThisFilter.Checked) ? STATE_IMAGE_CHECKED : STATE_IMAGE_UNCHECKED;

                // The invert box is never set here. A NOT wrapper sets it later in
                // CreateNodeObject, so the image chosen at this point is always the include image
                // unless the form starts with invert checked.
                ImageIndex = (thisForm.m_InvertThisFilter.Checked) ? IMAGE_EXCLUDE_FILTER : IMAGE_INCLUDE_FILTER;
                // The selected image matches, so the icon does not change when the node is
                // selected.
                SelectedImageIndex = ImageIndex;

                StringFilterSpecVector_t SearchStrings = new StringFilterSpecVector_t();
                theFilter.get_strings(SearchStrings);

                foreach(StringFilterSpec SearchString in SearchStrings)
                {
                    // Empty strings are skipped here as in BuildFilterCriteria, so they never
                    // reach the form.
                    if (!String.IsNullOrEmpty(SearchString.searchString))
                    {
                        ListViewItem lviSearch = thisForm.listSearchStrings1.Items.Add(SearchString.searchString);
                        // The sub items land at indexes 1 and 2, after the item's own text at 0,
                        // which are the indexes BuildFilterCriteria reads. A spec with only
                        // UseRegexp shows Regex Yes and Case Yes.
                        string sRegex = ((SearchString.flags & LogFilterOnString.EMatchModeFlag.eMatchModeFlag_UseRegexp) > 0) ? "Yes" : "No";
                        // The Case column shows whether matching is case sensitive, which is the
                        // opposite of the flag.
                        string sCase = ((SearchString.flags & LogFilterOnString.EMatchModeFlag.eMatchModeFlag_CaseInsensitive) > 0) ? "No" : "Yes";
                        lviSearch.SubItems.Add(sRegex).Name = "Regex";
                        lviSearch.SubItems.Add(sCase).Name = "Case";
                        lviSearch.Checked = SearchString.enabled;
                    }
                }

                if (thisForm.listSearchStrings1.Items.Count > 0)
                    thisForm.listSearchStrings1.Items[0].Selected = true;

                // Format flags are read back bit by bit, the reverse of how BuildFilterCriteria
                // sets them.
                LogFilterOnString.EMatchFormatFlag flag = theFilter.get_format_flags();
                thisForm.checkUseFunctionName.Checked = (flag & LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IncludeFuncName) > 0;
                thisForm.checkIgnoreInvalidSeq.Checked = (flag & LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IgnoreInvalidSeq) > 0;

                // Called last, after every field of the form has been filled from the filter.
                thisForm.SetNodeText();
            }
        }
    }
}
