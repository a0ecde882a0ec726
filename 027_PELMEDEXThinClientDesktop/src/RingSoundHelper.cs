/*
 * Builds and caches full paths to the bundled notification sound files by joining the install
 * directory with fixed relative paths under Resources. Each Default*RingSound getter computes its
 * path on first read and returns the cached string afterwards. All of them rely on InstalledPath,
 * which resolves the directory once and reuses it for every later call.
 */
using System;
using System.Media;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Desktop
{
	public abstract class RingSoundHelper
	{
		private const string s_DefaultCallRingSoundFile = "Resources\\RingIn.wav";
		private const string s_DefaultChatRingSoundFile = "Resources\\ClientAlert1.wav";
		private const string s_DefaultEmailRingSoundFile = "Resources\\ClientAlert2.wav";
		private const string s_DefaultOtherRingSoundFile = "Resources\\ClientAlert3.wav";
		private const string s_DefaultMonitoredQueueRingSoundFile = "Resources\\ClientRinging8.wav";


		private static string s_DefaultCallRingSound;
		private static string s_DefaultChatRingSound;
		private static string s_DefaultEmailRingSound;
		private static string s_DefaultOtherRingSound;
		private static string s_DefaultMonitoredQueueRingSound;
		private static string s_InstalledPath;



		private RingSoundHelper()
		{
		}

		/// <summary>
		/// Computed on first read and then reused. If InstalledPath is empty, Path.Combine returns
		/// the relative path unchanged, so the file resolves against the current directory.
		/// </summary>
		public static string DefaultCallRingSound
		{
			get
			{
				if (null == s_DefaultCallRingSound)
				{
					s_DefaultCallRingSound =
						Path.Combine(InstalledPath,s_DefaultCallRingSoundFile);
				}
				return s_DefaultCallRingSound;
			}

		}
		public static string DefaultChatRingSound
		{
			get
			{
				if (null == s_DefaultChatRingSound)
				{
					s_DefaultChatRingSound =
						Path.Combine(InstalledPath,s_DefaultChatRingSoundFile);
				}
				return s_DefaultChatRingSound;
			}
		}
		public static string DefaultEmailRingSound
		{
			get
			{
				if (null == s_DefaultEmailRingSound)
				{
					s_DefaultEmailRingSound =
						Path.Combine(InstalledPath,s_DefaultEmailRingSoundFile);
				}
				return s_DefaultEmailRingSound;
			}
		}
		public static string DefaultOtherRingSound
		{
			get
			{
				if (null == s_DefaultOtherRingSound)
				{
					s_DefaultOtherRingSound =
						Path.Combine(InstalledPath,s_DefaultOtherRingSoundFile);
				}
				return s_DefaultOtherRingSound;
			}
		}

		public static string DefaultMonitoredQueueRingSound
		{
			get
			{
				if (null == s_DefaultMonitoredQueueRingSound)
				{
					s_DefaultMonitoredQueueRingSound =
						Path.Combine(InstalledPath, s_DefaultMonitoredQueueRingSoundFile);
				}
				return s_DefaultMonitoredQueueRingSound;
			}
		}
		public static string InstalledPath
		{
			get
			{
				// Resolved once. Because it falls back to an empty string, every later call finds
				// a non-null value and skips the lookup.
				if (null == s_InstalledPath)
				{
					Module[] Modules =
						Assembly.GetExecutingAssembly().GetModules();
					// The first module's file name gives the directory the executing assembly was
					// loaded from.
					if (Modules.Length > 0)
					{
						s_InstalledPath =
							Path.GetDirectoryName(
							Modules[0].FullyQualifiedName);
					}

					// A null or empty directory from the module falls back to the directory of the
					// running executable.
					if (s_InstalledPath == null
						|| s_InstalledPath.Length == 0)
					{
						s_InstalledPath =
							Path.GetDirectoryName(
							Application.ExecutablePath);
					}
					if (s_InstalledPath == null) s_InstalledPath = String.Empty;
				}
				return s_InstalledPath;
			}
		}
	}
}
