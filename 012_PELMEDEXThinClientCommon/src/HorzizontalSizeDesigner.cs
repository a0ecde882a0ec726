/*
 * A designer that lets a control be moved and resized only horizontally on the design surface.
 */
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PELMEDEX.ThinClient.Common
{
	/// <summary>
	/// Summary description for HorzizontalSizeDesigner.
	/// </summary>
	public class HorzizontalSizeDesigner : ControlDesigner
	{
		public override SelectionRules SelectionRules
		{
			get
			{
				// There are no top or bottom sizing flags, so the designer offers no height grips.
				return SelectionRules.Moveable | SelectionRules.Visible | SelectionRules.LeftSizeable | SelectionRules.RightSizeable;
			}
		}
	} // class HorzizontalSizeDesigner
} // namespace PELMEDEX.ThinClient.Common
