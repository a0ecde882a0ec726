/*
 * Declares the DateTime variable kind, which reports "DateTime" as its type name and "xs:dateTime"
 * as its XML schema type and otherwise adds nothing to BaseDataType.
 */
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.DataTypes
{
    /// <summary>A variable of type DateTime (XML schema type xs:dateTime).</summary>
    public class DateTimeDataType : BaseDataType
    {
        public DateTimeDataType()
        {
        }

        /// <summary>
        /// Passes parent list, name, id and read-only flag unchanged to BaseDataType.
        /// </summary>
        public DateTimeDataType(IDesignableObjectList parent, string name, string id, bool isReadOnly)
            : base(parent, name, id, isReadOnly)
        {
        }

        public override string TypeName { get { return "DateTime"; } }

        public override string XsdTypeName { get { return "xs:dateTime"; } }
    }
}
