using System;
using System.Drawing;

namespace PELMEDEX.Common.UI.CustomControls.Table
{
    /// <summary>The value of a cell that shows an image before its text; sorts and prints as its text.</summary>
    public class TextWithImageCellData : IComparable
    {
        public TextWithImageCellData(Image image, string text)
        {
            Image = image;
            Text = text ?? string.Empty;
        }

        public Image Image { get; private set; }
        public string Text { get; private set; }

        public int CompareTo(object obj)
        {
            TextWithImageCellData other = obj as TextWithImageCellData;
            return string.Compare(Text, other == null ? Convert.ToString(obj) : other.Text, StringComparison.CurrentCultureIgnoreCase);
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
