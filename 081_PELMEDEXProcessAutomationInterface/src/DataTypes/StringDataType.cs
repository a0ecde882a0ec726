/*
 * Declares the String variable kind, which reports "String" as its type name and "xs:string" as
 * its XML schema type and otherwise adds nothing to BaseDataType.
 */
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.DataTypes
{
    /// <summary>A variable of type String (XML schema type xs:string).</summary>
    public class StringDataType : BaseDataType
    {
        public StringDataType()
        {
        }

        /// <summary>
        /// Passes parent list, name, id and read-only flag unchanged to BaseDataType.
        /// </summary>
        public StringDataType(IDesignableObjectList parent, string name, string id, bool isReadOnly)
            : base(parent, name, id, isReadOnly)
        {
        }

        public override string TypeName { get { return "String"; } }

        public override string XsdTypeName { get { return "xs:string"; } }
    }
}
