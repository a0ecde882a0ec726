/*
 * Provides the shared top part of every filter editor panel: a heading label, an Enable checkbox
 * and an Invert checkbox, laid out at fixed pixel positions in a panel that fills its container.
 * Derived editors add their own controls below these and choose which control gets focus first.
 * The two checkboxes also keep the linked tree node in step: disabling sets a strikeout font and
 * the unchecked state image, and inverting switches the node's icon between the include and
 * exclude images.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    public partial class FilterConfigDlg : Form
    {
        /// <summary>
        /// Abstract, so each concrete editor must supply setFocusToDefaultControl.
        /// </summary>
        private abstract class IDisplayEditBase : Control
        {
            internal Label m_EditFormLabel = new Label();
            internal CheckBox m_EnableThisFilter = new CheckBox();
            internal CheckBox m_InvertThisFilter = new CheckBox();
            /// <summary>
            /// The tree node this panel edits; the click handlers restyle it.
            /// </summary>
            internal IDisplayTreeNode m_treeNode;

            public abstract void setFocusToDefaultControl();

            public IDisplayEditBase(IDisplayTreeNode treeNode)
            {
                // Filling the parent lets one editor panel occupy the whole editing area of
                // whatever container hosts it.
                Dock = DockStyle.Fill;
                Visible = true;
                m_treeNode = treeNode;
                BackColor = SystemColors.Control;

                m_EditFormLabel.Name = "m_EditFormLabel";
                m_EditFormLabel.Left = 6;
                m_EditFormLabel.Top = 6;
                m_EditFormLabel.Width = 170;
                m_EditFormLabel.Height = 17;
                m_EditFormLabel.Visible = true;
                m_EditFormLabel.Text = "Filter Configuration";
                m_EditFormLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                // 
                // m_EnableThisFilter
                // 
                m_EnableThisFilter.Name = "m_EnableThisFilter";
                m_EnableThisFilter.Location = new Point(6, 30);
                m_EnableThisFilter.Visible = true;
                m_EnableThisFilter.Size = new System.Drawing.Size(140, 17);
                m_EnableThisFilter.Text = "&Enable This Filter";
                m_EnableThisFilter.Checked = true;
                m_EnableThisFilter.TabStop = true;
                m_EnableThisFilter.TabIndex = 0;
                // 
                // m_InvertThisFilter
                // 
                m_InvertThisFilter.Name = "m_InvertThisFilter";
                // Placed 6 px under the Enable box: 30 + 17 + 6 gives a top of 53, so its bottom
                // edge is 70.
                m_InvertThisFilter.Location = new Point(m_EnableThisFilter.Left, m_EnableThisFilter.Bottom + 6);
                m_InvertThisFilter.Visible = true;
                m_InvertThisFilter.Size = new System.Drawing.Size(196, 17);
                m_InvertThisFilter.Text = "&Invert This Filter (Exclude Matches)";
                m_InvertThisFilter.TabStop = true;
                m_InvertThisFilter.TabIndex = 1;

                Controls.Add(m_EditFormLabel);
                Controls.Add(m_EnableThisFilter);
                Controls.Add(m_InvertThisFilter);

                // A CheckBox with the default AutoCheck flips Checked before raising Click, so
                // both handlers read the new state.
                m_EnableThisFilter.Click += new EventHandler(m_EnableThisFilter_Click);
                m_InvertThisFilter.Click += new EventHandler(m_InvertThisFilter_Click);
            }

            internal void m_EnableThisFilter_Click(object sender, EventArgs e)
            {
                if (m_treeNode == null) return;
                // A null NodeFont makes the node use the tree view's font again; a disabled filter
                // is drawn struck out.
                m_treeNode.NodeFont = m_EnableThisFilter.Checked ? null : FilterConfigDlg.GetStrikeoutFont();
                // The state image is written only when it disagrees with the checkbox, so a node
                // that already shows the right image is left alone.
                if ((m_treeNode.StateImageIndex == STATE_IMAGE_CHECKED) != m_EnableThisFilter.Checked)
                {
                    m_treeNode.StateImageIndex = m_EnableThisFilter.Checked ? STATE_IMAGE_CHECKED : STATE_IMAGE_UNCHECKED;
                }
            }

            internal void m_InvertThisFilter_Click(object sender, EventArgs e)
            {
                m_treeNode.ImageIndex = m_InvertThisFilter.Checked ? IMAGE_EXCLUDE_FILTER : IMAGE_INCLUDE_FILTER;
                // The selected image is copied from the normal one so the icon does not change
                // when the node is selected.
                m_treeNode.SelectedImageIndex = m_treeNode.ImageIndex;
            }
        } // end of IDisplayEditBase
    } // end of class FilterConfigDlg
} // end of namespace PELMEDEX.LogViewer
