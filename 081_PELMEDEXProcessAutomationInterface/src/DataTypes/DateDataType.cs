/*
 * Declares the Date variable kind, which reports "Date" as its type name and "xs:date" as its XML
 * schema type and otherwise adds nothing to BaseDataType.
 */
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.DataTypes
{
    /// <summary>A variable of type Date (XML schema type xs:date).</summary>
    public class DateDataType : BaseDataType
    {
        public DateDataType()
        {
        }

        /// <summary>
        /// Passes parent list, name, id and read-only flag unchanged to BaseDataType.
        /// </summary>
        public DateDataType(IDesignableObjectList parent, string name, string id, bool isReadOnly)
            : base(parent, name, id, isReadOnly)
        {
        }

        public override string TypeName { get { return "Date"; } }

        public override string XsdTypeName { get { return "xs:date"; } }
    }
}
