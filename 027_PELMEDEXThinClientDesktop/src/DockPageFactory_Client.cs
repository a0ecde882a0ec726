using System;
using System.Windows.Forms;
using PELMEDEX.InteractionClient.AddIn;

namespace PELMEDEX.ThinClient.Desktop
{
	/// <summary>
	/// Base class for factories that create dock pages.
	/// </summary>
	public abstract class ADockPageFactory
	{
		/// <summary>
		/// CTOR.
		/// </summary>
		protected ADockPageFactory()
		{
		}

		/// <summary>
		/// Creates a dock page for the page description.
		/// </summary>
		/// <param name="pd">The page description.</param>
		/// <returns>The new dock page.</returns>
		public abstract DockPage Create(PageDescription pd);
	}


	/// <summary>
	/// Used by factory to throw an exception
	/// </summary>
	public class DockPageException : Exception
	{
		/// <summary>
		/// CTOR.
		/// </summary>
		/// <param name="msg">The message.</param>
		public DockPageException(string msg) : base (msg) {}
	}
}
