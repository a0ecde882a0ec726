using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Forms.Main
{
    /// <summary>The scripts of a flow; their names are unique in it.</summary>
    public class ScriptList : BaseDesignableObjectList
    {
        public static DesignableObjectListContainer DEFAULT_DESIGNABLE_OBJECT_LIST_CONTAINER =
            new DesignableObjectListContainer(ScriptData.DESIGNABLE_OBJECT_DEFINITION);

        public ScriptList(IDesignableObject parent)
            : base(parent)
        {
            AreChildrenNamesUnique = true;
        }
    }
}
