/*
 * Separator type that the spelling menu recognises and removes on reopening.
 */
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Interactions
{
	class SpellinToolStripMenuItemSeparator  : ToolStripSeparator
	{
		public SpellinToolStripMenuItemSeparator() : base() { }
	}
}
