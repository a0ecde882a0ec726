/*
 * Lists the bookmarks held in the cabinet with their time and message. The caller sets bookmarks
 * before the form loads. Delete removes the selected bookmarks from the cabinet itself and sets
 * BookmarksAreDirty. Jump, by button or double-click, stores the first selected bookmark and
 * closes the form with DialogResult.Yes. Times use the given zone offset unless the view option is
 * UTC.
 */
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// Lists the bookmarks of a log window by time; the user may delete bookmarks (marking the
    /// list dirty) or jump to one (DialogResult.Yes with bookmarkJumpTarget set).
    /// </summary>
    public class show_bookmarks_dialog : Form
    {
        public BookmarkCabinet bookmarks;
        public bool BookmarksAreDirty;
        public PersistedBookmark bookmarkJumpTarget;
        /// <summary>
        /// Used by Fill unless the view is UTC.
        /// </summary>
        private int m_offset;
        private TimeZoneViewOption m_zone;
        private ListView m_list = new ListView { View = View.Details, FullRowSelect = true, HideSelection = false };

        public show_bookmarks_dialog(int effectiveZoneOffset, TimeZoneViewOption zone)
        {
            m_offset = effectiveZoneOffset;
            m_zone = zone;
            m_list.Columns.Add("Time", 200);
            m_list.Columns.Add("Bookmark", 320);
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            Button jump = new Button { Text = "&Jump To", AutoSize = true };
            Button del = new Button { Text = "&Delete", AutoSize = true };
            bar.Controls.Add(jump);
            bar.Controls.Add(del);
            Panel p = new Panel();
            m_list.Dock = DockStyle.Fill;
            p.Controls.Add(m_list);
            p.Controls.Add(bar);
            DialogLayout.Setup(this, "Bookmarks", p, new System.Drawing.Size(540, 300), false);
            jump.Click += (s, e) => Jump();
            m_list.DoubleClick += (s, e) => Jump();
            del.Click += (s, e) =>
            {
                // BookmarksAreDirty is set only when at least one row is selected. The cabinet is
                // changed at once, not on close.
                foreach (ListViewItem it in m_list.SelectedItems)
                {
                    bookmarks.Remove((PersistedBookmark)it.Tag);
                    BookmarksAreDirty = true;
                }
                // Rebuilt from the cabinet, so the deleted rows disappear.
                Fill();
            };
            Load += (s, e) => Fill();
        }

        private void Fill()
        {
            m_list.Items.Clear();
            // In UTC view the offset is 0; in any other view it is the effective zone offset from
            // the constructor.
            int offset = m_zone == TimeZoneViewOption.eTimeZoneUTC ? 0 : m_offset;
            foreach (PersistedBookmark b in bookmarks)
                m_list.Items.Add(new ListViewItem(new string[] { Helpers.timestamp_as_string(b.timestamp(), offset, true), b.message } ) { Tag = b });
        }

        private void Jump()
        {
            if (m_list.SelectedItems.Count == 0)
                return;
            // With several rows selected, only the first becomes the jump target.
            bookmarkJumpTarget = (PersistedBookmark)m_list.SelectedItems[0].Tag;
            // Setting DialogResult on a modal form closes it; the caller checks for Yes and reads
            // bookmarkJumpTarget.
            DialogResult = DialogResult.Yes;
        }
    }
}
