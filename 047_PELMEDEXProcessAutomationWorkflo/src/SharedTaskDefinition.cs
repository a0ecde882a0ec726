/*
 * Registers shared tasks in the commands category, linking SharedTaskData to a TaskController
 * specialised for it, with resource names, a task icon, the value 200 and new/add shortcuts. New
 * instances are created through the new-object dialog.
 */
using System.Windows.Forms;
using PELMEDEX.ProcessAutomation.Base;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Workspace;
using Properties = PELMEDEX.ProcessAutomation.Workflow.Main.Properties;
// using PELMEDEX.ProcessAutomation.Interface.WorkflowDesigner;  // binds nothing in the tree
using PELMEDEX.ProcessAutomation.ConfigLayer;


namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    public class SharedTaskDefinition : RevisionedDesignableObjectDefinition
    {
        public SharedTaskDefinition()
            : base(FlowItemCategory.Commands, typeof(SharedTaskData), Properties.Resources.ObjectType_Name_Shared_Task,
        Properties.Resources.ObjectType_Plural_Name_Shared_Tasks, PELMEDEX.Client.Resources.ProcessAutomation.General.Task, 200,
        Properties.Resources.ObjectType_ShortCut_SharedTask_New, Properties.Resources.ObjectType_ShortCut_SharedTask_Add,
             typeof(TaskController<SharedTaskData>))
        {
        }

        public override IDesignableObject CreateInstanceFromDefinition(IRevisionedDesignableObject parent, IDesignableObjectList parentList)
        {
            // The dialog receives the target list. On OK a SharedTaskData is built from the
            // entered name and description; any other dialog result returns null and creates
            // nothing.
            NewDesignableObjectDialog dialogDefinition = new NewDesignableObjectDialog(this, parentList);
           
            if(dialogDefinition.ShowDialog() == DialogResult.OK)
            {
                return new SharedTaskData(dialogDefinition.DisplayName, dialogDefinition.Description);
            }
            
            return null;
        }
    }
}
