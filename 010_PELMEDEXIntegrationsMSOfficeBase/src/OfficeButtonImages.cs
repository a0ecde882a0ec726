using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace PELMEDEX.Integrations.MSOffice.Base
{
	/// <summary>
	/// Derives the normal, disabled and mask images for one toolbar button from a single source
	/// image.
	/// </summary>
	public class OfficeButtonImages
	{
		private Bitmap		m_picBitmap;
		private Bitmap		m_picDisabledBitmap;

		private stdole.IPictureDisp m_pic = null;
		private stdole.IPictureDisp m_picDisabled = null;
		private stdole.IPictureDisp m_picMask = null;




		/// <summary>
		/// Constructor for icon button images
		/// </summary>
		/// <param name="ico">Icon to initialize image with</param>
		public OfficeButtonImages(Icon ico)
		{
			if (ico == null)
			{
				throw new ArgumentNullException("ico", "icon cannot be null");
			}

			// initialize with a bitmap
			InitializeFromBitmap(ico.ToBitmap());
		}


		/// <summary>
		/// Constructor for bitmap images
		/// </summary>
		/// <param name="bmp">Bitmap to initialize image with</param>
		public OfficeButtonImages(Bitmap bmp)
		{
			if (bmp == null)
			{
				throw new ArgumentNullException("bmp", "bitmap cannot be null");
			}

			// initialize with a bitmap
			InitializeFromBitmap(bmp);
		}

		

		/// <summary>
		/// Get the disabled bitmap image used for this button.
		/// </summary>
		public Bitmap PictureBMPDisabled { get { return m_picDisabledBitmap; } }

		/// <summary>
		/// Get the IPicture interface to the disabled bitmap for this button.
		/// </summary>
		public stdole.IPictureDisp PictureDispDisabled { get { return m_picDisabled; } }

		/// <summary>
		/// Get the IPicture interface to the primary bitmap image used for this button.
		/// </summary>
		public stdole.IPictureDisp PictureDisp { get { return m_pic; } }

		/// <summary>
		/// Get the image mask for the primary bitmap image used for this button.
		/// </summary>
		public stdole.IPictureDisp PictureDispMask { get { return m_picMask; } }

        /// <summary>
        /// Get the primary bitmap image used for this button.
        /// </summary>
        public Bitmap PictureBMP { get { return m_picBitmap; } }



		/// <summary>
		/// Initializes all the images needed in this class for the button.
		/// </summary>
		/// <param name="bmp">Bitmap to initialize images to</param>
		private void InitializeFromBitmap(Bitmap bmp)
		{
			// The whitened copy is used from here on, so every derived image follows the clamped
			// colours and not the caller's bitmap.
			m_picBitmap = ImageHelpers.RemoveBrightWhiteFromBitmap( bmp );
			m_pic = ImageHelpers.ConvertBitmap(m_picBitmap);
			
			// Create disabled version of image
			m_picDisabledBitmap = ImageHelpers.GetDisabledBitmapPic( m_picBitmap, m_picBitmap.GetPixel(0, 0) );
			m_picDisabled = ImageHelpers.ConvertBitmap(m_picDisabledBitmap);
			// The mask is built from the disabled image, where the background is already white, so
			// its top-left pixel picks out the same background area.
			m_picMask = ImageHelpers.GetPictureDispForBitmap(m_picDisabledBitmap, m_picDisabledBitmap.GetPixel(0,0) );
		}
	}
}
