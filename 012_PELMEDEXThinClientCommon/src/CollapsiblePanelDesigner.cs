/*
 * Design-time designer that removes the IsCollapsed, BorderStyle and Size entries from the
 * property set the designer exposes for its control.
 */
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PELMEDEX.ThinClient.Common
{
    public class CollapsiblePanelDesigner : ControlDesigner
    {
        public CollapsiblePanelDesigner()
        {
        }

        protected override void PreFilterProperties(IDictionary properties)
        {
            properties.Remove("IsCollapsed");
            properties.Remove("BorderStyle");
            properties.Remove("Size");
        }
    }
}
