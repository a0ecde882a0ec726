/*
 * Holds a custom data type as a revisioned designable object, serialized under the XML name
 * CustomDataType with its description as an attribute. Setting Name or Description also copies the
 * value into the definition's display type name or description, which keeps the two in step. Both
 * constructors clear Children. InitializeDesignTime seeds an empty CustomDataType entry when
 * CustomTypeList is empty, then runs the base initialisation. CreateReference wraps this object in
 * a CustomDataTypeReference.
 */
using PELMEDEX.ProcessAutomation.Base;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.Client.Resources.ProcessAutomation;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    [DoXmlAttribute("Description", "description")]
    [DoXmlName("CustomDataType")]
    public class CustomDataTypeData : RevisionedDesignableObject, IReferenceable
    {
        //---------------Constructors-----------------------
        #region Constructors

        private void CommonConstructor()
        {
            Children = null;                //Custom Data Types don't permit children
        }

        public CustomDataTypeData()
            : base(DesignableObjectIdType.FlowItem)
        {
            CommonConstructor();
        }

        public CustomDataTypeData(string name, string description)
            : base(DesignableObjectIdType.FlowItem, name, description)
        {
            CommonConstructor();
        }

        #endregion

        #region Validation Methods
        protected override void InternalValidate(IValidationResults validationResults)
        {
        }

        #endregion

        #region Public Properties.
        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                // Definition is written first, then the base value, and both receive the same
                // string.
                Definition.DisplayTypeName = value;
                base.Name = value;
            }
        }

        public override string Description
        {
            get
            {
                return base.Description;
            }
            set
            {
                Definition.DisplayTypeDescription = value;
                base.Description = value;
            }
        }

        #endregion

        #region Public Methods.

        public override void InitializeDesignTime()
        {
            // Guarantees at least one entry, since CustomDataTypeView reads
            // CustomTypeList[0].Children when its view is created.
            if (CustomTypeList.Count == 0)
            {
                // The design time has no custom types
                CustomDataType cdt = new CustomDataType();
                CustomTypeList.Add(cdt);
                cdt.Name = string.Empty;
            }
            base.InitializeDesignTime();
        }

        public IDesignableObjectReference CreateReference()
        {
            return new CustomDataTypeReference(this);
        }

        #endregion

    }

}
