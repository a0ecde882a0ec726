using System;

namespace PELMEDEX.ThinClient.MainForm
{
	/// <summary>
	/// Carries the file name passed on by another instance.
	/// </summary>
	public class OtherInstanceEventArgs : EventArgs
	{
		/// <summary>
		/// This can be null or empty when the sender passes no file.
		/// </summary>
		public readonly string FileName;

		public OtherInstanceEventArgs(string file)
		{
			FileName = file;
		}
	}
}
