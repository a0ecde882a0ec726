using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.DataTypes
{
    /// <summary>A data type the user defines (a custom data type flow item holds one); its values are text in the runtime.</summary>
    public class CustomDataType : BaseDataType
    {
        public CustomDataType()
        {
        }

        public CustomDataType(IDesignableObjectList parent, string name, string id, bool isReadOnly)
            : base(parent, name, id, isReadOnly)
        {
        }

        public override string TypeName { get { return string.IsNullOrEmpty(Name) ? "Custom" : Name; } }

        public override string XsdTypeName { get { return "xs:string"; } }
    }
}
