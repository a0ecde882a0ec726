/*
 * Keeps variables in a designable object list that requires unique child names, and finds them by
 * id with linear scans.
 */
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.DataTypes
{
    /// <summary>A list of variables; their names are unique in it.</summary>
    public class VariableDataList : BaseDesignableObjectList, IDataTypeList
    {
        /// <summary>The container of variables (any data type).</summary>
        public static DesignableObjectListContainer DEFAULT_DESIGNABLE_OBJECT_LIST_CONTAINER =
            new DesignableObjectListContainer(BaseDataType.DESIGNABLE_OBJECT_DEFINITION);

        public VariableDataList(IDesignableObject parent)
            : base(parent)
        {
            AreChildrenNamesUnique = true;
        }

        /// <summary>
        /// Returns the position of the first item whose Id equals id by ordinal string comparison,
        /// or -1 when none does, which includes an empty list.
        /// </summary>
        public int IndexOf(string id)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Id == id)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the first item with a matching Id cast with as, so the result is null both when
        /// no id matches and when the match is not an IDataType.
        /// </summary>
        public IDataType FindById(string id)
        {
            foreach (IDesignableObject item in this)
            {
                if (item.Id == id)
                {
                    return item as IDataType;
                }
            }
            return null;
        }
    }
}
