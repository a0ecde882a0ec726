using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinFax.Framework
{
	/// <summary>
	/// A document window of the application: listed in FrameworkContext.Forms from creation until it closes.
	/// </summary>
	public class FrameworkViewForm : Form
	{
		public FrameworkViewForm()
		{
			FrameworkContext.Register(this);
		}

		/// <summary>Takes the form off the list of open documents.</summary>
		public void UnRegisterForm()
		{
			FrameworkContext.Unregister(this);
		}

		protected override void OnClosed(EventArgs e)
		{
			UnRegisterForm();
			base.OnClosed(e);
		}
	}
}
