using System;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>Kinds of designable objects; a tree or toolbox shows the kinds its flags name.</summary>
    [Flags]
    public enum DesignableObjectCategories
    {
        NONE = 0,
        WORKFLOW = 0x1,
        States = 0x2,
        Tasks = 0x4,
        ACTION = 0x8,
        ACTION_BLOCK = 0x10,
        Variable = 0x20,
        ExternalVariable = 0x40,
        Flows = 0x80,
        FlowItems = 0x100,
        WorkflowGroup = WORKFLOW | FlowItems,
        /// <summary>The tree shows the objects but lets nobody rename, move or remove them in it (a variable list users may
        /// change still takes new variables from the tree's add menu).</summary>
        ReadonlyTree = 0x10000
    }
}
