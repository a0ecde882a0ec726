/*
 * Declares the Time variable kind, which reports "Time" as its type name and "xs:time" as its XML
 * schema type and otherwise adds nothing to BaseDataType.
 */
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.DataTypes
{
    /// <summary>A variable of type Time (XML schema type xs:time).</summary>
    public class TimeDataType : BaseDataType
    {
        public TimeDataType()
        {
        }

        /// <summary>
        /// Passes parent list, name, id and read-only flag unchanged to BaseDataType.
        /// </summary>
        public TimeDataType(IDesignableObjectList parent, string name, string id, bool isReadOnly)
            : base(parent, name, id, isReadOnly)
        {
        }

        public override string TypeName { get { return "Time"; } }

        public override string XsdTypeName { get { return "xs:time"; } }
    }
}
