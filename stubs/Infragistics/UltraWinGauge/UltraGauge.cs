// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinGauge): a control that draws its gauges. A radial
// gauge is drawn as its dial, the scale's coloured ranges, major ticks with labels, and each needle at its value.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Infragistics.UltraGauge.Resources;

namespace Infragistics.Win.UltraWinGauge
{
    public class UltraGauge : Control
    {
        private readonly GaugeCollection m_Gauges = new GaugeCollection();

        public UltraGauge()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
        }

        public GaugeCollection Gauges { get { return m_Gauges; } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // Only radial gauges are drawn and every other kind in the collection is skipped,
            // whereas Infragistics also renders linear and digital gauges.
            foreach (Gauge g in m_Gauges)
            {
                RadialGauge radial = g as RadialGauge;
                if (radial != null) Draw(e.Graphics, radial);
            }
        }

        private void Draw(Graphics g, RadialGauge gauge)
        {
            int size = Math.Min(Width, Height) - 2;
            if (size <= 4) return;
            Rectangle face = new Rectangle((Width - size) / 2, (Height - size) / 2, size, size);
            // Only the PaintColor of brush elements is used, always painted as a solid colour,
            // whereas Infragistics also paints gradient and other brush element kinds.
            Color dial = gauge.Dial.BrushElements.PaintColor;
            using (Brush b = new SolidBrush(dial.IsEmpty ? SystemColors.Control : dial)) g.FillEllipse(b, face);
            g.DrawEllipse(Pens.Gray, face);
            PointF c = new PointF(face.X + size / 2f, face.Y + size / 2f);
            float r = size / 2f;
            foreach (RadialGaugeScale scale in gauge.Scales)
            {
                NumericAxis axis = scale.Axis ?? new NumericAxis();
                double span = axis.EndValue - axis.StartValue;
                if (span <= 0) continue;
                Func<double, double> angle = v => scale.StartAngle + (scale.EndAngle - scale.StartAngle) * (Math.Max(axis.StartValue, Math.Min(axis.EndValue, v)) - axis.StartValue) / span;
                foreach (RadialGaugeRange range in scale.Ranges)
                {
                    double a1 = angle(ToDouble(range.StartValue)), a2 = angle(ToDouble(range.EndValue));
                    Color rc = range.BrushElements.PaintColor;
                    using (Pen p = new Pen(rc.IsEmpty ? Color.LightGreen : rc, Math.Max(2, r / 8)))
                        g.DrawArc(p, c.X - r * 0.75f, c.Y - r * 0.75f, r * 1.5f, r * 1.5f, (float)a1, (float)(a2 - a1));
                }
                double step = scale.MajorTickmarks.Frequency > 0 ? scale.MajorTickmarks.Frequency : span / 4;
                double labels = scale.Labels.Frequency > 0 ? scale.Labels.Frequency : step;
                for (double v = axis.StartValue; v <= axis.EndValue + 1e-9; v += step)
                {
                    double a = angle(v) * Math.PI / 180;
                    g.DrawLine(Pens.DimGray, c.X + (float)(Math.Cos(a) * r * 0.85), c.Y + (float)(Math.Sin(a) * r * 0.85), c.X + (float)(Math.Cos(a) * r * 0.97), c.Y + (float)(Math.Sin(a) * r * 0.97));
                    if (Math.Abs(Math.IEEERemainder(v - axis.StartValue, labels)) < 1e-6)
                        TextRenderer.DrawText(g, v.ToString("0"), scale.Labels.Font ?? Font, new Point((int)(c.X + Math.Cos(a) * r * 0.65) - 8, (int)(c.Y + Math.Sin(a) * r * 0.65) - 6), ForeColor);
                }
                foreach (GaugeMarker marker in scale.Markers)
                {
                    RadialGaugeNeedle needle = marker as RadialGaugeNeedle;
                    if (needle == null) continue;
                    double a = angle(ToDouble(needle.Value)) * Math.PI / 180;
                    Color nc = needle.BrushElements.PaintColor;
                    using (Pen p = new Pen(nc.IsEmpty ? Color.Firebrick : nc, Math.Max(2, r / 20)))
                        g.DrawLine(p, c, new PointF(c.X + (float)(Math.Cos(a) * r * 0.8), c.Y + (float)(Math.Sin(a) * r * 0.8)));
                    g.FillEllipse(Brushes.DimGray, c.X - r / 12, c.Y - r / 12, r / 6, r / 6);
                }
            }
        }

        private static double ToDouble(object value)
        {
            try { return value == null ? 0 : Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture); }
            catch (FormatException) { return 0; }
        }
    }
}
