/*
 * A designer that lets a control be moved on the design surface but never resized.
 */
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PELMEDEX.ThinClient.Common
{
	/// <summary>
	/// Summary description for NoSizeDesigner.
	/// </summary>
	public class NoSizeDesigner : ControlDesigner
	{
		public override SelectionRules SelectionRules
		{
			get
			{
				return SelectionRules.Moveable | SelectionRules.Visible;
			}
		}
	}
}
