using System;
using System.IO;
using System.Windows.Forms;
using PELMEDEX.Windows.Forms.Help;

namespace PELMEDEX.ThinFax.Desktop
{
	/// <summary>
	/// The program's main window: it can be popped to the front, exits the program, and owns the help file that the
	/// static ShowHelp methods open (the culture's copy beside the program).
	/// </summary>
	public class PrimeForm : Form
	{
		private static PrimeForm _prime;

		public PrimeForm()
		{
			_prime = this;
		}

		/// <summary>The help file's name (in the program folder).</summary>
		public virtual string HelpFile { get { return string.Empty; } }

		public virtual void Pop() { Show(); Activate(); }
		public virtual void Exit() { Close(); }

		private static string HelpPath
		{
			get { return _prime == null ? null : HelpUtils.GetLocalizedHelpFile(_prime.HelpFile); }
		}

		/// <summary>The help's contents.</summary>
		public static void ShowHelp() { Open(HelpNavigator.TableOfContents, null); }
		public static void ShowHelpIndex() { Open(HelpNavigator.Index, null); }
		/// <summary>One topic of the help file, e.g. "/hid_file_send_fax.htm".</summary>
		public static void ShowHelp(string topic) { Open(HelpNavigator.Topic, topic); }

		private static void Open(HelpNavigator navigator, string topic)
		{
			string path = HelpPath;
			if (path == null)
			{
				PELMEDEX.Windows.Forms.LocalizedMessageBox.Show("The help file " + (_prime != null ? _prime.HelpFile : string.Empty) + " is not installed.", "Help");
				return;
			}
			if (topic == null) Help.ShowHelp(_prime, path, navigator);
			else Help.ShowHelp(_prime, path, navigator, topic);
		}
	}
}
