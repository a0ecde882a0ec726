using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace PELMEDEX.LogViewer
{
    public partial class FilterConfigDlg
    {
        private partial class TreeNodeStringMatch : FilterConfigDlg.IDisplayTreeNode
        {
            /// <summary>
            /// Passes validation to the editor; returns false when the node has no string-match
            /// editor.
            /// </summary>
            public override bool validate(ref string strCustomMessage)
            {
                if (m_editForm != null)
                {
                    EditForm editForm = m_editForm as EditForm;
                    if (editForm != null)
                    {
                        return editForm.validate(ref strCustomMessage);
                    }
                }
                return false;
            }

            public class EditForm : FilterConfigDlg.IDisplayEditBase
            {
                internal Button buttonAddSearchString = new Button();
                internal Button buttonDelSearchString = new Button();
                /// <summary>
                /// The code reads columns by index: Text is the search string, SubItems[1] is the
                /// regex flag and SubItems[2] is the case flag. It compares against the exact
                /// strings "Yes" and "No".
                /// </summary>
                internal ListView listSearchStrings1 = new ListView();
                internal CheckBox checkUseFunctionName = new CheckBox();
                internal CheckBox checkIgnoreInvalidSeq = new CheckBox();
                internal ToolTip addToolTip;
                internal ToolTip delToolTip;

                public EditForm(IDisplayTreeNode treeNode)
                    : base(treeNode)
                {
                    // Column sizing waits for a window handle, because BeginInvoke in that handler
                    // needs one.
                    HandleCreated += new EventHandler(EditForm_HandleCreated);
                    SuspendLayout();

                    // A fixed client size is set before the children are positioned, so all the
                    // arithmetic below uses 709 x 340; the anchors handle later resizes.
                    ClientSize = new System.Drawing.Size(709, 340);

                    m_EditFormLabel.Text = "String Match Settings";

                    System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FilterConfigDlg));

                    // 
                    // listSearchStrings1
                    // 
                    listSearchStrings1.Name = "listSearchStrings";
                    listSearchStrings1.Top = m_InvertThisFilter.Bottom + 12;
                    listSearchStrings1.Left = m_InvertThisFilter.Left;
                    // Example: the list's top is the Invert bottom (70) + 12 = 82, its height is
                    // 340 − 6 − 82 − 3 = 249, and its width is 709 − 6 − 6 − 3 = 694.
                    listSearchStrings1.Height = ClientSize.Height - 6 - listSearchStrings1.Top - 3;
                    listSearchStrings1.Width = ClientSize.Width - 6 - listSearchStrings1.Left - 3;
                    listSearchStrings1.Visible = true;
                    listSearchStrings1.View = View.Details;
                    listSearchStrings1.HideSelection = false;
                    listSearchStrings1.TabStop = true;
                    listSearchStrings1.TabIndex = 14;
                    listSearchStrings1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                    listSearchStrings1.MouseUp += new MouseEventHandler(listSearchStrings_MouseUp);
                    listSearchStrings1.KeyPress += new KeyPressEventHandler(listSearchStrings_KeyPress);
                    listSearchStrings1.KeyUp += new KeyEventHandler(listSearchStrings_KeyUp);
                    listSearchStrings1.AfterLabelEdit += new LabelEditEventHandler(listSearchStrings1_AfterLabelEdit);
                    // These widths are only initial values; post_create_size_columns resets all
                    // three once a handle exists.
                    listSearchStrings1.Columns.Add("Strings", 20);
                    listSearchStrings1.Columns.Add("Regular Expression", 80);
                    listSearchStrings1.Columns.Add("Case Sensitive", 80);
                    listSearchStrings1.HeaderStyle = ColumnHeaderStyle.Nonclickable;
                    // Each row gets a checkbox, and new rows start checked.
                    listSearchStrings1.CheckBoxes = true;
                    listSearchStrings1.LabelEdit = true;
                    // Owner drawing is needed to add the drop-down arrow to the flag cells;
                    // DrawItem, DrawSubItem and DrawColumnHeader below take over the painting.
                    listSearchStrings1.OwnerDraw = true;
                    listSearchStrings1.DrawSubItem += new DrawListViewSubItemEventHandler(listSearchStrings1_DrawSubItem);
                    listSearchStrings1.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(listSearchStrings1_DrawListViewColumnHeader);
                    listSearchStrings1.DrawItem += new DrawListViewItemEventHandler(listSearchStrings1_DrawItem);
                    // 
                    // buttonDelSearchString
                    // 
                    buttonDelSearchString.Name = "buttonDelSearchString";
                    buttonDelSearchString.Height = 25;
                    buttonDelSearchString.Width = 25;
                    // The Del button sits 3 px above the list and is right-aligned with it: top 82
                    // − 3 − 25 = 54, left 700 − 25 = 675.
                    buttonDelSearchString.Top = listSearchStrings1.Top - 3 - buttonDelSearchString.Height;
                    buttonDelSearchString.Left = listSearchStrings1.Right - buttonDelSearchString.Width;
                    buttonDelSearchString.Visible = true;
                    buttonDelSearchString.ImageList = new ImageList();
                    // Cyan is given as the image's transparent colour.
                    buttonDelSearchString.ImageList.Images.Add((Image)(resources.GetObject("misc_del.Image")), Color.Cyan);
                    buttonDelSearchString.ImageIndex = 0;
                    buttonDelSearchString.ImageAlign = ContentAlignment.MiddleCenter;
                    buttonDelSearchString.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                    buttonDelSearchString.TabStop = true;
                    buttonDelSearchString.TabIndex = 13;
                    buttonDelSearchString.UseVisualStyleBackColor = true;
                    buttonDelSearchString.Click += new EventHandler(buttonDelSearchString_Click);
                    // 
                    // buttonAddSearchString
                    // 
                    buttonAddSearchString.Name = "buttonAddSearchString";
                    buttonAddSearchString.Width = 25;
                    buttonAddSearchString.Height = 25;
                    buttonAddSearchString.Top = buttonDelSearchString.Top;
                    // The Add button sits 3 px left of Del: 675 − 3 − 25 = 647.
                    buttonAddSearchString.Left = buttonDelSearchString.Left - 3 - buttonAddSearchString.Width;
                    buttonAddSearchString.Visible = true;
                    buttonAddSearchString.ImageList = new ImageList();
                    buttonAddSearchString.ImageList.Images.Add((Image)(resources.GetObject("misc_add.Image")), Color.Cyan);
                    buttonAddSearchString.ImageIndex = 0;
                    buttonAddSearchString.ImageAlign = ContentAlignment.MiddleCenter;
                    buttonAddSearchString.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                    buttonAddSearchString.TabStop = true;
                    buttonAddSearchString.TabIndex = 12;
                    buttonAddSearchString.Click += new EventHandler(buttonAddSearchString_Click);
                    // 
                    // checkUseFunctionName
                    // 
                    checkUseFunctionName.AutoSize = true;
                    // The two option checkboxes form a second column 15 px right of the Invert box
                    // (6 + 196 + 15 = 217), level with the Enable and Invert rows.
                    checkUseFunctionName.Left = m_InvertThisFilter.Right + 15;
                    checkUseFunctionName.Top = m_EnableThisFilter.Top;
                    checkUseFunctionName.Name = "checkUseFunctionName";
                    checkUseFunctionName.Size = new System.Drawing.Size(130, 17);
                    checkUseFunctionName.TabIndex = 10;
                    checkUseFunctionName.Text = "Include &Function Name";
                    checkUseFunctionName.UseVisualStyleBackColor = true;
                    checkUseFunctionName.Checked = true;
                    // 
                    // checkIgnoreInvalidSeq
                    // 
                    checkIgnoreInvalidSeq.AutoSize = true;
                    checkIgnoreInvalidSeq.Left = checkUseFunctionName.Left;
                    checkIgnoreInvalidSeq.Top = m_InvertThisFilter.Top;
                    checkIgnoreInvalidSeq.Name = "checkIgnoreInvalidSeq";
                    checkIgnoreInvalidSeq.Size = new System.Drawing.Size(130, 17);
                    checkIgnoreInvalidSeq.TabIndex = 11;
                    checkIgnoreInvalidSeq.Text = "Ignore In&valid Encoding Chars";
                    checkIgnoreInvalidSeq.UseVisualStyleBackColor = true;
                    checkIgnoreInvalidSeq.Checked = false;

                    Controls.Add(buttonAddSearchString);
                    Controls.Add(buttonDelSearchString);
                    Controls.Add(listSearchStrings1);
                    Controls.Add(checkUseFunctionName);
                    Controls.Add(checkIgnoreInvalidSeq);

                    // Layout was suspended during setup; ResumeLayout(false) followed by
                    // PerformLayout applies it once, with all children in place.
                    ResumeLayout(false);
                    PerformLayout();

                    //-------------------------------------------
                    // Context menu initialization
                    listSearchStrings1.ContextMenuStrip = new ContextMenuStrip();
                    listSearchStrings1.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(ContextMenuStrip_Opening);

                    ToolStripMenuItem item;
                    item = listSearchStrings1.ContextMenuStrip.Items.Add("Use &Regular Expression", null, new EventHandler(toggleUseRegEx_Click)) as ToolStripMenuItem;
                    // ShortcutKeyDisplayString only shows the key text in the menu; the keys
                    // themselves are handled in the KeyPress and KeyUp handlers.
                    item.ShowShortcutKeys = true; item.ShortcutKeyDisplayString = "R";
                    item = listSearchStrings1.ContextMenuStrip.Items.Add("Use &Case-sensitive Comparison", null, new EventHandler(toggleUseCase_Click)) as ToolStripMenuItem;
                    item.ShowShortcutKeys = true; item.ShortcutKeyDisplayString = "C";
                    item = listSearchStrings1.ContextMenuStrip.Items.Add("&Delete", null, new EventHandler(deleteThisItem_Click)) as ToolStripMenuItem;
                    item.ShowShortcutKeys = true; item.ShortcutKeyDisplayString = "Del";

                    listSearchStrings1.ContextMenuStrip.Items.Add(new ToolStripSeparator());

                    // This item gets no Tag, because the add handler does not use its sender.
                    item = listSearchStrings1.ContextMenuStrip.Items.Add("&Add Item", null, new EventHandler(buttonAddSearchString_Click)) as ToolStripMenuItem;
                    item.ShowShortcutKeys = true; item.ShortcutKeyDisplayString = "Shift+Ins";

                    //-------------------------------------------
                    // Tool tip initialization
                    addToolTip = new ToolTip();
                    addToolTip.SetToolTip(buttonAddSearchString, "Add New Filter String");

                    delToolTip = new ToolTip();
                    delToolTip.SetToolTip(buttonDelSearchString, "Delete Filter String");
                }

                void ContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
                {
                    if (!(sender is ContextMenuStrip)) return;
                    ContextMenuStrip menu = sender as ContextMenuStrip;

                    // Hit-tests the current mouse position, converted to list coordinates, to find
                    // which row the menu is for.
                    ListViewHitTestInfo htest = listSearchStrings1.HitTest(listSearchStrings1.PointToClient(Control.MousePosition));
                    // On empty space, the three row items are disabled and unchecked, so they
                    // cannot act on a stale row.
                    if (htest.Item == null)
                    {
                        menu.Items[0].Enabled = false;
                        menu.Items[1].Enabled = false;
                        menu.Items[2].Enabled = false;
                        (menu.Items[0] as ToolStripMenuItem).Checked = false;
                        (menu.Items[1] as ToolStripMenuItem).Checked = false;
                        return;
                    }
                    menu.Items[0].Enabled = true;
                    menu.Items[1].Enabled = true;
                    menu.Items[2].Enabled = true;
                    // The Tag carries the row to the click handlers, because they receive only the
                    // menu item as sender.
                    menu.Items[0].Tag = htest.Item;
                    menu.Items[1].Tag = htest.Item;
                    menu.Items[2].Tag = htest.Item;
                    (menu.Items[0] as ToolStripMenuItem).Checked = (htest.Item.SubItems[1].Text == "Yes");
                    (menu.Items[1] as ToolStripMenuItem).Checked = (htest.Item.SubItems[2].Text == "Yes");
                }

                void EditForm_HandleCreated(object sender, EventArgs e)
                {
                    // Posting the sizing with BeginInvoke runs it later from the message queue,
                    // after handle creation has finished.
                    BeginInvoke(new MethodInvoker(post_create_size_columns));
                }

                public override void setFocusToDefaultControl()
                {
                    listSearchStrings1.Focus();
                }

                /// <summary>
                /// Starts the editor off with one blank row in label edit, exactly as pressing the
                /// Add button does.
                /// </summary>
                public void post_user_create()
                {
                    buttonAddSearchString_Click(buttonAddSearchString, new EventArgs());
                }

                void deleteThisItem_Click(object sender, EventArgs e)
                {
                    if (!(sender is ToolStripMenuItem)) return;
                    ToolStripMenuItem item = sender as ToolStripMenuItem;
                    // The row comes from the Tag that the Opening handler set when the menu was
                    // shown.
                    ListViewItem listitem = item.Tag as ListViewItem;
                    listSearchStrings1.Items.Remove(listitem);
                }

                void buttonDelSearchString_Click(object sender, EventArgs e)
                {
                    // Removes every selected row, then selects the row now at the lowest removed
                    // index, clamped to the last row. Example: with 5 rows and rows 1 and 3
                    // selected, row 1 is removed (newIndex 1), old row 3 becomes index 2 and is
                    // removed, and index 1 of the remaining 3 rows is selected.
                    if (listSearchStrings1.SelectedIndices.Count > 0)
                    {
                        // Starting from the last index lets Math.Min settle on the lowest removed
                        // index.
                        int newIndex = listSearchStrings1.Items.Count - 1;
                        while (listSearchStrings1.SelectedIndices.Count > 0)
                        {
                            int index = listSearchStrings1.SelectedIndices[0];
                            if (index != -1)
                            {
                                listSearchStrings1.Items.RemoveAt(index);
                                newIndex = Math.Min(index, newIndex); // should be at least above the current index, but never higher than the last one now...
                            }
                        }
                        if (listSearchStrings1.Items.Count > 0)
                        {
                            newIndex = Math.Min(listSearchStrings1.Items.Count - 1, newIndex);
                            listSearchStrings1.Items[newIndex].Selected = true;
                        }
                        // Rebuilds the node caption, since the set of strings has changed.
                        SetNodeText();
                    }
                }

                void buttonAddSearchString_Click(object sender, EventArgs e)
                {
                    // Clearing the selection first leaves only the new row selected.
                    listSearchStrings1.SelectedIndices.Clear();
                    ListViewItem newItem = listSearchStrings1.Items.Add(""); // add "blank"
                    // The names "Regex" and "Case" are what the MouseUp handler checks to decide
                    // whether a clicked cell gets the Yes/No menu; both flags start as "No".
                    newItem.SubItems.Add("No").Name = "Regex";
                    newItem.SubItems.Add("No").Name = "Case";
                    newItem.Selected = true;
                    newItem.Checked = true;
                    // Starts label editing (LabelEdit is enabled) so the user can type the string
                    // at once.
                    newItem.BeginEdit();
                }

                /// <summary>
                /// Builds the tree caption from the non-empty strings. Example: rows "foo", "" and
                /// "bar" give String Match: "foo", "bar", and an empty list gives just String
                /// Match.
                /// </summary>
                internal void SetNodeText()
                {
                    StringBuilder str = new StringBuilder();
                    str.Append("String Match");
                    if (listSearchStrings1.Items.Count > 0)
                    {
                        str.Append(": ");
                        foreach (ListViewItem item in listSearchStrings1.Items)
                        {
                            if (!string.IsNullOrEmpty(item.Text))
                            {
                                str.Append("\"");
                                str.Append(item.Text);
                                str.Append("\", ");
                            }
                        }
                    }
                    m_treeNode.Text = str.ToString();
                }

                void post_create_size_columns()
                {
                    // The first column gets whatever width is left after the two 80 px flag
                    // columns and 2 px; a 690 px client width gives 528.
                    listSearchStrings1.Columns[0].Width = listSearchStrings1.ClientSize.Width - 2 - 80 - 80;
                    listSearchStrings1.Columns[1].Width = 80;
                    listSearchStrings1.Columns[2].Width = 80;
                }

                void listSearchStrings1_DrawListViewColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
                {
                    // Column headers keep the system's drawing.
                    e.DrawDefault = true;
                }

                void listSearchStrings1_DrawItem(object sender, DrawListViewItemEventArgs e)
                {
                    // The row background is painted only for non-default states such as selection;
                    // the cell contents are painted in DrawSubItem.
                    if (e.State != ListViewItemStates.Default) e.DrawBackground();
                }

                void listSearchStrings1_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
                {
                    // The string column (which also holds the row checkbox) and any cell narrower
                    // than 20 px keep default drawing and get no arrow.
                    if (e.ColumnIndex == 0 || e.Bounds.Width < 20)
                    {
                        e.DrawDefault = true;
                        return;
                    }
                    else
                    {
                        e.DrawText();
                    }
                    // The arrow is a filled triangle 7 px wide and 4 px tall, centred vertically,
                    // with its right corner 10 px inside the cell's right edge: (R−17, m−2),
                    // (R−10, m−2), (R−14, m+2).
                    int middle = (e.Bounds.Top + e.Bounds.Bottom) / 2;
                    int markPad = 10;
                    //
                    // Draw in the down-arrow to indicate a drop-down selection
                    // exists at this sub-item
                    //
                    Graphics gfx = e.Graphics;
                    Brush brush = SystemBrushes.ControlText;
                    Point[] pointarray = new Point[3];
                    pointarray[0] = new Point(e.Bounds.Right - markPad - 7, middle - 2);
                    pointarray[1] = new Point(e.Bounds.Right - markPad, middle - 2);
                    pointarray[2] = new Point(e.Bounds.Right - markPad - 4, middle + 2);
                    gfx.FillPolygon(brush, pointarray);
                }

                void listSearchStrings1_AfterLabelEdit(object sender, LabelEditEventArgs e)
                {
                    // A null Label means the edit was cancelled or the text did not change, so the
                    // caption does not need rebuilding.
                    if (e == null || e.Label == null) return; // was a cancel probably, or someone elses problem...
                    // During AfterLabelEdit the item still holds the old text, so the caption
                    // rebuild is posted to run after the new label has been applied.
                    BeginInvoke(new MethodInvoker(SetNodeText));
                }

                void listSearchStrings_KeyUp(object sender, KeyEventArgs e)
                {
                    // Shift+Insert adds a row; Delete with no modifiers goes through the button
                    // path, so the caption is rebuilt after deleting.
                    if (e.Shift && e.KeyCode == Keys.Insert)
                    {
                        buttonAddSearchString_Click(buttonAddSearchString, new EventArgs());
                        e.Handled = true;
                    }
                    else if (e.Modifiers == Keys.None && e.KeyCode == Keys.Delete)
                    {
                        buttonDelSearchString_Click(buttonDelSearchString, new EventArgs());
                    }
                }

                void listSearchStrings_KeyPress(object sender, KeyPressEventArgs e)
                {
                    // Keys act only when rows are selected, and each one flips the flag on every
                    // selected row; setting Handled keeps the character from going any further.
                    if (listSearchStrings1.SelectedItems.Count > 0)
                    {
                        switch (e.KeyChar)
                        {
                            case 'r':
                            case 'R':
                                foreach (ListViewItem item in listSearchStrings1.SelectedItems)
                                {
                                    item.SubItems[1].Text = (item.SubItems[1].Text == "Yes") ? "No" : "Yes";
                                }
                                e.Handled = true;
                                break;
                            case 'i':
                            case 'I':
                            // Both 'I' and 'C' toggle the case-sensitivity column.
                            case 'c':
                            case 'C':
                                foreach (ListViewItem item in listSearchStrings1.SelectedItems)
                                {
                                    item.SubItems[2].Text = (item.SubItems[2].Text == "Yes") ? "No" : "Yes";
                                }
                                e.Handled = true;
                                break;
                        }
                    }
                }

                void listSearchStrings_MouseUp(object sender, MouseEventArgs e)
                {
                    // A left click on a Regex or Case cell opens a Yes/No menu just below that
                    // cell. The row's unnamed first cell never matches, so clicking it does
                    // nothing here.
                    if (e.Button == MouseButtons.Left)
                    {
                        ListViewHitTestInfo htest = listSearchStrings1.HitTest(e.Location);
                        if (htest.Item != null)
                        {
                            if (htest.SubItem.Name == "Regex" || htest.SubItem.Name == "Case")
                            {
                                ContextMenuStrip menu = new ContextMenuStrip();
                                ToolStripMenuItem item;
                                item = menu.Items.Add("&Yes", null, new EventHandler(toggleToYes_Click)) as ToolStripMenuItem;
                                item.Checked = (htest.SubItem.Text == "Yes");
                                // The Tag holds the cell itself, so the Yes and No handlers can
                                // write to it directly.
                                item.Tag = htest.SubItem;

                                item = menu.Items.Add("&No", null, new EventHandler(toggleToNo_Click)) as ToolStripMenuItem;
                                item.Checked = (htest.SubItem.Text == "No");
                                item.Tag = htest.SubItem;

                                menu.Show(listSearchStrings1, htest.SubItem.Bounds.X, htest.SubItem.Bounds.Bottom);
                            }
                        }
                    }
                }

                void toggleToYes_Click(object sender, EventArgs e)
                {
                    ToolStripMenuItem item = sender as ToolStripMenuItem;
                    ListViewItem.ListViewSubItem subItem = item.Tag as ListViewItem.ListViewSubItem;
                    // Sets the clicked flag cell, which was stored in the menu item's Tag by the
                    // MouseUp handler.
                    subItem.Text = "Yes";
                }

                void toggleToNo_Click(object sender, EventArgs e)
                {
                    ToolStripMenuItem item = sender as ToolStripMenuItem;
                    ListViewItem.ListViewSubItem subItem = item.Tag as ListViewItem.ListViewSubItem;
                    subItem.Text = "No";
                }

                void toggleUseRegEx_Click(object sender, EventArgs e)
                {
                    ToolStripMenuItem item = sender as ToolStripMenuItem;
                    ListViewItem newItem = item.Tag as ListViewItem;
                    // The editor only ever writes "Yes" or "No", so flipping on "No" here matches
                    // the KeyPress handler, which flips on "Yes".
                    newItem.SubItems[1].Text = newItem.SubItems[1].Text == "No" ? "Yes" : "No";
                }

                void toggleUseCase_Click(object sender, EventArgs e)
                {
                    ToolStripMenuItem item = sender as ToolStripMenuItem;
                    ListViewItem newItem = item.Tag as ListViewItem;
                    newItem.SubItems[2].Text = newItem.SubItems[2].Text == "No" ? "Yes" : "No";
                }

                /// <summary>
                /// Checks every non-empty row. Rows whose Regex cell is "Yes" are constructed as
                /// real filters, so an invalid pattern throws here rather than when the filter
                /// first runs. The first failure stops the loop and returns false with a message.
                /// </summary>
                public bool validate(ref string strCustomMessage)
                {
                    bool result = true;
                    string badRegExString = string.Empty;
                    try
                    {
                        foreach (ListViewItem item in listSearchStrings1.Items)
                        {
                            if (!string.IsNullOrEmpty(item.Text))
                            {
                                // The mode starts with no flags; a "No" in the Case column adds
                                // the case-insensitive flag. Example: Regex "Yes" and Case "No"
                                // set both flags.
                                LogFilterOnString.EMatchModeFlag m = 0;
                                if (item.SubItems[1].Text == "Yes") m |= LogFilterOnString.EMatchModeFlag.eMatchModeFlag_UseRegexp;
                                if (item.SubItems[2].Text == "No") m |= LogFilterOnString.EMatchModeFlag.eMatchModeFlag_CaseInsensitive;

                                if (((int)m & (int)LogFilterOnString.EMatchModeFlag.eMatchModeFlag_UseRegexp) > 0)
                                {
                                    //
                                    // Only for regular expressions, validate the input string
                                    // is legal...otherwise it will be an exception on the first
                                    // "real" run...
                                    //
                                    badRegExString = string.Empty;
                                    // Remembers the pattern being checked so the error message can
                                    // quote it.
                                    badRegExString = item.Text;
                                    // The object is built only to trigger any constructor
                                    // exception, and is then discarded.
                                    new LogFilterOnString(badRegExString, m, 0);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        result = false;
                        // When the exception did not come from a regex row, "<null>" stands in for
                        // the pattern in the message.
                        if (badRegExString == null || badRegExString == string.Empty)
                        {
                            badRegExString = "<null>";
                        }
                        strCustomMessage = String.Format(
                            "The string match filter definition is not complete. The regular expression \"{0}\" is illegal.\n" +
                            "The extended error information is:\n{1}",
                            badRegExString, e.Message);
                    }
                    return result;
                }

            } // end of EditForm
        } // end of TreeNodeStringMatch
    } // end of class FilterConfigDlg
} // end of namespace PELMEDEX.LogViewer
