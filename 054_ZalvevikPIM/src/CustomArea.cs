using System.ComponentModel;

namespace Zalvevik.PIM
{
	[DesignTimeVisible(false), ToolboxItem(false), Browsable(false), Description("Custom Area Description")]
	public class CustomArea : zalvevikCustomArea
	{
		//class shell for future use

		/// <summary>
		/// class constructor
		/// </summary>
		public CustomArea()
		{
		}
	}
}
