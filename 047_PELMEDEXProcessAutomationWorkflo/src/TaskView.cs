/*
 * Supplies a task designer action view with the task's Children. It returns null when the
 * controller's object is missing or is not a T.
 */
using PELMEDEX.ProcessAutomation.ActionDisplay;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    public class TaskView<T> : DesignerActionView where T:TaskData
    {
        public override IDesignableObjectList GetData()
        {
            var data = Controller.DesignableObject as T;
            if (data == null)
            {
                return null;
            }

            return data.Children;
        }

    }
}
