using System;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace PELMEDEX.Voicemail.Player
{
	/// <summary>
	/// Summary description for Images.
	/// </summary>
	public sealed class Images
	{
		/// <summary>
		/// Singleton class ensure multiple instances are not created when the property 
		/// is called.
		/// </summary>
		private Images()
		{}

		/// <summary>
		/// For singleton locking.
		/// </summary>
		private static readonly object syncRoot = new Object();

		/// <summary>
		/// Local cache of the image.
		/// </summary>
		private static Image _imageSecure = null;

		/// <summary>
		/// Image to represent the secure state.
		/// </summary>
		public static Image Secure
		{
			get
			{
				// The same lock guards all five images, so only one of them is loaded at a time.
				lock (syncRoot)
				{
					// A null result is never cached, so a missing resource is looked up again on
					// each access.
					if (_imageSecure == null)
					{
						// Created once and shared by every caller, so a picture box must never
						// dispose this image.
						_imageSecure = LoadImageFromRes("PELMEDEX.Voicemail.Player.res.Secure.png");
					}
					return _imageSecure;
				}
			}
		}

		/// <summary>
		/// Local cache of the image.
		/// </summary>
		private static Image _imageUnsecure;

		/// <summary>
		/// Image to represent the unsecure state.
		/// </summary>
		public static Image Unsecure
		{
			get
			{
				lock (syncRoot)
				{
					if (_imageUnsecure == null)
					{
						_imageUnsecure = LoadImageFromRes("PELMEDEX.Voicemail.Player.res.Unsecure.png");
					}
					return _imageUnsecure;
				}
			}
		}

		/// <summary>
		/// Local cache of the image.
		/// </summary>
		private static Image _imagePELMEDEX = null;

		/// <summary>
		/// Company logo.
		/// </summary>
		public static Image PELMEDEX
		{
			get
			{
				lock (syncRoot)
				{
					if (_imagePELMEDEX == null)
					{
						_imagePELMEDEX = LoadImageFromRes("PELMEDEX.Voicemail.Player.res.PELMEDEXLogo.jpg");
					}
					return _imagePELMEDEX;
				}
			}
		}

		/// <summary>
		/// Local cache of the image.
		/// </summary>
		private static Image _imageMinevel = null;

		/// <summary>
		/// Partner logo.
		/// </summary>
		public static Image Minevel
		{
			get
			{
				lock (syncRoot)
				{
					if (_imageMinevel == null)
					{
						_imageMinevel = LoadImageFromRes("PELMEDEX.Voicemail.Player.res.MinevelLogo.jpg");
					}
					return _imageMinevel;
				}
			}
		}

		/// <summary>
		/// Local cache of the image.
		/// </summary>
		private static Image _imageNeutralLogo = null;

		/// <summary>
		/// NeutralLogo
		/// </summary>
		public static Image NeutralLogo
		{
			get
			{
				lock (syncRoot)
				{
					if (_imageNeutralLogo == null)
					{
						_imageNeutralLogo = LoadImageFromRes("PELMEDEX.Voicemail.Player.res.NeutralLogo.jpg");
					}
					return _imageNeutralLogo;
				}
			}
		}

		/// <summary>
		/// Attempts to load a image from a resource file and returns it.
		/// </summary>
		/// <param name="strResource"></param>
		/// <returns></returns>
		private static Image LoadImageFromRes(string strResource)
		{
			Image result = null;
			// Returns null when the resource name is not found, so callers such as the about
			// dialog get no image instead of an exception.
			Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(strResource);
			if (stream != null)
			{
				// The stream is not closed here because an image read with Image.FromStream needs
				// its stream to stay open for as long as the image is in use.
				result = Image.FromStream(stream);
			}
			return result;
		}
	}
}
