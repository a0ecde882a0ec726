/*
 * User control that lays a borderless TextBox and a LinkLabel over the same area and shows only
 * one of them. In edit mode, it draws a zigzag line under the typed text when ShowSquiggle is set.
 * ShowLink swaps the box for the label; a click on the label raises LinkClicked and a double-click
 * returns to editing. Text always lives in the box and is copied to the label.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.Windows.Forms
{
    /// <summary>
    /// A one-line text box that can underline its text with a wavy line (ShowSquiggle: the text names nothing known yet)
    /// or show it as a link (ShowLink: the text names a known entry; clicking it raises LinkClicked).
    /// </summary>
    public class SquiggleTextBox : UserControl
    {
        private readonly TextBox m_Box = new TextBox();
        private readonly LinkLabel m_Link = new LinkLabel();
        private bool m_ShowSquiggle;
        private bool m_ShowLink;

        public SquiggleTextBox()
        {
            m_Box.BorderStyle = BorderStyle.None;
            m_Box.Dock = DockStyle.Fill;
            m_Link.Dock = DockStyle.Fill;
            m_Link.Visible = false;
            m_Link.AutoEllipsis = true;
            BackColor = SystemColors.Window;
            // The larger bottom padding leaves room below the text for the squiggle drawn in
            // OnPaint.
            Padding = new Padding(2, 2, 2, 4);
            BorderStyle = BorderStyle.Fixed3D;
            Controls.Add(m_Box);
            Controls.Add(m_Link);
            SquiggleColor = Color.Red;
            LinkColor = Color.Blue;
            Height = 24;
            // Repainting on every edit keeps the squiggle as long as the text.
            m_Box.TextChanged += delegate { OnTextChanged(EventArgs.Empty); Invalidate(); };
            m_Box.Paint += delegate { Invalidate(); };
            m_Link.LinkClicked += delegate { LinkClicked?.Invoke(this, EventArgs.Empty); };
            m_Link.DoubleClick += delegate { ShowLink = false; m_Box.Focus(); };
        }

        /// <summary>Raised when the text is clicked while it shows as a link.</summary>
        public event EventHandler<EventArgs> LinkClicked;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text
        {
            get { return m_Box.Text; }
            // Null is stored as an empty string, and the label is updated as well, so a shown link
            // never lags behind the text.
            set { m_Box.Text = value ?? string.Empty; m_Link.Text = m_Box.Text; }
        }

        /// <summary>
        /// Also reports focus while the inner box holds it, which the base property alone does not
        /// count.
        /// </summary>
        public override bool Focused { get { return m_Box.Focused || base.Focused; } }

        public Color SquiggleColor { get; set; }

        public Color LinkColor
        {
            get { return m_Link.LinkColor; }
            set { m_Link.LinkColor = value; }
        }

        public bool ShowSquiggle
        {
            get { return m_ShowSquiggle; }
            // Invalidate(true) repaints the child controls as well.
            set { m_ShowSquiggle = value; Invalidate(true); }
        }

        public bool ShowLink
        {
            get { return m_ShowLink; }
            set
            {
                m_ShowLink = value;
                m_Link.Text = m_Box.Text;
                m_Link.Visible = value;
                m_Box.Visible = !value;
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Passes focus on to the inner box so typing starts at once; while the link shows,
            // focus stays on this control.
            if (!m_ShowLink) m_Box.Focus();
        }

        /// <summary>Draws the wavy line under the typed text.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!m_ShowSquiggle || m_ShowLink || m_Box.Text.Length == 0) return;
            // The line is as long as the measured text, but never wider than the control less 4
            // pixels.
            int width = Math.Min(TextRenderer.MeasureText(m_Box.Text, m_Box.Font).Width, Width - 4);
            int y = Height - 5;
            using (Pen pen = new Pen(SquiggleColor))
                for (int x = 2; x < width; x += 4)
                {
                    e.Graphics.DrawLine(pen, x, y + 1, x + 2, y - 1);
                    e.Graphics.DrawLine(pen, x + 2, y - 1, x + 4, y + 1);
                }
        }
    }
}
