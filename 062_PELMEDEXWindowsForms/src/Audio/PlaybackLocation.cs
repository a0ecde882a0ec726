/*
 * Seek bar. Value is clamped to Minimum..Maximum and raises ValueChanged only on a real change.
 * Left-button clicks and drags map the mouse X to a value through SetFromX. OnPaint fills the
 * gradient in proportion to Value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PELMEDEX.Windows.Forms.Audio
{
    /// <summary>A bar filled with a gradient up to the current value; clicking or dragging on it sets the value.</summary>
    public class PlaybackLocation : Control
    {
        private long m_Minimum, m_Maximum = 100, m_Value;

        public event EventHandler ValueChanged;

        public PlaybackLocation()
        {
            // Double-buffered user painting with redraw on resize avoids flicker and keeps the
            // fill width right after a resize.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            StartColor = SystemColors.ControlDark; EndColor = SystemColors.Control; BorderColor = Color.DarkGray;
            GradientDirection = LinearGradientMode.Vertical; ShowBorder = true;
        }

        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
        public Color BorderColor { get; set; }
        public LinearGradientMode GradientDirection { get; set; }
        public bool ShowBorder { get; set; }
        public long Minimum { get { return m_Minimum; } set { m_Minimum = value; Invalidate(); } }
        public long Maximum { get { return m_Maximum; } set { m_Maximum = value; Invalidate(); } }

        [DefaultValue(0L)]
        public long Value
        {
            get { return m_Value; }
            set
            {
                value = Math.Max(m_Minimum, Math.Min(m_Maximum, value));
                // Equal values return early, so dragging over the same pixel neither repaints nor
                // raises ValueChanged again.
                if (value == m_Value) return;
                m_Value = value;
                Invalidate();
                if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); if (e.Button == MouseButtons.Left) SetFromX(e.X); }
        /// <summary>
        /// Move events count only while the left button is held, which turns a drag into continuous
        /// seeking.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e) { base.OnMouseMove(e); if (e.Button == MouseButtons.Left) SetFromX(e.X); }

        private void SetFromX(int x)
        {
            // X is clamped to 0..Width and multiplied before dividing, in long arithmetic.
            // Example: range 0..1000, Width 200, x 50 gives 1000*50/200 = 250. A zero width is
            // skipped so there is no division by zero.
            if (Width > 0) Value = m_Minimum + (m_Maximum - m_Minimum) * Math.Max(0, Math.Min(Width, x)) / Width;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The fill width is the value's share of the width: value 250 in 0..1000 on a 200 px
            // bar gives 50 px. An empty or inverted range draws no fill.
            int w = m_Maximum > m_Minimum ? (int)((m_Value - m_Minimum) * Width / (m_Maximum - m_Minimum)) : 0;
            // The brush spans the whole control, so the filled part shows the start of the full
            // gradient rather than a squeezed copy.
            if (w > 0 && Height > 0)
                using (LinearGradientBrush b = new LinearGradientBrush(new Rectangle(0, 0, Width, Height), StartColor, EndColor, GradientDirection))
                    e.Graphics.FillRectangle(b, 0, 0, w, Height);
            // Width-1 and Height-1 keep the outline's right and bottom edges inside the client
            // area.
            if (ShowBorder)
                using (Pen p = new Pen(BorderColor)) e.Graphics.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
        }
    }
}
