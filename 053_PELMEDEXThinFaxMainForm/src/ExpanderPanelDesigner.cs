using System.Collections;
using System.ComponentModel;
using System.Windows.Forms.Design;

namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>
	/// Designer Class for the ExpanderPanel.
	/// 
	/// Stops the designer from showing the image properties and putting them in the resource file.
	/// </summary>
	internal class ExpanderPanelDesigner : ControlDesigner
	{
		protected override void PreFilterProperties(IDictionary properties)
		{
			// Base filtering first; removing the four image properties hides them from the
			// property grid, so the designer writes no image values into the form's resource file.
			base.PreFilterProperties (properties);
			properties.Remove("NormalExpandImage");
			properties.Remove("HoverExpandImage");
			properties.Remove("NormalCollapseImage");
			properties.Remove("HoverCollapseImage");
		}
	}
}
