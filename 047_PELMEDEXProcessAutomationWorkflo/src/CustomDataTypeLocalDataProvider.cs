/*
 * Provides the local variables of a custom data type. Each instance owns a VariableDataList as
 * Children, registered under the list's default container name, and points back to its
 * CustomDataTypeData as both DesignableObject and TopParent. The provider reports the type string
 * LocalCustomData, allows user modification, and takes its name from the definition's display type
 * name. One static definition describes CustomDataTypeData with no categories.
 */
using PELMEDEX.ProcessAutomation.Base;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.ProcessAutomation.Interface;
using Properties = PELMEDEX.ProcessAutomation.Workflow.Main.Properties;

using PELMEDEX.Client.Resources.BaseClasses;
using PELMEDEX.Client.Resources.ProcessAutomation;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    public class CustomDataTypeLocalDataProvider :  BaseDataProvider
    {
        #region Private Members
        private CustomDataTypeData _customDataType;
        /// <summary>
        /// Static, so a single definition object is shared by every instance of this provider.
        /// </summary>
        public static DesignableObjectDefinition DESIGNABLE_OBJECT_DEFINITION =
            new DesignableObjectDefinition(typeof(CustomDataTypeData), DesignableObjectCategories.NONE, string.Empty, Properties.Resources.ObjectType_Name_Custom_Data_Type,
                     string.Empty, string.Empty, null, null);

        #endregion

        #region Public Properties
        public CustomDataTypeData CustomDataType
        {
            set
            {
                // The reference comparison skips reassigning DesignableObject when the same object
                // is set again; setting null clears both.
                if (_customDataType != value)
                {
                    _customDataType = value;
                    DesignableObject = value;
                }
            }
            get
            {
                return _customDataType;
            }
        }
        public override string ProviderType
        {
            get
            {
                return "LocalCustomData";
            }
        }
        public override bool IsUserModifiable
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Constructors

        private void CommonConstructor()
        {
            Children = new VariableDataList(this);
            AddObjectListContainer(VariableDataList.DEFAULT_DESIGNABLE_OBJECT_LIST_CONTAINER, Children);

        }

        public CustomDataTypeLocalDataProvider()
        {
            CommonConstructor();
        }

        public CustomDataTypeLocalDataProvider(CustomDataTypeData customDataType)
        {
            // CommonConstructor runs first, so the variable list is in place before
            // DesignableObject is set.
            CommonConstructor();
            CustomDataType = customDataType;
        }

        #endregion

        #region Validation Methods
        protected override void InternalValidate(IValidationResults validationResults)
        {
        }

        #endregion

        #region IProvideData implementation
        public override IRevisionedDesignableObject TopParent
        {
            get
            {
                return CustomDataType;
            }
        }

        public override string DataProviderName
        {
            get
            {
                // Uses the provider's definition, not the custom data type's own name.
                return Definition.DisplayTypeName;
            }
        }

        #endregion
    }

}
