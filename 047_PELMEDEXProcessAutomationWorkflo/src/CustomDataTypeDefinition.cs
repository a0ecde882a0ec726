/*
 * Registers custom data types in the data types category, tying CustomDataTypeData to
 * CustomDataTypeController along with resource names, an icon, the value 300 and new/add
 * shortcuts. New instances are created through a dialog.
 */
using System.Windows.Forms;
using PELMEDEX.ProcessAutomation.Base;
using PELMEDEX.ProcessAutomation.ConfigLayer;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Workspace;
using Properties = PELMEDEX.ProcessAutomation.Workflow.Main.Properties;
using PELMEDEX.Client.Resources.BaseClasses;
using PELMEDEX.Client.Resources.ProcessAutomation;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    public class CustomDataTypeDefinition : RevisionedDesignableObjectDefinition
    {
        public CustomDataTypeDefinition()
            : base(FlowItemCategory.DataTypes, typeof (CustomDataTypeData), Properties.Resources.ObjectType_Name_Custom_Data_Type,
            Properties.Resources.ObjectType_Plural_Name_Custom_Data_Types, PELMEDEX.Client.Resources.ProcessAutomation.DataTypes.CustomDataType, 300, Properties.Resources.ObjectType_ShortCut_CustomDataType_New, Properties.Resources.ObjectType_ShortCut_CustomDataType_Add,
              typeof(CustomDataTypeController))
        {
        }

        public override IDesignableObject CreateInstanceFromDefinition(IRevisionedDesignableObject parent, IDesignableObjectList parentList)
        {
            // The dialog is shown for the target list. OK yields a CustomDataTypeData built from
            // the entered display name and description, and any other result returns null, so
            // callers must treat null as no object created.
            NewDesignableObjectDialog dialogDefinition = new NewDesignableObjectDialog(this, parentList);

            if (dialogDefinition.ShowDialog() == DialogResult.OK)
            {
                return new CustomDataTypeData(dialogDefinition.DisplayName, dialogDefinition.Description);
            }
            
            return null;
        }

    }

}
