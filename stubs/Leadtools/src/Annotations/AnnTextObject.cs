// Stand-in for the Leadtools imaging toolkit: AnnTextObject.
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Leadtools.Annotations
{
    [Serializable]
    public class AnnTextObject : AnnRectangleObject
    {
        public AnnTextObject() { Init(); }
        public AnnTextObject(bool supportsPen, bool supportsBrush, bool supportsFont) : base(supportsPen, supportsBrush, supportsFont) { Init(); }
        /// <summary>
        /// As in the base classes of this stub, nothing is read from info: Init resets the text,
        /// color, margin and font to their defaults instead of restoring the saved ones as
        /// Leadtools does.
        /// </summary>
        public AnnTextObject(SerializationInfo info, StreamingContext context) : base(info, context) { Init(); }

        private void Init()
        {
            Text = string.Empty;
            TextColor = Color.Black;
            EdgeMargin = new AnnLength(0, AnnUnit.Pixel);
            Font = new AnnFont("Arial", new AnnLength(12, AnnUnit.Point), FontStyle.Regular);
        }

        public string Text { get; set; }
        public Color TextColor { get; set; }
        public AnnLength EdgeMargin { get; set; }

        protected override AnnObject Create() { return new AnnTextObject(); }

        internal override void DrawObject(Graphics g, AnnUnitConverter c)
        {
            base.DrawObject(g, c);
            DrawText(g, c);
        }

        internal void DrawText(Graphics g, AnnUnitConverter c)
        {
            if (string.IsNullOrEmpty(Text) || Font == null) return;
            RectangleF r = LogicalBounds;
            float m = (c ?? new AnnUnitConverter()).Convert(EdgeMargin.Value, EdgeMargin.Unit, AnnUnit.Pixel) + 2;
            r.Inflate(-m, -m);
            using (Font f = Font.CreatePixelFont(c))
            using (SolidBrush b = new SolidBrush(TextColor))
                g.DrawString(Text, f, b, new RectangleF(r.X, r.Y, Math.Max(r.Width, 1) + f.Size, Math.Max(r.Height, 1) + f.Size));
        }
    }
}
