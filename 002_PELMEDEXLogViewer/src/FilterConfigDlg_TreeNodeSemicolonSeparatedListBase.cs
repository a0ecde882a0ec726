/*
 * Turns a semicolon-separated list typed by the user into a log filter, and fills that list back
 * in from an existing filter. The editor panel adds a label and a multiline text box below the
 * base Enable and Invert boxes. When a filter is built, the text is split on ';', trimmed, and
 * stripped of empty entries. A derived class turns the items into a filter object, the enabled
 * flag is set on it, and it is wrapped by invert_filter when Invert is checked. Loading goes the
 * other way: it restores the checkbox and icons and joins the items that the derived class
 * extracts. Validation runs the same parse and conversion and turns any exception into a message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    public partial class FilterConfigDlg
    {
        private abstract partial class TreeNodeSemicolonSeparatedListBase : FilterConfigDlg.IDisplayTreeNode
        {
            public partial class EditForm : FilterConfigDlg.IDisplayEditBase
            {
                /// <summary>
                /// Holds the raw list text; BuildFilterCriteria and validate parse it, and
                /// LoadFilterCriteria overwrites it.
                /// </summary>
                internal TextBox textItems = new TextBox();
                internal Label labelItems = new Label();

                public EditForm(IDisplayTreeNode treeNode)
                    : base(treeNode)
                {
                    // 
                    // labelItems
                    // 
                    labelItems.Name = "labelItems";
                    labelItems.Left = m_EnableThisFilter.Left;
                    // The label goes 10 px below the Invert box's bottom (70), at 80; with its 17
                    // px height it ends at 97.
                    labelItems.Top = m_InvertThisFilter.Bottom + 10;
                    labelItems.Width = ClientSize.Width - labelItems.Left*2;
                    labelItems.Height = 17;
                    labelItems.Visible = true;
                    labelItems.Text = "Semi-colon separated list of items to match:";
                    labelItems.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;

                    // 
                    // textItems
                    // 
                    textItems.Name = "textItems";
                    textItems.Left = m_EnableThisFilter.Left;
                    // The text box goes 30 px below the Invert box, at 100, which leaves a 3 px
                    // gap under the label.
                    textItems.Top = m_InvertThisFilter.Bottom + 30;
                    // The same margin is kept on both sides; the left and right anchors then
                    // stretch the box as the panel resizes.
                    textItems.Width = ClientSize.Width - textItems.Left*2;
                    textItems.Height = 51;
                    textItems.Visible = true;
                    textItems.Text = string.Empty;
                    textItems.Multiline = true;
                    textItems.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                    textItems.TabStop = true;
                    // TabIndex 10 puts the text box after the base checkboxes at 0 and 1.
                    textItems.TabIndex = 10;
                    textItems.TextChanged += new EventHandler(textItems_TextChanged);

                    Controls.Add(labelItems);
                    Controls.Add(textItems);
                }

                public override void setFocusToDefaultControl()
                {
                    textItems.Focus();
                }
            }

            public TreeNodeSemicolonSeparatedListBase()
            {
                // Placeholder caption for the node until a derived class or a load sets real text.
                Text = "[Unknown]";
                // The editor is bound to this node, so its checkbox clicks restyle this node
                // directly.
                m_editForm = new EditForm(this);
            }

            public override ILogFilter BuildFilterCriteria()
            {
                // Stays null when the node's editor is not this EditForm type.
                ILogFilter result = null;
                EditForm releaseNotesForm = m_editForm as EditForm;
                if (releaseNotesForm != null)
                {
                    List<string> Items = new List<string>();
                    // Example: "a; b ;;c " splits into "a", " b ", "", "c ", and trimming and
                    // dropping blanks gives [a, b, c]. Doubled or trailing semicolons are
                    // therefore harmless.
                    string[] splits = releaseNotesForm.textItems.Text.Split(';');
                    string item;
                    foreach (string split in splits)
                    {
                        item = split.Trim();
                        if (item != string.Empty)
                        {
                            Items.Add(item);
                        }
                    }
                    result = GetFilterObjectOnTheseItems(Items);
                    // The enabled flag is applied to the filter built from the items, before any
                    // inversion wrapping.
                    set_enabled(result, releaseNotesForm.m_EnableThisFilter.Checked);
                    if (result != null && releaseNotesForm.m_InvertThisFilter.Checked)
                    {
                        // From here on, result is whatever invert_filter returns in place of the
                        // original filter.
                        result = FilterConfigDlg.invert_filter(result);
                    }
                }
                return result;
            }

            public abstract ILogFilter GetFilterObjectOnTheseItems(List<string> Items);

            public override void LoadFilterCriteria(ILogFilter filterCriteria)
            {
                // With no criteria nothing is loaded, and the editor keeps its defaults (enabled,
                // not inverted, empty text).
                if (filterCriteria == null) return;
                EditForm config = m_editForm as EditForm;
                if (config == null) return;
                config.m_EnableThisFilter.Checked = is_enabled(filterCriteria);
                // A disabled filter gets the strikeout font, the same look that the Enable click
                // handler gives it.
                if (!config.m_EnableThisFilter.Checked)
                {
                    NodeFont = FilterConfigDlg.GetStrikeoutFont();
                }
                StateImageIndex = config.m_EnableThisFilter.Checked ? FilterConfigDlg.STATE_IMAGE_CHECKED : FilterConfigDlg.STATE_IMAGE_UNCHECKED;
                // The icon follows the Invert checkbox's current state.
                ImageIndex = config.m_InvertThisFilter.Checked ? FilterConfigDlg.IMAGE_EXCLUDE_FILTER : FilterConfigDlg.IMAGE_INCLUDE_FILTER;
                SelectedImageIndex = ImageIndex;

                //----------------------------------------------------------------------
                // Now populate the items from 'filterCriteria' obj that was passed
                //
                string[] wildCardMatches = LoadItemsFromThisFilterObject(filterCriteria);
                // A null result from the derived class leaves the text box as it was; an array
                // such as ["a", "b*"] becomes "a; b*".
                if (wildCardMatches != null)
                {
                    StringBuilder str = new StringBuilder();
                    foreach (string wildMatch in wildCardMatches)
                    {
                        if (str.Length > 0) str.Append("; ");
                        str.Append(wildMatch);
                    }
                    config.textItems.Text = str.ToString();
                }
            }

            /// <summary>
            /// Repeats BuildFilterCriteria's parsing and throws away the built filter; the call is
            /// made only to see whether the conversion throws. Returns true when no editor of this
            /// type is present.
            /// </summary>
            public override bool validate(ref string strCustomMessage)
            {
                bool result = true;
                try
                {
                    EditForm editForm = m_editForm as EditForm;
                    if (editForm != null)
                    {
                        List<string> Items = new List<string>();
                        string[] splits = editForm.textItems.Text.Split(';');
                        string item;
                        foreach (string split in splits)
                        {
                            item = split.Trim();
                            if (item != string.Empty)
                            {
                                Items.Add(item);
                            }
                        }
                        GetFilterObjectOnTheseItems(Items);
                    }
                }
                catch (Exception e)
                {
                    // Any exception from parsing or from the derived conversion makes the node
                    // invalid, and its message is passed back to the caller.
                    result = false;
                    strCustomMessage = String.Format(
                        "The semi-colon separated list is improperly formatted or contains some invalid items. " +
                        "The native exception is:\n{0}", e.Message);
                }
                return result;
            }
            public abstract string[] LoadItemsFromThisFilterObject(ILogFilter filterCriteria);
            public abstract void set_enabled(ILogFilter filterCriteria, bool enabled);
            public abstract bool is_enabled(ILogFilter filterCriteria);
        } // end of TreeNodeSemicolonSeparatedListBase
    } // end of class FilterConfigDlg
} // end of namespace PELMEDEX.LogViewer
