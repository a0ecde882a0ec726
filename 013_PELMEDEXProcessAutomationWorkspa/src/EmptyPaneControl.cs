using System.Windows.Forms;

namespace PELMEDEX.ProcessAutomation.Workspace
{
	/// <summary>
	/// Control for an empty pane in the flow gallery.
	/// </summary>
	public partial class EmptyPaneControl : UserControl
	{
		/// <summary>
        /// Constructor
		/// </summary>
		public EmptyPaneControl()
		{
			// The label text and layout come entirely from the control's resources.
			InitializeComponent();
		}
	}
}
