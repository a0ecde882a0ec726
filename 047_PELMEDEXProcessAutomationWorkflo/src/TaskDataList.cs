/*
 * Holds the tasks of a workflow and requires every child name to be unique. The static container
 * ties the list to TaskData's shared definition, and both constructors apply the same naming
 * settings through CommonConstructor.
 */
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    public class TaskDataList : BaseDesignableObjectList
    {
        public static DesignableObjectListContainer DEFAULT_DESIGNABLE_OBJECT_LIST_CONTAINER =
            new DesignableObjectListContainer(TaskData.DESIGNABLE_OBJECT_DEFINITION);

        public TaskDataList()
        {
            CommonConstructor();
        }

        public TaskDataList(WorkflowData parent)
            : base(parent)
        {
            CommonConstructor();
        }

        private void CommonConstructor()
        {
            AreChildrenNamesUnique = true;
            NameVerificationScope = UniqueNameVerificationScope.None;
        }
    }
}
