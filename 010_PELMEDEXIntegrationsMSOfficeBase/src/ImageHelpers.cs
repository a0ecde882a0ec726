/*
 * Static helpers that turn GDI+ icons and bitmaps into OLE IPictureDisp objects and build
 * recoloured copies of bitmaps: two-colour masks, silhouettes and near-white flattening. All
 * conversions go through the one shared ConvertImage instance held in s_imageConverter.
 * GetPictureDispForBitmap chains GetMaskFromBitmap into ConvertBitmap. Each conversion and
 * recolouring method traces its scope, catches every exception and returns null instead of
 * throwing, so callers must check for null. HelpButtonIcon loads an embedded icon on first read
 * and caches it in a static field.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Security.Permissions;
using System.Windows;
using System.Runtime.CompilerServices;

namespace PELMEDEX.Integrations.MSOffice.Base
{
	/// <summary>
	/// The FullTrust link demand applies to every public member, so each immediate caller must
	/// itself hold full trust under code access security.
	/// </summary>
	[PermissionSetAttribute(SecurityAction.LinkDemand, Name="FullTrust")]
	public class ImageHelpers
	{
		// Shared Member Variables
		public static ConvertImage s_imageConverter = new ConvertImage();
		/// <summary>
		/// Stays null until HelpButtonIcon is first read, and after that holds the one icon that
		/// every later read returns.
		/// </summary>
		private static System.Drawing.Icon s_helpIcon = null;
		
		public static System.Drawing.Icon HelpButtonIcon
		{
			get
			{
				
				if (s_helpIcon == null)
				{
					System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
					// The manifest resource name is the assembly namespace prefix plus the file
					// name, e.g. "PELMEDEX.Integrations.MSOffice.Base.help16.ico"; if that name
					// changes, the stream is null and the Icon constructor throws.
					s_helpIcon = new System.Drawing.Icon( assembly.GetManifestResourceStream( OfficeBase.AssemblyNamespacePrefix + "help16.ico" ) );
				}

				// The same Icon instance goes to every caller, so a caller that disposes it breaks
				// the icon for all later callers.
				return s_helpIcon;				
			}
		}

		/// <summary>
		/// Passes the icon to ConvertImage.ConvertIcon, which returns null for a null icon and
		/// otherwise converts ico.ToBitmap() into a picture.
		/// </summary>
		public static stdole.IPictureDisp ConvertIcon( System.Drawing.Icon ico )
		{
			stdole.IPictureDisp pic = null;

            using (ScopeTrace stPOF = TraceTopics.ImageProcessing.scope("ConvertIcon"))
            {
                try
                {
                    // s_imageConverter is a public field that other code can set to null; in that
                    // case the call is logged and null is returned.
                    if (s_imageConverter != null)
                    {
                        pic = s_imageConverter.ConvertIcon(ico);
                    }
                    else
                    {
                        TraceTopics.ImageProcessing.error("No image converter available to create IPictureDisp interface.");
                    }
                }
                catch (System.Exception ex)
                {
                    TraceTopics.ImageProcessing.exception(ex, "Exception caught in ConvertIcon");
                }
            }
			return pic;
		}

		public static stdole.IPictureDisp ConvertBitmap( System.Drawing.Bitmap bmp )
		{
			stdole.IPictureDisp pic = null;

            using (ScopeTrace stPOF = TraceTopics.ImageProcessing.scope("ConvertBitmap"))
            {
                try
                {
                    if (s_imageConverter != null)
                    {
                        pic = s_imageConverter.ConvertBitmap(bmp);
                    }
                    else
                    {
                        TraceTopics.ImageProcessing.error("No image converter available to create IPictureDisp interface.");
                    }
                }
                catch (System.Exception ex)
                {
                    TraceTopics.ImageProcessing.exception(ex, "Exception caught in ConvertBitmap");
                }
            }
			return pic;
		}

		/// <summary>
		/// The picture returned is the mask, not the bitmap: pixels equal to TransparentColor
		/// become white and every other pixel becomes black, and only then is the result converted
		/// to IPictureDisp.
		/// </summary>
		public static stdole.IPictureDisp GetPictureDispForBitmap( Bitmap bmp, Color TransparentColor )
		{
			stdole.IPictureDisp pic = null;

            using (ScopeTrace stPOF = TraceTopics.ImageProcessing.scope("GetPictureDispForBitmap(TransparentColor=RGB({},{},{}))", TransparentColor.R, TransparentColor.G, TransparentColor.B))
            {
                try
                {
                    if (s_imageConverter != null)
                    {
                        pic = s_imageConverter.ConvertBitmap( GetMaskFromBitmap(bmp,TransparentColor,true) );
                    }
                    else
                    {
                        TraceTopics.ImageProcessing.error("No image converter available to create mask IPictureDisp.");
                    }
                }
                catch (System.Exception ex)
                {
                    TraceTopics.ImageProcessing.exception(ex, "Exception caught in GetPictureDispForBitmap");
                }
            }
			return pic;
		}

		/// <summary>
		/// Returns a new bitmap of the same size with only two colours: white wherever a pixel
		/// matches ColorToMakeWhite and black everywhere else. GetPixel and SetPixel are called
		/// once per pixel, so a 16x16 image costs 256 reads and 256 writes.
		/// </summary>
		public static Bitmap GetDisabledBitmapPic(Bitmap bmp, Color ColorToMakeWhite)
		{
			Bitmap newBMP = null;
            using (ScopeTrace stPOF = TraceTopics.ImageProcessing.scope("GetDisabledBitmapPic(ColorToMakeWhite=RGB({},{},{}))", ColorToMakeWhite.R, ColorToMakeWhite.G, ColorToMakeWhite.B))
            {
                try
                {
                    if (bmp != null)
                    {
                        // Every pixel of this bitmap is written in the loop below, so its initial
                        // contents never show through.
                        newBMP = new Bitmap(bmp.Width, bmp.Height);
                        for (int x = 0; x < bmp.Width; x++)
                        {
                            for (int y = 0; y < bmp.Height; y++)
                            {
                                // Color equality compares ARGB and also how the colour was
                                // created, so ARGB values are compared here to let a known
                                // colour such as Color.White match a pixel read back.
                                if (bmp.GetPixel(x, y).ToArgb() == ColorToMakeWhite.ToArgb())
                                {
                                    newBMP.SetPixel(x, y, Color.White);
                                }
                                else
                                {
                                    newBMP.SetPixel(x, y, Color.Black);
                                }
                            }
                        }
                    }
                    else
                    {
                        TraceTopics.ImageProcessing.error("null bitmap passed in to GetDisabledBitmapPic.  Nothing to do.");
                    }
                }
                catch (System.Exception ex)
                {
                    TraceTopics.ImageProcessing.exception(ex, "Exception caught in GetDisabledBitmapPic");
                    // Discards the partly painted bitmap so the caller never gets a half-converted
                    // image.
                    newBMP = null;
                }
            }
			return newBMP;
		}

		/// <summary>
		/// Copies the bitmap, replacing each pixel whose R, G and B are all at least 245 with
		/// opaque (245,245,245); all other pixels are copied unchanged. For example (255,255,255)
		/// becomes (245,245,245), while (255,255,240) is kept because its blue value is below 245.
		/// </summary>
		public static Bitmap RemoveBrightWhiteFromBitmap(Bitmap bmp)
		{
			Bitmap newBMP = null;
            using (ScopeTrace stPOF = TraceTopics.ImageProcessing.scope("RemoveBrightWhiteFromBitmap"))
            {
                try
                {
                    if (bmp != null)
                    {
                        newBMP = new Bitmap(bmp.Width, bmp.Height);
                        // Color.FromArgb with three arguments sets alpha to 255, so replaced
                        // pixels become fully opaque even if the source pixel was transparent.
                        Color colorNew = Color.FromArgb(245, 245, 245);
                        for (int x = 0; x < bmp.Width; x++)
                        {
                            for (int y = 0; y < bmp.Height; y++)
                            {
                                Color colorOld = bmp.GetPixel(x, y);
                                // Only the colour channels are tested; the source alpha plays no
                                // part in deciding whether a pixel is replaced.
                                if (colorOld.R >= colorNew.R && colorOld.G >= colorNew.G && colorOld.B >= colorNew.B)
                                {
                                    newBMP.SetPixel(x, y, colorNew);
                                }
                                else
                                {
                                    newBMP.SetPixel(x, y, colorOld);
                                }
                            }
                        }
                    }
                    else
                    {
                        TraceTopics.ImageProcessing.error("null bitmap passed in to RemoveBrightWhiteFromBitmap.  Nothing to do.");
                    }
                }
                catch (System.Exception ex)
                {
                    TraceTopics.ImageProcessing.exception(ex, "Exception caught in RemoveBrightWhiteFromBitmap");
                    newBMP = null;
                }
            }
			return newBMP;
		}

		/// <summary>
		/// Pixels whose ARGB value equals TransparentColor become white. When
		/// SwitchNonTransparentToBlack is false, the other pixels are never written and keep the
		/// initial value of the new bitmap.
		/// </summary>
		public static Bitmap GetMaskFromBitmap(Bitmap bmp, Color TransparentColor, bool SwitchNonTransparentToBlack)
		{
			Bitmap newBMP = null;

            using (ScopeTrace stPOF = TraceTopics.ImageProcessing.scope("GetMaskFromBitmap(TransparentColor=RGB({},{},{}))", TransparentColor.R, TransparentColor.G, TransparentColor.B))
            {
                try
                {
                    if (bmp != null)
                    {
                        newBMP = new Bitmap(bmp.Width, bmp.Height);
                        for (int x = 0; x < bmp.Width; x++)
                        {
                            for (int y = 0; y < bmp.Height; y++)
                            {
                                // ARGB values are compared for the same reason as in
                                // GetDisabledBitmapPic.
                                if (bmp.GetPixel(x, y).ToArgb() == TransparentColor.ToArgb())
                                {
                                    newBMP.SetPixel(x, y, Color.White);
                                }
                                else if (SwitchNonTransparentToBlack)
                                {
                                    newBMP.SetPixel(x, y, Color.Black);
                                }
                            }
                        }
                    }
                    else
                    {
                        TraceTopics.ImageProcessing.error("No image converter available to create IPictureDisp interface.");
                    }
                }
                catch (System.Exception ex)
                {
                    TraceTopics.ImageProcessing.exception(ex, "Exception caught in GetMaskFromBitmap");
                    // If any exception occurs, the caller gets null rather than a partly painted
                    // mask.
                    newBMP = null;
                }
            }
			return newBMP;
		}
	}
}
