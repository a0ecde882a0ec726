using System;
using System.Collections.Generic;
using PELMEDEX.Cafe.Interface.Commands;
using PELMEDEX.Cafe.Interface.Navigation;
using PELMEDEX.Cafe.Interface.Services;
using PELMEDEX.Client.Resources.BaseClasses;
using PELMEDEX.ProcessAutomation.ConfigLayer;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Base
{
    /// <summary>
    /// The definition of a flow-item kind (workflow, shared task, custom data type): its catalog category, its place on
    /// the New menu (sort order and shortcuts), the kinds of sub-objects it can hold, and its name rules, which add to the
    /// common rules that no flow item of the same category on the server has the name.
    /// </summary>
    public class RevisionedDesignableObjectDefinition : DesignableObjectDefinition, IRevisionedDesignableObjectDefinition
    {
        private static readonly Dictionary<FlowItemCategory, RevisionedDesignableObjectDefinition> _byCategory = new Dictionary<FlowItemCategory, RevisionedDesignableObjectDefinition>();

        private readonly FlowItemCategory _category;
        private readonly int _sortOrder;
        private readonly string _addShortcut;
        private readonly List<IDesignableObjectDefinition> _newableSubDefinitions = new List<IDesignableObjectDefinition>();

        public RevisionedDesignableObjectDefinition(FlowItemCategory category, Type sourceType, string displayTypeName, string pluralDisplayTypeName,
            ImageContainer imageContainer, int sortOrder, string newShortcut, string addShortcut, Type controllerType)
            : base(sourceType, DesignableObjectCategories.Flows | DesignableObjectCategories.FlowItems | (category == FlowItemCategory.WORKFLOW ? DesignableObjectCategories.WORKFLOW : DesignableObjectCategories.NONE),
                  category + "." + sourceType.Name, displayTypeName, pluralDisplayTypeName, string.Empty, imageContainer, controllerType)
        {
            _category = category;
            _sortOrder = sortOrder;
            NewShortcut = newShortcut;
            _addShortcut = addShortcut ?? string.Empty;
            lock (_byCategory)
            {
                if (!_byCategory.ContainsKey(category))
                {
                    _byCategory[category] = this;
                }
            }
        }

        /// <summary>The flow-item definition whose objects are of the class (null when no module defines one).</summary>
        public static explicit operator RevisionedDesignableObjectDefinition(Type sourceType)
        {
            return FindBySourceType(sourceType) as RevisionedDesignableObjectDefinition;
        }

        /// <summary>The definition of the flow-item kind of a catalog category (null when no module defines one).</summary>
        public static explicit operator RevisionedDesignableObjectDefinition(FlowItemCategory category)
        {
            RevisionedDesignableObjectDefinition definition;
            lock (_byCategory)
            {
                _byCategory.TryGetValue(category, out definition);
            }
            return definition;
        }

        public FlowItemCategory Category { get { return _category; } }
        public int SortOrder { get { return _sortOrder; } }
        public string AddShortcut { get { return _addShortcut; } }
        public List<IDesignableObjectDefinition> NewableSubDesignableObjectDefinitions { get { return _newableSubDefinitions; } }

        /// <summary>The kind's own commands (on the flow item's menu); the plain kind has none.</summary>
        public virtual ICommandItem[] AddCommands(ICommandManagerService cms)
        {
            return new ICommandItem[0];
        }

        /// <summary>Adds navigation items below a member's item for the kind's inner objects; the plain kind adds none.</summary>
        public virtual void AddNavItems(INavTreeItem rootNavItem, IWorkspace workspace, IWorkspaceMember parentMember)
        {
        }

        /// <summary>"Copy of X", then "Copy (2) of X", ..., the first that is a valid name not used on the server.</summary>
        public string GenerateUniqueCloneName(IRevisionedDesignableObject designableObject)
        {
            string baseName = designableObject.Name;
            for (int i = 1; ; i++)
            {
                string candidate = i == 1 ? "Copy of " + baseName : string.Format("Copy ({0}) of {1}", i, baseName);
                if (candidate.Length > NameRules.MaxLength)
                {
                    candidate = candidate.Substring(0, NameRules.MaxLength).TrimEnd();
                }
                NameValidationError error = NameValidationError.None;
                string message;
                if (IsValidName(candidate, ref error, out message))
                {
                    return candidate;
                }
            }
        }

        bool IRevisionedDesignableObjectDefinition.IsValidName(string name, out NameValidationError error, out string message)
        {
            error = NameValidationError.None;
            return IsValidName(name, ref error, out message);
        }

        public bool IsValidName(string name, ref NameValidationError error, out string message)
        {
            if (!NameRules.Check(name, out error, out message))
            {
                return false;
            }
            IFlowCache flowCache = ServicesManager.Get<IFlowCache>(false);
            if (flowCache != null && flowCache.DoesFlowItemExistWithName(_category, name))
            {
                error = NameValidationError.Duplicate;
                message = string.Format("A {0} named '{1}' already exists on the server.", DisplayTypeName, name);
                return false;
            }
            return true;
        }
    }
}
