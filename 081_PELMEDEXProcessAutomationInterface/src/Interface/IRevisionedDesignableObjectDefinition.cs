/*
 * Defines what a top-level item kind must supply: its catalog category, sort order, add shortcut,
 * the sub-object kinds it can create, its commands and navigation entries, unique clone names and
 * a name check.
 */
using System.Collections.Generic;
using PELMEDEX.Cafe.Interface.Commands;
using PELMEDEX.Cafe.Interface.Navigation;
using PELMEDEX.ProcessAutomation.ConfigLayer;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>The definition of a top-level (flow item) kind: its catalog category, menu order and commands.</summary>
    public interface IRevisionedDesignableObjectDefinition : IDesignableObjectDefinition
    {
        FlowItemCategory Category { get; }
        int SortOrder { get; }
        string AddShortcut { get; }
        List<IDesignableObjectDefinition> NewableSubDesignableObjectDefinitions { get; }

        ICommandItem[] AddCommands(ICommandManagerService cms);
        void AddNavItems(INavTreeItem rootNavItem, IWorkspace workspace, IWorkspaceMember parentMember);
        string GenerateUniqueCloneName(IRevisionedDesignableObject designableObject);
        /// <summary>
        /// Reports failure through out parameters, a NameValidationError kind plus a message, in
        /// the same shape as NameRules.Check.
        /// </summary>
        bool IsValidName(string name, out NameValidationError error, out string message);
    }
}
