/*
 * Shows FAQ topics as a checkbox list view hosted inside a tool strip drop-down that opens from a
 * single button. Callers add and remove FAQTopic items, which are marshalled to the UI thread when
 * needed. They then call RecalcDropDownSize so the list fits its rows and its widest text, with at
 * most 15 visible rows and a scroll bar beyond that. Checked items are read back as display texts
 * or as a count. Each step traces and swallows its own exceptions rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using PELMEDEX.ComponentModel;


using Common = PELMEDEX.Client.Common;
using IceLib = PELMEDEX.IceLib;

namespace PELMEDEX.ThinClient.eFAQ
{
    public partial class FAQsDropDownControl : UserControl
    {
        #region Constants
        /// <summary>
        /// Most rows shown at once; RecalcDropDownSize caps the height at this many rows and turns
        /// on scrolling above it.
        /// </summary>
        private const int DROPDOWN_MAX_ITEMS = 15;
        /// <summary>
        /// Extra pixels added to each row's font height and once more to the whole list when its
        /// height is computed.
        /// </summary>
        private const int LISTVIEW_ROW_HEIGHTPADDING = 4;
        #endregion

        #region Member Declarations
        private ListView _lvFAQs;
        private ToolStripControlHost _toolstriphostListView;
        private ToolStripDropDown _toolstripdropdown;
        #endregion

        #region Properties
        public ListView FAQs { get { return _lvFAQs; } set { _lvFAQs = value; } }
        // Provide access to the drop down component
        public ToolStripDropDownButton DropDownButton { get { return _toolstripdropdownbutton; } }

        #endregion

        #region Constructors
        // Constructor(s)
        public FAQsDropDownControl()
        {
            this.AutoSize = false;
            this.Visible = true;

            // InitializeComponent must run first because InitializeSubControls uses the
            // designer-created drop-down button.
            InitializeComponent();
            InitializeSubControls();
        }
        #endregion

        // This method initializes the inner component controls
        private void InitializeSubControls()
        {
            try
            {
                // The list view is wrapped in a ToolStripControlHost so it can sit as an item
                // inside the drop-down.
                _lvFAQs = new ListView();
                _toolstriphostListView = new ToolStripControlHost(_lvFAQs);
                _toolstripdropdown = new ToolStripDropDown();

                _toolstripdropdownbutton.Font = SystemFonts.DefaultFont;

                // Prepopulate the listview
                _lvFAQs.Width = TypeConverterHelper.Convert<int>(eFAQStrings.DoNotTranslate_FAQS_LISTVIEW_WIDTH);
                // The starting width and height come from resource strings parsed to int;
                // RecalcDropDownSize later overrides both.
                _lvFAQs.Height = TypeConverterHelper.Convert<int>(eFAQStrings.DoNotTranslate_FAQS_LISTVIEW_HEIGHT);
                _lvFAQs.View = View.Details;
                _lvFAQs.FullRowSelect = true;
                _lvFAQs.MultiSelect = false;
                _lvFAQs.GridLines = false;
                _lvFAQs.BorderStyle = BorderStyle.None;
                // Scrolling stays off until RecalcDropDownSize finds more than DROPDOWN_MAX_ITEMS
                // rows.
                _lvFAQs.Scrollable = false;
                _lvFAQs.CheckBoxes = true;
                _lvFAQs.HeaderStyle = ColumnHeaderStyle.None;
                // A width of -2 sizes the single column to its header; RecalcDropDownSize later
                // resizes it to the item text.
                _lvFAQs.Columns.Add("FAQName", -2, HorizontalAlignment.Left);
                // With ascending sorting, items appear ordered by display text rather than in the
                // order AddFAQ received them.
                _lvFAQs.Sorting = SortOrder.Ascending;
                _lvFAQs.Font = SystemFonts.DefaultFont;
                _lvFAQs.KeyDown += new KeyEventHandler(_lvFAQs_KeyDown);

                _toolstripdropdown.Items.Add(_toolstriphostListView);
                // AutoClose starts false and is switched on by _toolstripdropdown_Opened once the
                // drop-down has opened; until then the drop-down does not close by itself.
                _toolstripdropdown.AutoClose = false;
                _toolstripdropdown.AutoSize = true;
                _toolstripdropdown.Opened += new EventHandler(_toolstripdropdown_Opened);

                _toolstripdropdownbutton.DropDown = _toolstripdropdown;
                _toolstripdropdownbutton.DropDownDirection = ToolStripDropDownDirection.BelowRight;

                _toolstripdropdown.TabStop = true;
                _lvFAQs.TabStop = true;
                _lvFAQs.TabIndex = 50;
                _toolstripdropdown.TabIndex = 51;
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "FAQsDropDownControl.InitializeSubControls()");
            }
        }

        void _toolstripdropdown_Opened(object sender, EventArgs e)
        {
            // Runs on every open, but only flips AutoClose the first time, because nothing here
            // sets it back to false.
            if (!_toolstripdropdown.AutoClose)
            {
                _toolstripdropdown.AutoClose = true;
            }
        }

        void _lvFAQs_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Keys.Enter and Keys.Return are the same value; these keys, and Tab, close the
                // drop-down, and the key is marked handled so the list view does not act on it
                // too.
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
                {
                    _toolstripdropdown.Close(ToolStripDropDownCloseReason.Keyboard);
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "FAQsDropDownControl._lvFAQs_KeyDown");
            }
        }

        // Public methods
        public void RecalcDropDownSize()
        {
            try
            {
                // Size the first column to fit the content
                _lvFAQs.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);

                // Default row count is the actual item count; it is replaced by the cap only when
                // the list is longer.
                int iNumItems = _lvFAQs.Items.Count;
                int iWidthBuffer = 0;

                // For example, 20 items give 15 visible rows, scrolling on, and extra width for
                // the vertical scroll bar; 10 items give 10 rows and no scroll bar.
                if (_lvFAQs.Items.Count > DROPDOWN_MAX_ITEMS)
                {
                    iNumItems = DROPDOWN_MAX_ITEMS;
                    _lvFAQs.Scrollable = true;
                    iWidthBuffer = SystemInformation.VerticalScrollBarWidth;
                }
                else
                {
                    _lvFAQs.Scrollable = false;
                }

                using (Graphics gfx = _lvFAQs.CreateGraphics())
                {
                    // Throw in enough space for the server extension - ServerFAQ@Server
                    float iLengthEndChar = gfx.MeasureString(eFAQStrings.FAQS_SERVER_ENDCHAR, _lvFAQs.Font).Width;
                    // Adds the measured width of FAQS_SERVER_ENDCHAR to the content-sized column,
                    // so the text is not clipped.
                    _lvFAQs.Columns[0].Width += (int)iLengthEndChar;
                }

                // Set the height of the listview dynamically.
                // You must ensure the columns are autosized to the max content before determining the height of the listview
                int iHeight = iNumItems * (_lvFAQs.Font.Height + LISTVIEW_ROW_HEIGHTPADDING);
                // With a 13-pixel font and 15 rows, iHeight is 15 * (13 + 4) = 255 and the list
                // height becomes 259.
                _lvFAQs.Height = iHeight + LISTVIEW_ROW_HEIGHTPADDING;
                // The width is the column width plus the scroll bar width when scrolling is on;
                // call this after items change, because column and height depend on the current
                // items.
                _lvFAQs.Width = _lvFAQs.Columns[0].Width + iWidthBuffer;
                _lvFAQs.Update();
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "FAQsDropDownControl.RecalcDropDownSize");
            }
        }

        private delegate void AddFAQDel(FAQTopic topic, bool fNeedServerName, bool itemChecked);

        public void AddFAQ(FAQTopic topic, bool fNeedServerName, bool itemChecked)
        {
            // Make sure the caller did not specify in null topic
            if (topic == null)
            {
                TraceTopics.eFAQ.always("FAQsDropDownControl.AddFAQ() - null topic was specified so nothing to add into the dropdown control.");
                return;
            }

            // When called off the UI thread, the same call is reposted with BeginInvoke and this
            // returns at once, so the item is added later and asynchronously.
            if (this.InvokeRequired)
            {
                TraceTopics.eFAQ.always("Invoke required - invoking FAQsDropDownControl.AddFAQ...");
                AddFAQDel d = new AddFAQDel(AddFAQ);
                this.BeginInvoke(d, new object[] { topic, fNeedServerName, itemChecked });
                return;
            }

            ListViewItem i = null;

            try
            {
                // There should never be the same topic for the same server in the listview
                // Duplicates are allowed only if they come from different servers. So need to take into
                // consideration the fNeedServerName flag which indicates whether the server name
                // is appended after the FAQ topic name.
     
                string displayName = topic.GetDisplayName(fNeedServerName);

                i = new ListViewItem(topic.GetDisplayName(fNeedServerName));

                TraceTopics.eFAQ.note("FAQsDropDownControl.AddFAQ - adding topic displayname={}, server={}",
                    displayName, topic.Server.Name);

                // The Tag holds the topic so RemoveFAQ can read its server back from the item.
                i.Tag = topic;
                i.Checked = itemChecked;

                if (!_lvFAQs.Items.Contains(i))
                {
                    _lvFAQs.Items.Add(i);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "FAQsDropDownControl.AddFAQ");
            }
        }

        private delegate void RemoveFAQDel(FAQTopic topic, bool fNeedServerName);
        public void RemoveFAQ(FAQTopic topic, bool fNeedServerName)
        {
            if (topic == null)
            {
                return;
            }

            // Same thread marshalling as AddFAQ: removal happens later on the UI thread.
            if (this.InvokeRequired)
            {
                TraceTopics.eFAQ.always("Invoke required - invoking FAQsDropDownControl.RemoveFAQ...");
                RemoveFAQDel d = new RemoveFAQDel(RemoveFAQ);
                this.BeginInvoke(d, new object[] { topic, fNeedServerName });
                return;
            }

            try
            {
                string displayName = topic.GetDisplayName(fNeedServerName);
                ListViewItem i = null;
                
                // FindItemWithText returns the first item whose text begins with displayName,
                // searching from the top.
                i = _lvFAQs.FindItemWithText(displayName);
                if (i == null)
                {
                    // If no item matches the server-qualified name, falls back to an item showing
                    // only the topic name. That item is kept only if its tagged topic has the same
                    // server name.
                    if (fNeedServerName)
                    {
                        i = _lvFAQs.FindItemWithText(topic.Faq.Name);
                        FAQTopic slvi = i.Tag as FAQTopic;
                        // string.Compare here is case-sensitive, so server names must match
                        // exactly in case.
                        if (string.Compare(slvi.Server.Name, topic.Server.Name) != 0)
                        {
                            i = null;
                        }
                    }
                }
                if (i != null)
                {
                    TraceTopics.eFAQ.note("FAQsDropDownControl.RemovingFAQ - removing topic displayname={}, server={}",
                        i.Text, topic.Server.Name);
                    _lvFAQs.Items.Remove(i);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "FAQsDropDownControl.RemoveFAQ");
            }
        }

        /// <summary>
        /// Returns the display texts of checked items in list order, including any server suffix;
        /// on an error, the texts collected so far are returned.
        /// </summary>
        public List<string> GetCheckedFAQs()
        {
            List<string> alCheckedFAQs = new List<string>();
            using (ScopeTrace scope = TraceTopics.eFAQ.scope())
            {
                try
                {
                    for (int iCounter = 0; iCounter < _lvFAQs.Items.Count; iCounter++)
                    {
                        if (_lvFAQs.Items[iCounter].Checked)
                        {
                            TraceTopics.eFAQ.note("FAqTopic {} was checked, adding it to the list", _lvFAQs.Items[iCounter].Text);
                            alCheckedFAQs.Add(_lvFAQs.Items[iCounter].Text);
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.eFAQ.exception(ex, "FAQsDropDownControl.GetCheckedFAQs()");
                }
            }
            return alCheckedFAQs;
        }

        public int GetNumCheckedFAQs()
        {
            int iNumChecked = 0;
            try
            {
                for (int iCounter = 0; iCounter < _lvFAQs.Items.Count; iCounter++)
                {
                    if (_lvFAQs.Items[iCounter].Checked)
                    {
                        iNumChecked++;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "FAQsDropDownControl.GetNumCheckedFAQs()");
                // Any error reports zero rather than a partial count.
                iNumChecked = 0;
            }

            return iNumChecked;
        }


    }
}
