/*
 * Supplies the designer action view with the Children of the controller's current designable
 * object.
 */
using PELMEDEX.ProcessAutomation.ActionDisplay;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    public class StateView : DesignerActionView
    {
        public override IDesignableObjectList GetData()
        {
            return Controller.DesignableObject.Children;
        }

    }
}
