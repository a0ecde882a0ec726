/*
 * Draws a horizontal track with a low and a high thumb on one range of long values and highlights
 * the span between them. A mouse press grabs the nearer thumb, and moving the mouse sets that
 * thumb's value until the button is released. Values always stay ordered, with MinimumValue ≤
 * LoValue ≤ HiValue ≤ MaximumValue. Each setter raises its own event, with the old and new value,
 * only when the clamped value actually changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// A track bar with two thumbs (low and high) on one range of long values; each thumb is
    /// dragged with the mouse and raises its own change event.
    /// </summary>
    public class double_trackbar : Control
    {
        public delegate void ValueChangedHandler(object sender, long oldValue, long newValue);
        public event ValueChangedHandler LoValueChanged;
        public event ValueChangedHandler HiValueChanged;

        private const int THUMB = 8;
        private long m_min, m_max = 100, m_lo, m_hi = 100;
        /// <summary>
        /// Set on mouse down and cleared on mouse up; mouse moves with 0 do nothing.
        /// </summary>
        private int m_dragging; // 0 none, 1 low thumb, 2 high thumb

        public double_trackbar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public long MinimumValue { get { return m_min; } set { m_min = value; Invalidate(); } }
        public long MaximumValue { get { return m_max; } set { m_max = value; Invalidate(); } }

        public long LoValue
        {
            get { return m_lo; }
            // The low value is clamped between the minimum and the current high value. For
            // example, with range 0..100 and HiValue 60, setting 80 stores 60.
            set { long old = m_lo; m_lo = Math.Max(m_min, Math.Min(value, m_hi)); Invalidate(); if (old != m_lo && LoValueChanged != null) LoValueChanged(this, old, m_lo); }
        }

        public long HiValue
        {
            get { return m_hi; }
            // The high value is clamped between the current low value and the maximum.
            set { long old = m_hi; m_hi = Math.Min(m_max, Math.Max(value, m_lo)); Invalidate(); if (old != m_hi && HiValueChanged != null) HiValueChanged(this, old, m_hi); }
        }

        private int ToX(long v)
        {
            // Values map linearly onto the track between two thumb-width margins. With Width 216,
            // the usable length is 200, so the value 50 of 0..100 lands at 8 + 100 = 108. A span
            // of 0 is treated as 1 to avoid dividing by zero.
            double span = Math.Max(1.0, (double)(m_max - m_min));
            return THUMB + (int)((v - m_min) / span * (Width - 2 * THUMB));
        }

        private long ToValue(int x)
        {
            // This is the inverse of ToX, limited to the track. x = 108 in the example above gives
            // 0.5 and so 50, and points in the margins give the minimum or the maximum.
            double frac = Math.Max(0.0, Math.Min(1.0, (x - THUMB) / (double)Math.Max(1, Width - 2 * THUMB)));
            return m_min + (long)(frac * (m_max - m_min));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int mid = Height / 2;
            e.Graphics.FillRectangle(SystemBrushes.ControlDark, THUMB, mid - 2, Width - 2 * THUMB, 4);
            e.Graphics.FillRectangle(SystemBrushes.Highlight, ToX(m_lo), mid - 2, ToX(m_hi) - ToX(m_lo), 4);
            foreach (long v in new long[] { m_lo, m_hi })
            {
                Rectangle r = new Rectangle(ToX(v) - THUMB / 2, 2, THUMB, Height - 4);
                e.Graphics.FillRectangle(SystemBrushes.Control, r);
                e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, r);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Ties go to the low thumb. When the thumbs overlap, the press therefore takes the low
            // thumb, which can only move left because LoValue cannot exceed HiValue.
            m_dragging = Math.Abs(e.X - ToX(m_lo)) <= Math.Abs(e.X - ToX(m_hi)) ? 1 : 2;
            // Treating the press as a move makes the grabbed thumb jump to the click point at
            // once.
            OnMouseMove(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (m_dragging == 1) LoValue = ToValue(e.X);
            else if (m_dragging == 2) HiValue = ToValue(e.X);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            m_dragging = 0;
        }
    }
}
