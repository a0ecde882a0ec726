/*
 * Represents a reference to another designable object, created by
 * CustomDataTypeData.CreateReference. Its configuration details show the definition's display type
 * name. Design-time initialisation adds an editable Name property to the property list the base
 * class builds.
 */
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.ProcessAutomation.Interface;

using System.Windows.Forms;
using PELMEDEX.ProcessAutomation.Base;
using PELMEDEX.ProcessAutomation.ConfigLayer;
using PELMEDEX.ProcessAutomation.Workspace;
using Properties = PELMEDEX.ProcessAutomation.Workflow.Main.Properties;

using PELMEDEX.Client.Resources.BaseClasses;
using PELMEDEX.Client.Resources.ProcessAutomation;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    public class CustomDataTypeReference : BaseDesignableObjectReference
    {
        #region Constructors
        public CustomDataTypeReference(IDesignableObject referencedDesignableObject)
            :base(referencedDesignableObject)
        {
        }

        #endregion

        #region BaseDesignableObjectReference implementation

        public override string ConfigurationDetails
        {
            get 
            { 
                return Definition.DisplayTypeName; 
            }
        }

        public override void InitializeDesignTime()
        {
            base.InitializeDesignTime();
            // Runs after base initialisation, so this entry follows whatever the base placed in
            // _properties. The setter converts any incoming object to a string with
            // BaseDataType.ObjectToString before storing it as Name.
            _properties.Add(new PropertyProxy(
                    "Name",
                    Properties.Resources.Property_Name,
                    typeof (string),
                    () => { return Name; },
                    delegate(object obj) { Name = BaseDataType.ObjectToString(obj); }, false));
        }
        #endregion
    }
}
