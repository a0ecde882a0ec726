using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PELMEDEX.ThinClient.Common
{
	/// <summary>
	/// Summary description for IconListBoxDesigner.
	/// </summary>
	internal class IconListBoxDesigner : ControlDesigner
	{
		protected override void PreFilterProperties(IDictionary properties)
		{
			// Hides the properties the control sets itself, so designer-serialized values can't
			// override them.
			properties.Remove("DrawMode");
			properties.Remove("ItemHeight");
			properties.Remove("Items");
			properties.Remove("SelectionMode");
			
			// included from IconListBox
			properties.Remove("AllowDrop");
			properties.Remove("HorizontalScrollbar");
			properties.Remove("ScrollAlwaysVisible");
		}
	} // class IconListBoxDesigner
} // namespace PELMEDEX.ThinClient.Common
