/*
 * Hosts the drawing surface for a log window's rows, while the owning LogWindow does the work. The
 * surface holds a details ListView used only as a clickable column header, two scroll bars and a
 * 16×16 image list of message-type icons. Painting, resizing, key presses, column width changes
 * and double clicks on a column divider are all passed to LogWindow callbacks. The control takes
 * focus on a mouse press and claims the navigation keys as input, so arrows, paging, Home and End
 * reach the owner's key handler instead of moving focus to another control.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// The owner-drawn row area of a log window: a column header (a details ListView showing only
    /// its header), two scroll bars and the message-type images. The owning LogWindow paints the
    /// rows and handles keys, resizing and scrolling.
    /// </summary>
    public class LogListView : Control
    {
        /// <summary>Images of the message types, in the order of LogWindow.IMAGE_*, then the coloured-column mark.</summary>
        public enum NMSG_IMAGE_ID
        {
            ACTIVITY_START, ACTIVITY_STOP, NOTE, WARNING, ERROR, NLI_ENTER, NLI_EXIT, CTAI, DTAI, ADD_CONTEXT_ATTRIB, ADD_TOPIC, CORRUPT, COLORED
        }

        /// <summary>
        /// Image index of the coloured-column mark, 12, the last image in the strip.
        /// </summary>
        public int COLUMN_HEADER_IMAGE_COLORED = (int)NMSG_IMAGE_ID.COLORED;
        public ImageList imagesMessageTypes = new ImageList();
        public ListView m_headerCtrl = new ListView();
        public HScrollBar m_hScroll = new HScrollBar();
        public VScrollBar m_vScroll = new VScrollBar();
        private LogWindow m_owner;

        public LogListView(LogWindow owner)
        {
            m_owner = owner;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            imagesMessageTypes.ImageSize = new Size(16, 16);
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LogListView));
            // AddStrip cuts the resource strip into 16×16 images in strip order, so the strip must
            // follow the NMSG_IMAGE_ID order for the indices to match.
            imagesMessageTypes.Images.AddStrip((Image)resources.GetObject("imagesMessageTypes.ImageStream"));
            imagesMessageTypes.TransparentColor = Color.Cyan;
            m_headerCtrl.View = View.Details;
            m_headerCtrl.HeaderStyle = ColumnHeaderStyle.Clickable;
            // With scrolling off and no items, the ListView shows only its header row; the
            // separate scroll bars move the rows.
            m_headerCtrl.Scrollable = false;
            m_headerCtrl.SmallImageList = imagesMessageTypes;
            m_headerCtrl.TabStop = false;
            // The header height follows the font, so a larger font still fits the header text.
            m_headerCtrl.Height = Font.Height + 11;
            m_headerCtrl.ColumnWidthChanged += m_owner.ListView_HeaderColumnWidthChanged;
            m_headerCtrl.MouseDoubleClick += (s, e) => AutoSizeColumnAt(e.X);
            m_hScroll.TabStop = false;
            m_vScroll.TabStop = false;
            Controls.Add(m_headerCtrl);
            Controls.Add(m_hScroll);
            Controls.Add(m_vScroll);
        }

        /// <summary>A double click on a column divider auto-sizes the column left of it.</summary>
        private void AutoSizeColumnAt(int x)
        {
            // Sums the column widths to find each right edge and auto-sizes the first column whose
            // edge lies within 3 pixels of the click. For example, with widths 100 and 150 a click
            // at x = 251 misses 100 and matches 250, so column 1 is sized. A click away from any
            // divider does nothing.
            int right = 0;
            foreach (ColumnHeader ch in m_headerCtrl.Columns)
            {
                right += ch.Width;
                if (System.Math.Abs(x - right) <= 3)
                {
                    m_owner.ListView_OnColumnAutoSize(ch.Index);
                    return;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            m_owner.ListView_OnPaint(e);
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            m_owner.ListView_OnResize(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Taking focus on a click makes later key presses arrive at this control.
            Focus();
            base.OnMouseDown(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Modifier bits are masked off, so Shift+Down and similar combinations are also
            // treated as input keys.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right:
                case Keys.PageUp: case Keys.PageDown: case Keys.Home: case Keys.End:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The owner returns true when it used the key, which marks it handled.
            if (m_owner.ListView_OnKeyDown(e))
                e.Handled = true;
            base.OnKeyDown(e);
        }
    }
}
