/*
 * Caches the available and unavailable status icons at 16 and 32 pixels, each also offered as a
 * bitmap, in one shared object. Each getter loads its value on first use from a resource embedded
 * in this assembly and keeps it in a static field, under one lock shared by all getters. The
 * bitmap getters call the matching icon getter while already holding that lock, which works
 * because a thread may re-enter a lock it holds. As the constructor is protected, code outside the
 * class and its subclasses goes through Instance.
 */
using System;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Status
{
	/// <summary>
	/// Summary description for StatusImageCache.
	/// </summary>
	public class StatusImageCache
	{
		/// <summary>
		/// Pairs an icon with a lowercased name and a bitmap copy of that icon; the bitmap stays
		/// null when no icon is given, and a null name throws.
		/// </summary>
		protected class StatusImage
		{
			private string _strName;
			private Icon _iconImage;
			private Image _iconImageImage;

			public StatusImage(string strName, Icon iconImage)
			{
				_strName = strName.ToLower();
				_iconImage = iconImage;
				if (iconImage != null)
					_iconImageImage = iconImage.ToBitmap();
			}

			public string Name
			{
				get
				{
					return _strName;
				}
			}

			public Icon Image
			{
				get { return _iconImage; }
			}

			public Image IconImage
			{
				get { return _iconImageImage; }
			}
		}

		public static readonly StatusImageCache Instance = new StatusImageCache();

		protected StatusImageCache()
		{
		}

		/// <summary>
		/// Directory of the first module of the executing assembly, or of the application's
		/// executable when the assembly reports no modules.
		/// </summary>
		static string InstallPath
		{
			get
			{
				Module[] modules = Assembly.GetExecutingAssembly().GetModules();
				if (modules.Length > 0)
					return Path.GetDirectoryName(modules[0].FullyQualifiedName);
				return Path.GetDirectoryName(Application.ExecutablePath);
			}
		}

		/// <summary>
		/// Guards every lazy load below, so two threads never create the same icon or bitmap twice.
		/// </summary>
		private static readonly object syncRoot = new object();
		static Icon _iconUnavailable16;
        static Icon _iconUnavailable32;
		static Icon _iconAvailable16;
		static Icon _iconAvailable32;
		static Image _imageUnavailable16;
        static Image _imageUnavailable32;
		static Image _imageAvailable16;
		static Image _imageAvailable32;

		ArrayList _iconArray16 = new ArrayList();
		ArrayList _iconArray32 = new ArrayList();

		public Icon GetUnavailableImage() 
		{
			lock (syncRoot)
			{
				if (_iconUnavailable16 == null)
				{
					_iconUnavailable16 = GetEmbeddedImage("PELMEDEX.ThinClient.Status.res.unavailable.ico", 16);
				}
                return _iconUnavailable16;
            }
		}

		public Icon GetUnavailableImage32() 
		{
			lock (syncRoot)
			{
				if (_iconUnavailable32 == null)
                    _iconUnavailable32 = GetEmbeddedImage("PELMEDEX.ThinClient.Status.res.unavailable32.ico", 32);
				return _iconUnavailable32;
            }
        }

        public Icon GetAvailableImage()
        {
            lock (syncRoot)
            {
                if (_iconAvailable16 == null)
                {
                    _iconAvailable16 = GetEmbeddedImage("PELMEDEX.ThinClient.Status.res.available.ico", 16);
                }
                return _iconAvailable16;
            }
        }

		public Icon GetAvailableImage32() 
		{
			lock (syncRoot)
			{
				if (_iconAvailable32 == null)
                    _iconAvailable32 = GetEmbeddedImage("PELMEDEX.ThinClient.Status.res.available32.ico", 32);
				return _iconAvailable32;
            }
        }

        public Image GetUnavailableImageAsImage()
        {
			lock (syncRoot)
			{
				if (_imageUnavailable16 == null)
				{
					// Converted once from the cached icon, so repeated calls return the same Image
					// object.
					_imageUnavailable16 = GetUnavailableImage().ToBitmap();
				}
                return _imageUnavailable16;
            }
        }

        public Image GetUnavailableImage32AsImage()
        {
			lock (syncRoot)
			{
				if (_imageUnavailable32 == null)
                    _imageUnavailable32 = GetUnavailableImage32().ToBitmap();
				return _imageUnavailable32;
            }
        }

        public Image GetAvailableImageAsImage()
        {
            lock (syncRoot)
            {
                if (_imageAvailable16 == null)
                {
                    _imageAvailable16 = GetAvailableImage().ToBitmap();
                }
                return _imageAvailable16;
            }
        }

        public Image GetAvailableImage32AsImage()
        {
			lock (syncRoot)
			{
				if (_imageAvailable32 == null)
                    _imageAvailable32 = GetAvailableImage32().ToBitmap();
				return _imageAvailable32;
            }
        }

		private Icon GetEmbeddedImage(
			string strResID,
			int iSize
			)
		{
			Icon iconLoaded = null;
			try
			{
				// Loads the icon at the requested square size from a manifest resource of the
				// assembly that defines this type.
				Assembly asm = GetType().Assembly;
				Stream input = asm.GetManifestResourceStream(strResID);
				iconLoaded = new Icon(input, iSize, iSize);
			}
			catch
			{
				// Any failure, such as a resource that can't be found or read, yields a yellow
				// circle instead: for iSize 16, a 14 by 14 ellipse at the top left of a 16 by 16
				// bitmap, turned into an icon handle.
				Bitmap bitmap = new Bitmap(iSize, iSize);
				Graphics graphics = Graphics.FromImage(bitmap);
				graphics.FillEllipse(Brushes.Yellow, 0, 0, iSize - 2, iSize - 2);
				iconLoaded = Icon.FromHandle(bitmap.GetHicon());

			}
			return iconLoaded;
		}
	}
}
