using System.Windows.Forms;
// using PELMEDEX.Client.Common.Interactions;  // binds nothing in the tree
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.MainForm
{
	/// <summary>
	/// Summary description for BogusDockPage.
	/// </summary>
	internal class BogusDockPage : DockPage
	{
		/// <summary>
		/// Constructor for a false page type.
		/// </summary>
		public BogusDockPage() 
		{
            // Blue background makes these placeholder pages obvious on screen.
            this.BackColor = System.Drawing.Color.Blue;
		} // End Constructor
	} // End Class
} // End Namespace
