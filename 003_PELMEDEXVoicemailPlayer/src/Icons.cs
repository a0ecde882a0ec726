using System;
using System.IO;
using System.Drawing;
using System.Reflection;

namespace PELMEDEX.Voicemail.Player
{
	/// <summary>
	/// Summary description for Icons.
	/// </summary>
	public sealed class Icons
	{
		/// <summary>
		/// Singleton class ensure multiple instances are not created when the property 
		/// is called.
		/// </summary>
		private Icons()
		{}

		/// <summary>
		/// For singleton locking.
		/// </summary>
		private static readonly object syncRoot = new Object();

		/// <summary>
		/// Local cache of the icon.
		/// </summary>
		private static Icon _iconConnectionUp = null;

		/// <summary>
		/// Icon to represent the connected state.
		/// </summary>
		public static Icon ConnectionUp
		{
			get
			{
				// All five icons share one lock, so a slow first load of one icon blocks readers
				// of the others.
				lock (syncRoot)
				{
					// A missing resource leaves the field null, so the load is retried on every
					// access instead of being cached.
					if (_iconConnectionUp == null)
					{
						// Loaded once under syncRoot and then reused, so every caller shares the
						// same Icon instance and none of them should dispose it.
						_iconConnectionUp = LoadIconFromRes("PELMEDEX.Voicemail.Player.res.ConnectionUp.ico", 32);
					}
					return _iconConnectionUp;
				}
			}
		}

		/// <summary>
		/// Local cache of the icon.
		/// </summary>
		private static Icon _iconConnectionAttempting = null;

		/// <summary>
		/// Icon to represent the trying to connect state.
		/// </summary>
		public static Icon ConnectionAttempting
		{
			get
			{
				lock (syncRoot)
				{
					if (_iconConnectionAttempting == null)
					{
						_iconConnectionAttempting = LoadIconFromRes("PELMEDEX.Voicemail.Player.res.ConnectionAttempting.ico", 32);
					}
					return _iconConnectionAttempting;
				}
			}
		}

		/// <summary>
		/// Local cache of the icon.
		/// </summary>
		private static Icon _iconConnectionDown = null;

		/// <summary>
		/// Icon to representing the disconnected state.
		/// </summary>
		public static Icon ConnectionDown
		{
			get
			{
				lock (syncRoot)
				{
					if (_iconConnectionDown == null)
					{
						_iconConnectionDown = LoadIconFromRes("PELMEDEX.Voicemail.Player.res.ConnectionDown.ico", 32);
					}
					return _iconConnectionDown;
				}
			}
		}

		/// <summary>
		/// Local cache of the icon.
		/// </summary>
		private static Icon _iconConnectionLost = null;

		/// <summary>
		/// Icon to representing the lost state.
		/// </summary>
		public static Icon ConnectionLost
		{
			get
			{
				lock (syncRoot)
				{
					if (_iconConnectionLost == null)
					{
						_iconConnectionLost = LoadIconFromRes("PELMEDEX.Voicemail.Player.res.ConnectionLost.ico", 32);
					}
					return _iconConnectionLost;
				}
			}
		}

		/// <summary>
		/// Local cache of the icon.
		/// </summary>
		private static Icon _iconAudioDocument = null;

		/// <summary>
		/// Icon to represent an audio document.
		/// </summary>
		public static Icon AudioDocument
		{
			get
			{
				lock (syncRoot)
				{
					if (_iconAudioDocument == null)
					{
						// This icon is loaded at 16 pixels, unlike the connection icons, which use
						// 32.
						_iconAudioDocument = LoadIconFromRes("PELMEDEX.Voicemail.Player.res.AudioDocument.ico", 16);
					}
					return _iconAudioDocument;
				}
			}
		}

		/// <summary>
		/// Attempts to load and scale an icon from a resource file and returns it.
		/// </summary>
		/// <param name="strResource"></param>
		/// <param name="iSize">The height and width for the icon.</param>
		/// <returns></returns>
		private static Icon LoadIconFromRes(string strResource, int iSize)
		{
			Icon result = null;
			// Returns null when no resource has this exact name, so a renamed or misspelled
			// resource path shows up as a null icon rather than an exception.
			Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(strResource);
			if (stream != null)
			{
				// The stream stays open; Icon picks the image in the file whose size is closest to
				// iSize by iSize, so 32 asks for the 32x32 entry.
				result = new Icon(stream, iSize, iSize);
			}
			return result;
		}
	}
}
