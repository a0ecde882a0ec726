using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common
{
	/// <summary>
	/// Label that draws its text on one line. It reuses the base format with only wrapping turned
	/// off.
	/// </summary>
	public class NoWrapLabel : BaseLabel
	{
		private System.ComponentModel.Container components = null;

		#region Initialization Constructor Destructor
		public NoWrapLabel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
		}
		#endregion
		#endregion

		#region Programmer exposed methods and properties

		protected override StringFormat CreateStringFormat()
		{
			StringFormat format = base.CreateStringFormat();
			// The OR keeps every flag the base format set.
			format.FormatFlags |= StringFormatFlags.NoWrap;
			return format;
		}
		#endregion

	}
}
