/*
 * Describes the task object type to the designer, giving its data type, singular and plural names,
 * icon and TaskController over TaskData. It also creates new tasks interactively.
 * CreateInstanceFromDefinition picks a parent list and shows NewDesignableObjectDialog against it.
 * It builds a TaskData from the entered name and description only when the dialog returns OK.
 */
using System.Windows.Forms;
using PELMEDEX.Client.Resources;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Workflow.Main.Properties;
using PELMEDEX.ProcessAutomation.Workspace;
namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    public class TaskDefinition : NavPaneDesignableObjectDefinition
    {
        #region public members

        #region constructors

        public TaskDefinition()
            : base(typeof(TaskData),
                DesignableObjectCategories.NONE,
                string.Empty,
                Resources.SubObjectType_Name_Task,
                Resources.SubObjectType_Plural_Name_Task,
                string.Empty,
                PELMEDEX.Client.Resources.ProcessAutomation.General.Task,
                typeof( TaskController<TaskData> ) )
        {
            // Lets existing tasks be dragged in the designer.
            IsDraggable = true;
        }

        #endregion

        public override IDesignableObject CreateInstanceFromDefinition(
            IRevisionedDesignableObject parent, 
            IDesignableObjectList parentList )
        {
            // With no list given, the workflow's task list is used. If the parent is not a
            // WorkflowData either, the dialog receives a null list.
            if (parentList==null)
            {
                var workflow = parent as WorkflowData;
                if (workflow!=null)
                {
                    parentList = workflow.TaskList;
                }
            }

            var newDesignableObjectDialog = new NewDesignableObjectDialog( this, parentList );

            if ( newDesignableObjectDialog.ShowDialog() ==
                DialogResult.OK )
            {
                return new TaskData( newDesignableObjectDialog.DisplayName,
                        newDesignableObjectDialog.Description );
            }
            // Cancel or any other dialog result yields null, meaning that no task was created.
            return null;
        }

        #endregion
    }
}
