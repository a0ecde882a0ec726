using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.Voicemail.Player
{
	/// <summary>
	/// Summary description for DialogForm.
	/// </summary>
	public class DialogForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public DialogForm()
		{
			TopMost = ConfigurationManager.Settings.AlwaysOnTop;
		}

		/// <summary>
		/// Places a form so that it is offset by its own width to the right of another form.
		/// </summary>
		/// <param name="accordingTo">The form to base the dialog's placement on.</param>
		public void SetDialogLocation(Form accordingTo)
		{
			Point loc = accordingTo.Location;
			// The dialog opens one pixel right of the reference form.
			loc.Offset(accordingTo.Width + 1, 0);
			
			// Convert the control's location to an absolute position.
			Point absLoc = accordingTo.PointToScreen(new Point(0,0));
		
			//Determine the working area of the screen on which the control appears.
			Screen monitor = Screen.FromPoint(absLoc);
			
			//Test to determine if the dialog would be off the right side of the working area, if so, we need to put the dialog onto the left side
			int rightSide = absLoc.X + accordingTo.Width + Size.Width + 1;
			// Overflow is tested on the screen holding the reference form's client origin; if it
			// overflows, the dialog goes one pixel left of the form instead.
			if(rightSide > monitor.WorkingArea.Right)
			{
				loc = accordingTo.Location;
				loc.Offset((Size.Width + 1) * -1, 0);
			}
			
			Location = loc;
		}
	}
}
