/*
 * Configures the designer tab for a workflow's local data provider shown in SchemaView. It
 * provides a fixed resource label, a tooltip formatted with the provider's name, task categories
 * combined with ReadonlyTree, and no separate tree view.
 */
using Microsoft.Practices.CompositeUI.Commands;
using PELMEDEX.ProcessAutomation.Base;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Workspace;
using Properties = PELMEDEX.ProcessAutomation.Workflow.Main.Properties;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    public class SchemaController : DesignerController<WorkflowLocalDataProvider, SchemaView>
    {
        public SchemaController()
        {
        }


        #region DesignerController implementation

        public override string TabLabel
        {
            get
            {
                return Properties.Resources.Data_MDI_Tab_Label;
            }
        }

        public override string TabDescription
        {
            get
            {
                // Unlike the label, which never changes, the tooltip shows the provider's current
                // Name.
                return string.Format(Properties.Resources.Data_MDI_Tab_Tooltip, Data.Name);
            }
        }

        public override DesignableObjectCategories TabDataType
        {
            get
            {
                return DesignableObjectCategories.Tasks | DesignableObjectCategories.ReadonlyTree;              // Allow operator to select anything in tasks
            }
        }

        public override TreeDesignerView TabDataView
        {
            get
            {
                // SchemaView builds its own tree and reads TabDataType for it in OnLoad.
                return null;
            }
        }
        #endregion
    }

}
