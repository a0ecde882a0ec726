/*
 * Boolean variable type that supplies its display type name and its XML schema type name.
 */
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.DataTypes
{
    /// <summary>A variable of type Boolean (XML schema type xs:boolean).</summary>
    public class BooleanDataType : BaseDataType
    {
        public BooleanDataType()
        {
        }

        /// <summary>
        /// Passes the parent list, name, id and read-only flag straight to the base.
        /// </summary>
        public BooleanDataType(IDesignableObjectList parent, string name, string id, bool isReadOnly)
            : base(parent, name, id, isReadOnly)
        {
        }

        public override string TypeName { get { return "Boolean"; } }

        public override string XsdTypeName { get { return "xs:boolean"; } }
    }
}
