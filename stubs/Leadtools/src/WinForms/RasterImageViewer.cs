// Stand-in for the Leadtools imaging toolkit: RasterImageViewer, a scrolling control that shows a RasterImage.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Leadtools.WinForms
{
    /// <summary>
    /// Shows the current page of Image, fitted by SizeMode and multiplied by ScaleFactor (with UseDpi the page keeps
    /// its aspect at unequal resolutions). Transform maps image pixels to client pixels; PostTransformPaint follows each paint.
    /// </summary>
    public class RasterImageViewer : ScrollableControl
    {
        private RasterImage m_Image;
        private double m_Scale = 1;
        private RasterViewerSizeMode m_SizeMode;
        private int m_Updating;
        private RasterPaintProperties m_Paint = RasterPaintProperties.Default;

        public RasterImageViewer()
        {
            AutoScroll = true;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public event EventHandler TransformChanged;
        public event PaintEventHandler PostTransformPaint;

        /// <summary>
        /// Of the properties from AnimateFloater to MagnifyGlass, only CenterMode and FrameColor
        /// are read, in Transform and OnPaint; the rest are only stored. Setting InteractiveMode or
        /// FloaterVisible therefore changes nothing on screen, unlike the toolkit's viewer, which
        /// starts mouse interaction or draws the floater.
        /// </summary>
        public bool AnimateFloater { get; set; }
        public bool AnimateRegion { get; set; }
        public bool AutoDisposeImages { get; set; }
        public bool AutoResetScaleFactor { get; set; }
        public bool AutoResetScrollPosition { get; set; }
        public BorderStyle BorderStyle { get; set; }
        public RasterViewerCenterMode CenterMode { get; set; }
        public bool DoubleBuffer { get; set; }
        public RasterImage FloaterImage { get; set; }
        public Point FloaterPosition { get; set; }
        public bool FloaterVisible { get; set; }
        public Color FrameColor { get; set; }
        public bool FrameIsPartOfView { get; set; }
        public Color FrameShadowColor { get; set; }
        public bool FrameShadowIsPartOfView { get; set; }
        public RasterViewerInteractiveMode InteractiveMode { get; set; }
        public RasterRegionCombineMode InteractiveRegionCombineMode { get; set; }
        public RasterViewerInteractiveRegionType InteractiveRegionType { get; set; }
        public RasterMagnifyGlass MagnifyGlass { get; set; }

        public RasterImage Image
        {
            get { return m_Image; }
            set
            {
                if (m_Image == value) return;
                if (m_Image != null) m_Image.Changed -= OnImageChanged;
                if (AutoDisposeImages && m_Image != null) m_Image.Dispose();
                m_Image = value;
                if (m_Image != null) m_Image.Changed += OnImageChanged;
                if (AutoResetScaleFactor) m_Scale = 1;
                if (AutoResetScrollPosition) AutoScrollPosition = Point.Empty;
                UpdateView();
            }
        }

        public double ScaleFactor { get { return m_Scale; } set { m_Scale = value; UpdateView(); } }
        public RasterViewerSizeMode SizeMode { get { return m_SizeMode; } set { m_SizeMode = value; UpdateView(); } }
        public RasterPaintProperties PaintProperties { get { return m_Paint; } set { m_Paint = value; Invalidate(); } }

        /// <summary>Image pixels to client pixels.</summary>
        public Matrix Transform
        {
            get
            {
                Matrix m = new Matrix();
                if (m_Image == null) return m;
                SizeF s = Scales();
                Size shown = ShownSize();
                float ox = AutoScrollPosition.X, oy = AutoScrollPosition.Y;
                if (shown.Width < ClientSize.Width && CenterMode != RasterViewerCenterMode.None) ox = (ClientSize.Width - shown.Width) / 2f;
                if (shown.Height < ClientSize.Height && CenterMode == RasterViewerCenterMode.Both) oy = (ClientSize.Height - shown.Height) / 2f;
                m.Translate(ox, oy);
                m.Scale(s.Width, s.Height);
                return m;
            }
        }

        private SizeF Scales()
        {
            float dpiY = m_Paint.UseDpi && m_Image.YResolution > 0 ? (float)m_Image.XResolution / m_Image.YResolution : 1f;
            float w = m_Image.ImageWidth, h = m_Image.ImageHeight * dpiY, fit = 1;
            Size c = ClientSize;
            switch (m_SizeMode)
            {
                case RasterViewerSizeMode.FitWidth: fit = (c.Width - SystemInformation.VerticalScrollBarWidth) / w; break;
                case RasterViewerSizeMode.FitAlways: fit = Math.Min(c.Width / w, c.Height / h); break;
                case RasterViewerSizeMode.Fit: fit = Math.Min(1, Math.Min(c.Width / w, c.Height / h)); break;
            }
            if (fit <= 0) fit = 1;
            return new SizeF((float)(fit * m_Scale), (float)(fit * m_Scale * dpiY));
        }

        private Size ShownSize()
        {
            SizeF s = Scales();
            return new Size((int)Math.Ceiling(m_Image.ImageWidth * s.Width), (int)Math.Ceiling(m_Image.ImageHeight * s.Height));
        }

        public void BeginUpdate() { m_Updating++; }
        public void EndUpdate() { if (m_Updating > 0 && --m_Updating == 0) UpdateView(); }

        private void OnImageChanged(object sender, RasterImageChangedEventArgs e) { UpdateView(); }

        private void UpdateView()
        {
            if (m_Updating > 0) return;
            AutoScrollMinSize = m_Image == null ? Size.Empty : ShownSize();
            OnTransformChanged(EventArgs.Empty);
            Invalidate();
        }

        protected virtual void OnTransformChanged(EventArgs e) { if (TransformChanged != null) TransformChanged(this, e); }

        protected override void OnResize(EventArgs e) { base.OnResize(e); UpdateView(); }
        protected override void OnScroll(ScrollEventArgs se) { base.OnScroll(se); OnTransformChanged(EventArgs.Empty); Invalidate(); }
        protected override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); OnTransformChanged(EventArgs.Empty); Invalidate(); }
        protected override void OnMouseDown(MouseEventArgs e) { Focus(); base.OnMouseDown(e); }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            if (m_Image != null && m_Updating == 0)
            {
                RectangleF r;
                using (Matrix m = Transform) r = new Leadtools.Helpers.Transformer(m).RectangleToPhysical(new RectangleF(0, 0, m_Image.ImageWidth, m_Image.ImageHeight));
                Rectangle dest = Rectangle.Round(r);
                m_Image.Paint(e.Graphics, dest, m_Paint);
                using (Pen p = new Pen(FrameColor)) e.Graphics.DrawRectangle(p, dest.X - 1, dest.Y - 1, dest.Width + 1, dest.Height + 1);
                if (PostTransformPaint != null) PostTransformPaint(this, e);
            }
            base.OnPaint(e);
        }
    }
}
