/*
 * Describes the state object type to the designer, giving its data type, singular and plural
 * names, icon and StateController. It also creates new states interactively.
 * CreateInstanceFromDefinition picks a parent list and shows NewDesignableObjectDialog against it.
 * It builds a StateData from the entered name and description only when the dialog returns OK.
 */
using System.Windows.Forms;
using PELMEDEX.Client.Resources;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Workflow.Main.Properties;
using PELMEDEX.ProcessAutomation.Workspace;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    public class StateDefinition : NavPaneDesignableObjectDefinition
    {
        #region public members

        #region constructors
        public StateDefinition()
            : base(typeof(StateData),
                DesignableObjectCategories.NONE, 
                string.Empty,
                Resources.SubObjectType_Name_State,
                Resources.SubObjectType_Plural_Name_State,
                string.Empty,
                PELMEDEX.Client.Resources.ProcessAutomation.General.State,
                typeof( StateController ) )
        {
            // Lets existing states be dragged in the designer.
            IsDraggable = true;
        }
        #endregion

        public override IDesignableObject CreateInstanceFromDefinition(
            IRevisionedDesignableObject parent, 
            IDesignableObjectList parentList )
        {
            // With no list given, the workflow's own state list is used. If the parent is not a
            // WorkflowData either, the dialog receives a null list.
            if (parentList==null)
            {
                var workflow = parent as WorkflowData;
                if (workflow!=null)
                {
                    parentList = workflow.StateList;
                }
            }

            var newDesignableObjectDialog = new NewDesignableObjectDialog( this, parentList );

            if ( newDesignableObjectDialog.ShowDialog() ==
                DialogResult.OK )
            {
                return new StateData( newDesignableObjectDialog.DisplayName,
                        newDesignableObjectDialog.Description );
            }
            // Cancel or any other dialog result yields null, meaning that no state was created.
            return null;
        }

        #endregion
    }
}
