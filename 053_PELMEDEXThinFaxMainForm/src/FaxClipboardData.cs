/*
 * Bundles one page image with its FaxPageAttributes as a serializable object, under one clipboard
 * format that every instance shares.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.IceLib.UnifiedMessaging;

namespace PELMEDEX.ThinFax.MainForm
{
	[Serializable]
	public class FaxClipboardData
	{
		private static DataFormats.Format _format;
		private Image _pageImage;
		private FaxPageAttributes _pageAttributes;

		static FaxClipboardData()
		{
			// Registers or looks up a clipboard format named after this class's full type name
			// once, so both copying and pasting use the same format identifier.
			_format = DataFormats.GetFormat(typeof(FaxClipboardData).FullName);
		}

		public FaxClipboardData(Image pageImage, FaxPageAttributes pageAttributes)
		{
			this._pageImage = pageImage;
			this._pageAttributes = pageAttributes;
		}

		public static DataFormats.Format Format
		{
			get{ return _format; }
		}

		public Image PageImage
		{
			get { return _pageImage; }
			set { _pageImage = value; }
		}

		public FaxPageAttributes PageAttributes
		{
			get { return _pageAttributes; }
			set { _pageAttributes = value; }
		}
	}
}
