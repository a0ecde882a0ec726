/*
 * Declares the UserQueue variable kind, whose type name is "UserQueue" but whose XML schema type
 * is plain "xs:string", the same as StringDataType's.
 */
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.DataTypes
{
    /// <summary>A variable of type UserQueue (XML schema type xs:string).</summary>
    public class UserQueueDataType : BaseDataType
    {
        public UserQueueDataType()
        {
        }

        /// <summary>
        /// Passes parent list, name, id and read-only flag unchanged to BaseDataType.
        /// </summary>
        public UserQueueDataType(IDesignableObjectList parent, string name, string id, bool isReadOnly)
            : base(parent, name, id, isReadOnly)
        {
        }

        public override string TypeName { get { return "UserQueue"; } }

        public override string XsdTypeName { get { return "xs:string"; } }
    }
}
