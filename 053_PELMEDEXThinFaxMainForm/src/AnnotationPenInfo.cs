using System.Drawing;

namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>Colour and width (pixels) of an annotation's pen.</summary>
	internal class AnnotationPenInfo
	{
		public AnnotationPenInfo(Color penColor, int penWidth) { PenColor = penColor; PenWidth = penWidth; }
		public Color PenColor { get; set; }
		public int PenWidth { get; set; }
	}
}
