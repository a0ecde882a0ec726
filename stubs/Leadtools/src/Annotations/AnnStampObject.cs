// Stand-in for the Leadtools imaging toolkit: AnnStampObject.
using System;
using System.Drawing;

namespace Leadtools.Annotations
{
    /// <summary>A stamp: its picture stretched over its bounds, or a filled box with its text.</summary>
    [Serializable]
    public class AnnStampObject : AnnTextObject
    {
        public AnnPicture Picture { get; set; }

        protected override AnnObject Create() { return new AnnStampObject(); }

        internal override void DrawObject(Graphics g, AnnUnitConverter c)
        {
            if (Picture != null && Picture.Image != null) g.DrawImage(Picture.Image, LogicalBounds);
            else base.DrawObject(g, c);
        }
    }
}
