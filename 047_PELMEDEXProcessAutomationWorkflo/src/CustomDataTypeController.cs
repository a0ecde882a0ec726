/*
 * Supplies the designer tab text and tree settings for editing a CustomDataTypeData in a
 * CustomDataTypeView, which the generic DesignerController base pairs together. The label and
 * tooltip are formatted from resource templates using the data's current name and description, so
 * they follow renames.
 */
using Microsoft.Practices.CompositeUI.Commands;
using PELMEDEX.ProcessAutomation.Base;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Workspace;
using Properties = PELMEDEX.ProcessAutomation.Workflow.Main.Properties;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    public class CustomDataTypeController : DesignerController<CustomDataTypeData, CustomDataTypeView>
    {
        public CustomDataTypeController()
        {
        }


        #region DesignerController implementation

        public override string TabLabel
        {
            get
            {
                return string.Format(Properties.Resources.Custom_Data_Type_MDI_Tab_Label, Data.Name);
            }
        }

        public override string TabDescription
        {
            get
            {
                return string.Format(Properties.Resources.Custom_Data_Type_MDI_Tab_Tooltip, Data.Name, Data.Description);
            }
        }

        public override DesignableObjectCategories TabDataType
        {
            get
            {
                // Both flag bits are set together with bitwise OR; the existing comment covers the
                // Tasks part.
                return DesignableObjectCategories.Tasks | DesignableObjectCategories.ReadonlyTree;              // Allow operator to select anything in tasks
            }
        }

        public override TreeDesignerView TabDataView
        {
            get
            {
                // Returning null means this controller supplies no extra tree view, and
                // CustomDataTypeView builds its own tree in OnViewCreated.
                return null;
            }
        }
        #endregion

    }
}
