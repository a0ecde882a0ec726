using System.Drawing;
using System.Drawing.Drawing2D;

namespace PELMEDEX.Client.Resources.BaseClasses
{
    /// <summary>
    /// One image of the product's icon library in the sizes the designer shows (16 and 32 pixels, as image and icon).
    /// The library's pictures are not part of the sources: each is a plain placeholder of the right size, a rounded square
    /// of the image's own colour.
    /// </summary>
    public class ImageContainer
    {
        private readonly string _name;
        private readonly Color _color;
        private Bitmap _image16;
        private Bitmap _image32;
        private Icon _icon16;
        private Icon _icon;

        public ImageContainer(string name, Color color)
        {
            _name = name;
            _color = color;
        }

        public string Name { get { return _name; } }

        public Image Image16 { get { return _image16 ?? (_image16 = Draw(16)); } }

        public Image Image32 { get { return _image32 ?? (_image32 = Draw(32)); } }

        public Icon Icon16 { get { return _icon16 ?? (_icon16 = System.Drawing.Icon.FromHandle(((Bitmap)Image16).GetHicon())); } }

        /// <summary>The 32-pixel icon.</summary>
        public Icon Icon { get { return _icon ?? (_icon = System.Drawing.Icon.FromHandle(((Bitmap)Image32).GetHicon())); } }

        private Bitmap Draw(int size)
        {
            Bitmap bitmap = new Bitmap(size, size);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (SolidBrush brush = new SolidBrush(_color))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.FillRectangle(brush, 1, 1, size - 2, size - 2);
            }
            return bitmap;
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
