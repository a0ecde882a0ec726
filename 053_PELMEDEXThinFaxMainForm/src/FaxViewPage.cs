using System;
using Leadtools;
using Leadtools.Annotations;
using PELMEDEX.IceLib.UnifiedMessaging;

namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>
	/// A page of the fax shown in a viewer: its image (turned as shown), attributes and annotations. It is Dirty when the
	/// image changed, annotations wait to be burned in, or the colours differ from the file's.
	/// </summary>
	internal class FaxViewPage : IDisposable
	{
		private readonly string _label;
		private bool _dirty;
		private FaxColorScheme _savedScheme;

		public FaxViewPage(string label, string pageId, RasterImage pageImage, FaxPageAttributes pageAttributes)
		{
			_label = label;
			PageId = pageId;
			PageImage = pageImage;
			PageAttributes = pageAttributes;
			_savedScheme = pageAttributes != null ? pageAttributes.ColorScheme : FaxColorScheme.Normal;
			Annotations = new AnnContainer();
			Annotations.UnitConverter = new AnnUnitConverter(pageImage.XResolution, pageImage.YResolution);
			Annotations.Bounds = new AnnRectangle(0, 0, pageImage.ImageWidth, pageImage.ImageHeight, AnnUnit.Pixel);
			pageImage.Changed += delegate { _dirty = true; };
		}

		public string PageId { get; private set; }
		public RasterImage PageImage { get; private set; }
		public FaxPageAttributes PageAttributes { get; private set; }
		public AnnContainer Annotations { get; private set; }

		public bool Dirty
		{
			get { return _dirty || Annotations.Objects.Count > 0 || (PageAttributes != null && PageAttributes.ColorScheme != _savedScheme); }
			set { _dirty = value; if (!value && PageAttributes != null) _savedScheme = PageAttributes.ColorScheme; }
		}

		public override string ToString() { return _label; }

		public void Dispose()
		{
			Annotations.Dispose();
			PageImage.Dispose();
		}
	}
}
