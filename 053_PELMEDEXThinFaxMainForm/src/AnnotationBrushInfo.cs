using System.Drawing;

namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>Colour and opacity (0-255) of an annotation's fill.</summary>
	internal class AnnotationBrushInfo
	{
		public AnnotationBrushInfo(Color brushColor, int brushAlpha) { BrushColor = brushColor; BrushAlpha = brushAlpha; }
		public Color BrushColor { get; set; }
		public int BrushAlpha { get; set; }
	}
}
