/*
 * Builds and restores the AND and OR operator nodes of the filter tree. BuildFilterCriteria walks
 * the node's children recursively, asks each IDisplayTreeNode child for its filter and uses the
 * non-null results as operands. It then copies the enable flag and label from the node's EditForm
 * and, if the invert box is checked, passes the result through invert_filter. LoadFilterCriteria
 * goes the other way for one node only: it copies the enable state and label onto the EditForm and
 * sets the node's font and images, but creates no child nodes. Each EditForm's label box renames
 * its tree node as the user types.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    public partial class FilterConfigDlg : Form 
    {
        #region tree node types and helper methods
        private partial class TreeNodeOpAND : IDisplayTreeNode
        {
            #region interface IDisplayTreeNode
            /// <summary>
            /// Returns null when m_editForm is not this class's EditForm. Otherwise the result is
            /// always a LogFilterOperatorAnd, or whatever invert_filter returns for it. An AND
            /// whose children all yield null still produces an operator, with an empty operand
            /// list.
            /// </summary>
            public override ILogFilter BuildFilterCriteria()
            {
                ILogFilter filter = null;

                EditForm edit = m_editForm as EditForm;
                if (edit != null)
                {
                    LogFilterOperatorAnd andFilter = new LogFilterOperatorAnd();
                    andFilter.set_enabled(edit.m_EnableThisFilter.Checked);

                    IList<ILogFilter> lstOperands = new List<ILogFilter>();
                    // The recursion follows the tree, so a nested operator builds its own subtree
                    // before it is added here. Children that do not implement IDisplayTreeNode are
                    // skipped, and so are children that return null, so none of them counts as an
                    // operand.
                    foreach (TreeNode nn in this.Nodes)
                    {
                        IDisplayTreeNode subNode = (nn as IDisplayTreeNode);
                        if (subNode != null)
                        {
                            ILogFilter subFilter = subNode.BuildFilterCriteria();
                            if (subFilter != null)
                            {
                                lstOperands.Add(subFilter);
                            }
                        }
                    }// next node

                    // Operands keep tree order. For children [A, B], where B returns null, the
                    // operand list is just [A].
                    andFilter.set_sub_operations(lstOperands);
                    andFilter.label = edit.textNodeLabel.Text;

                    filter = andFilter;

                    if (filter != null)
                    {
                        // Inversion comes last, after the operands and label are set, so the
                        // inverted filter wraps the fully built AND.
                        if (edit.m_InvertThisFilter.Checked)
                        {
                            filter = invert_filter(filter);
                        }
                    }
                }
                
                return filter;
            }

            /// <summary>
            /// Quietly does nothing if the edit form is missing or the criteria is not a
            /// LogFilterOperatorAnd. Child nodes are expected to be loaded by the caller.
            /// </summary>
            public override void LoadFilterCriteria(ILogFilter filterCriteria)
            {
                EditForm edit = m_editForm as EditForm;
                if (edit == null)
                {
                    return;
                }

                LogFilterOperatorAnd andFilter = filterCriteria as LogFilterOperatorAnd;
                if (andFilter == null)
                {
                    return;
                }

                edit.m_EnableThisFilter.Checked = andFilter.is_enabled();
                if (!edit.m_EnableThisFilter.Checked)
                {
                    // The strikeout font is only applied here and never cleared, so a node that is
                    // loaded as enabled keeps whatever font it already has.
                    this.NodeFont = FilterConfigDlg.GetStrikeoutFont();
                }
                this.StateImageIndex = edit.m_EnableThisFilter.Checked ? STATE_IMAGE_CHECKED : STATE_IMAGE_UNCHECKED;
                // The include/exclude image follows the invert checkbox's current state. This
                // method never sets that checkbox from the filter.
                this.ImageIndex = edit.m_InvertThisFilter.Checked ? IMAGE_EXCLUDE_FILTER : IMAGE_INCLUDE_FILTER;
                this.SelectedImageIndex = this.ImageIndex;

                // Setting the text raises TextChanged only if it differs, which renames the node.
                // For example, the label "errors" gives the node text "AND: errors".
                edit.textNodeLabel.Text = andFilter.label;
            }

            /// <summary>
            /// Both accessors assume m_editForm is this class's EditForm; if it is not, the cast
            /// yields null and the access throws.
            /// </summary>
            public string get_label()
            {
                return (m_editForm as EditForm).textNodeLabel.Text;
            }

            public void set_label(string text)
            {
                (m_editForm as EditForm).textNodeLabel.Text = text;
            }

           /// <summary>
           /// Always valid. An operator has no fields of its own to check, and its children are not
           /// examined here.
           /// </summary>
           public override bool validate(ref string strCustomMessage)          
           {          
               return true;          
           }          
           
            #endregion // interface IDisplayTreeNode

            /// <summary>
            /// Adds one "Label:" row to the base edit panel. Its text becomes the filter's label
            /// and also sets the tree node's caption.
            /// </summary>
            public class EditForm : IDisplayEditBase
            {
                #region data members
                internal TextBox textNodeLabel;
                internal Label labelNodeLabel;
                #endregion // data members

                public EditForm(IDisplayTreeNode treeNode) : base(treeNode)
                {
                    this.m_EditFormLabel.Text = "AND Operation";

                    labelNodeLabel = new Label();
                    labelNodeLabel.Name = "labelNodeLabel";
                    labelNodeLabel.Left = this.m_EnableThisFilter.Left;
                    // The row sits 10 px below the invert checkbox and lines up with the enable
                    // checkbox's left edge.
                    labelNodeLabel.Top = this.m_InvertThisFilter.Bottom + 10;
                    labelNodeLabel.Width = 40;
                    labelNodeLabel.Height = 17;
                    labelNodeLabel.Visible = true;
                    labelNodeLabel.Text = "Label:";

                    textNodeLabel = new TextBox();
                    textNodeLabel.Name = "textNodeLabel";
                    textNodeLabel.Top = labelNodeLabel.Top - 2;
                    textNodeLabel.Left = labelNodeLabel.Right + 6;
                    // Leaves a right margin equal to the label's left margin. For example, with
                    // client width 300 and label left 8, the label's right edge is 48, so the box
                    // starts at 54, is 238 wide and ends at 292. The anchor keeps it stretching
                    // when the panel is resized.
                    textNodeLabel.Width = this.ClientSize.Width - textNodeLabel.Left - labelNodeLabel.Left;
                    textNodeLabel.Visible = true;
                    textNodeLabel.Text = String.Empty;
                    textNodeLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    textNodeLabel.TabStop = true; 
                    textNodeLabel.TabIndex = 10;
                    textNodeLabel.TextChanged += new EventHandler(textNodeLabel_TextChanged);

                    this.Controls.Add(labelNodeLabel);
                    this.Controls.Add(textNodeLabel);

                }// ctor

                public override void setFocusToDefaultControl()
                {
                    this.textNodeLabel.Focus();
                }

                /// <summary>
                /// Rebuilds the caption as "AND", or "AND: &lt;label&gt;" when the label is not
                /// empty, and writes it straight to the owning tree node.
                /// </summary>
                private void textNodeLabel_TextChanged(object sender, EventArgs e)
                {
                    System.Text.StringBuilder nodeDescription = new System.Text.StringBuilder();
                    nodeDescription.Append("AND");

                    if (textNodeLabel.Text != string.Empty)
                    {
                        nodeDescription.Append(": ");
                        nodeDescription.Append(textNodeLabel.Text);
                    }

                    m_treeNode.Text = nodeDescription.ToString();
                }

            }// class EditForm
        }// class TreeNodeOpAND




        /// <summary>
        /// Mirrors the AND node but builds and loads a LogFilterOperatorOr. Its constructor sets
        /// the default caption and creates the EditForm that every other method here depends on.
        /// </summary>
        private class TreeNodeOpOR : IDisplayTreeNode
        {
            public TreeNodeOpOR()
            {
                this.Text = "OR";
                // Passing this node lets the EditForm's TextChanged handler rename it through
                // m_treeNode.
                m_editForm = new EditForm(this);
            }
            
            #region interface IDisplayTreeNode
            /// <summary>
            /// Same steps as the AND build: children that yield null are dropped, and inversion is
            /// applied last. The result is null only when the edit form is missing.
            /// </summary>
            public override ILogFilter BuildFilterCriteria()
            {
                ILogFilter filter = null;

                EditForm edit = m_editForm as EditForm;
                if (edit != null)
                {
                    LogFilterOperatorOr orFilter = new LogFilterOperatorOr();
                    orFilter.set_enabled(edit.m_EnableThisFilter.Checked);

                    IList<ILogFilter> lstOperands = new List<ILogFilter>();
                    foreach (TreeNode nn in this.Nodes)
                    {
                        IDisplayTreeNode subNode = (nn as IDisplayTreeNode);
                        if (subNode != null)
                        {
                            ILogFilter subFilter = subNode.BuildFilterCriteria();
                            if (subFilter != null)
                            {
                                lstOperands.Add(subFilter);
                            }
                        }
                    }// next node

                    orFilter.set_sub_operations(lstOperands);
                    orFilter.label = edit.textNodeLabel.Text;

                    filter = orFilter;

                    if (filter != null)
                    {
                        if (edit.m_InvertThisFilter.Checked)
                        {
                            filter = invert_filter(filter);
                        }
                    }
                }

                return filter;
            }

            /// <summary>
            /// Ignores criteria that are not a LogFilterOperatorOr, so loading an AND filter into
            /// this node changes nothing.
            /// </summary>
            public override void LoadFilterCriteria(ILogFilter filterCriteria)
            {
                EditForm edit = m_editForm as EditForm;
                if (edit == null)
                {
                    return;
                }

                LogFilterOperatorOr orFilter = filterCriteria as LogFilterOperatorOr;
                if (orFilter == null)
                {
                    return;
                }

                edit.m_EnableThisFilter.Checked = orFilter.is_enabled();
                if (!edit.m_EnableThisFilter.Checked)
                {
                    this.NodeFont = FilterConfigDlg.GetStrikeoutFont();
                }

                this.StateImageIndex = edit.m_EnableThisFilter.Checked ? STATE_IMAGE_CHECKED : STATE_IMAGE_UNCHECKED;
                this.ImageIndex = edit.m_InvertThisFilter.Checked ? IMAGE_EXCLUDE_FILTER : IMAGE_INCLUDE_FILTER;
                this.SelectedImageIndex = this.ImageIndex;

                edit.textNodeLabel.Text = orFilter.label;
            }

            public string get_label()
            {
                return (m_editForm as EditForm).textNodeLabel.Text;
            }

            public void set_label(string text)
            {
                (m_editForm as EditForm).textNodeLabel.Text = text;
            }

           public override bool validate(ref string strCustomMessage)          
           {          
               return true;          
           }          
           
            #endregion // interface IDisplayTreeNode

            public class EditForm : IDisplayEditBase
            {
                #region data members
                internal TextBox textNodeLabel;
                internal Label labelNodeLabel;
                #endregion // data members

                public EditForm(IDisplayTreeNode treeNode)
                    : base(treeNode)
                {
                    // The layout below matches the AND form exactly, so both operator panels look
                    // alike; change one, change the other.
                    this.m_EditFormLabel.Text = "OR Operation";

                    labelNodeLabel = new Label();
                    labelNodeLabel.Name = "labelNodeLabel";
                    labelNodeLabel.Left = this.m_EnableThisFilter.Left;
                    labelNodeLabel.Top = this.m_InvertThisFilter.Bottom + 10;
                    labelNodeLabel.Width = 40;
                    labelNodeLabel.Height = 17;
                    labelNodeLabel.Visible = true;
                    labelNodeLabel.Text = "Label:";

                    textNodeLabel = new TextBox();
                    textNodeLabel.Name = "textNodeLabel";
                    textNodeLabel.Top = labelNodeLabel.Top - 2;
                    textNodeLabel.Left = labelNodeLabel.Right + 6;
                    textNodeLabel.Width = this.ClientSize.Width - textNodeLabel.Left - labelNodeLabel.Left;
                    textNodeLabel.Visible = true;
                    textNodeLabel.Text = String.Empty;
                    textNodeLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    textNodeLabel.TabStop = true; 
                    textNodeLabel.TabIndex = 10;
                    textNodeLabel.TextChanged += new EventHandler(textNodeLabel_TextChanged);

                    this.Controls.Add(labelNodeLabel);
                    this.Controls.Add(textNodeLabel);

                }// ctor

                public override void setFocusToDefaultControl()
                {
                    this.textNodeLabel.Focus();
                }

                /// <summary>
                /// Produces "OR" or "OR: &lt;label&gt;". For example, clearing the box turns "OR:
                /// net" back into "OR".
                /// </summary>
                private void textNodeLabel_TextChanged(object sender, EventArgs e)
                {
                    System.Text.StringBuilder nodeDescription = new System.Text.StringBuilder();
                    nodeDescription.Append("OR");

                    if (textNodeLabel.Text != string.Empty)
                    {
                        nodeDescription.Append(": ");
                        nodeDescription.Append(textNodeLabel.Text);
                    }

                    m_treeNode.Text = nodeDescription.ToString();
                }

            }// class EditForm
        }// class TreeNodeOpOR



        /// <summary>
        /// Pairs a display string with a hidden data string. ToString returns only Item, so a
        /// control that shows objects by ToString displays Item while Data travels with it.
        /// </summary>
        private class ItemWithData
        {
            public string Item = String.Empty;
            public string Data = String.Empty;

            public ItemWithData()
            {
            }

            /// <summary>
            /// Null arguments are stored as given, replacing the empty-string defaults.
            /// </summary>
            public ItemWithData(string item, string data)
            {
                Item = item;
                Data = data;
            }

            public override string ToString()
            {
                return Item;
            }
        }//class ItemWithData
        #endregion

        private delegate void SelectRightPaneHandler(object sender);

    }//class FilterConfigDlg : Form 
}
