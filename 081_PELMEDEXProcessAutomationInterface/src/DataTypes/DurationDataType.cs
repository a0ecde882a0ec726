/*
 * Declares the Duration variable kind, which reports "Duration" as its type name and "xs:duration"
 * as its XML schema type and otherwise adds nothing to BaseDataType.
 */
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.DataTypes
{
    /// <summary>A variable of type Duration (XML schema type xs:duration).</summary>
    public class DurationDataType : BaseDataType
    {
        public DurationDataType()
        {
        }

        /// <summary>
        /// Passes parent list, name, id and read-only flag unchanged to BaseDataType.
        /// </summary>
        public DurationDataType(IDesignableObjectList parent, string name, string id, bool isReadOnly)
            : base(parent, name, id, isReadOnly)
        {
        }

        public override string TypeName { get { return "Duration"; } }

        public override string XsdTypeName { get { return "xs:duration"; } }
    }
}
