using System.Windows.Forms;
using PELMEDEX.Windows.Forms;
// using PELMEDEX.Windows.Forms.StringFormat;  // binds nothing in the tree
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Directories;
// using PELMEDEX.IceLib.Directories.Queries;  // binds nothing in the tree
using PELMEDEX.ThinClient.ClientLib;
// using PELMEDEX.ThinClient.ClientTypes;  // binds nothing in the tree
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Directory;
// using PELMEDEX.ThinClient.Queues;  // binds nothing in the tree

namespace PELMEDEX.ThinClient.PlugIn.History
{
	//-------------------------------------------------------
	// PELMEDEX.ThinClient.PlugIn.History::DirectoryToolStripMenuItem
	//
	//-------------------------------------------------------
	internal class DirectoryToolStripMenuItem : ToolStripMenuItem
	{
		private ContactDirectory m_contactDir;

		//-------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::DirectoryToolStripMenuItem::DirectoryToolStripMenuItem
		//-------------------------------------------------------

		public DirectoryToolStripMenuItem( ContactDirectory contactDirectory ) : base ( string.Format( "{0}...", contactDirectory.Metadata.DisplayName ) )
		{
			m_contactDir = contactDirectory;
		}

		public ContactDirectory ContactDirectory
		{
			get { return m_contactDir; }
		}
	}
}
