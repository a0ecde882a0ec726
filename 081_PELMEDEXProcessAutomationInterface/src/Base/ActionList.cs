using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Base
{
    /// <summary>The ordered actions of a state or a task.</summary>
    public class ActionList : BaseDesignableObjectList
    {
        /// <summary>The kind "action": any object that counts as an action or an action block.</summary>
        public static readonly DesignableObjectDefinition ACTION_DEFINITION =
            new DesignableObjectDefinition(typeof(IDesignableObject), DesignableObjectCategories.ACTION | DesignableObjectCategories.ACTION_BLOCK,
                "Action", "Action", "Actions", string.Empty, null, null);

        public static DesignableObjectListContainer DEFAULT_DESIGNABLE_OBJECT_LIST_CONTAINER = new DesignableObjectListContainer(ACTION_DEFINITION);

        public ActionList(IDesignableObject parent)
            : base(parent)
        {
        }
    }
}
