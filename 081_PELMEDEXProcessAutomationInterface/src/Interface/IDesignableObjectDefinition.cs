using System;
using PELMEDEX.Cafe.Interface.Commands;
using PELMEDEX.Client.Resources.BaseClasses;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>Describes one kind of designable object: its names, image, the controller that edits it, how to make one.</summary>
    public interface IDesignableObjectDefinition
    {
        string Id { get; }
        Type SourceType { get; }
        DesignableObjectCategories Categories { get; }
        string DisplayTypeName { get; set; }
        string PluralDisplayTypeName { get; }
        string DisplayTypeDescription { get; set; }
        string NewShortcut { get; set; }
        ImageContainer ImageContainer { get; }
        bool IsDraggable { get; set; }
        Type ControllerType { get; }

        /// <summary>A new controller of ControllerType, or null if the kind has none.</summary>
        IDesignerController GetController();

        /// <summary>Makes a new object of this kind (asking the user for its name); null when cancelled.</summary>
        IDesignableObject CreateInstanceFromDefinition(IRevisionedDesignableObject parent, IDesignableObjectList parentList);

        /// <summary>Makes a new object of this kind without asking the user (default name).</summary>
        IDesignableObject CreateInstanceFromDefinitionSuppressUI(IRevisionedDesignableObject parent, IDesignableObjectList parentList);

        void AddContextMenuCommands(ICommandManagerService cms, IMenuBarSiteItem siteItem);
    }
}
