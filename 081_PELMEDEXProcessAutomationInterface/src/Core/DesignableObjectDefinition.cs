using System;
using System.Collections.Generic;
using PELMEDEX.Cafe.Interface.Commands;
using PELMEDEX.Client.Resources.BaseClasses;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>
    /// Describes one kind of designable object. Every definition made is registered by its source type, so that an
    /// object whose class has no static definition finds its kind (BaseDesignableObject.Definition).
    /// </summary>
    public class DesignableObjectDefinition : IDesignableObjectDefinition
    {
        private static readonly Dictionary<Type, DesignableObjectDefinition> _bySourceType = new Dictionary<Type, DesignableObjectDefinition>();

        private readonly Type _sourceType;
        private readonly DesignableObjectCategories _categories;
        private readonly string _id;
        private string _displayTypeName;
        private readonly string _pluralDisplayTypeName;
        private string _displayTypeDescription;
        private string _newShortcut = string.Empty;
        private readonly ImageContainer _imageContainer;
        private readonly Type _controllerType;
        private bool _isDraggable;

        /// <param name="sourceType">The class of the objects of this kind.</param>
        /// <param name="categories">The kinds the object counts as in trees and toolboxes.</param>
        /// <param name="id">The kind's id; empty takes the source type's full name.</param>
        /// <param name="displayTypeName">The kind's name as the user sees it.</param>
        /// <param name="pluralDisplayTypeName">The plural of the name.</param>
        /// <param name="displayTypeDescription">A description of the kind.</param>
        /// <param name="imageContainer">The kind's image.</param>
        /// <param name="controllerType">The designer controller that edits an object of this kind, or null.</param>
        public DesignableObjectDefinition(Type sourceType, DesignableObjectCategories categories, string id, string displayTypeName,
            string pluralDisplayTypeName, string displayTypeDescription, ImageContainer imageContainer, Type controllerType)
        {
            _sourceType = sourceType;
            _categories = categories;
            _id = string.IsNullOrEmpty(id) ? sourceType.FullName : id;
            _displayTypeName = displayTypeName ?? string.Empty;
            _pluralDisplayTypeName = pluralDisplayTypeName ?? string.Empty;
            _displayTypeDescription = displayTypeDescription ?? string.Empty;
            _imageContainer = imageContainer;
            _controllerType = controllerType;
            lock (_bySourceType)
            {
                DesignableObjectDefinition existing;
                // A revisioned (flow item) definition is the main one of its type; it replaces a plain one.
                if (!_bySourceType.TryGetValue(sourceType, out existing) || (!(existing is IRevisionedDesignableObjectDefinition) && this is IRevisionedDesignableObjectDefinition))
                {
                    _bySourceType[sourceType] = this;
                }
            }
        }

        public static DesignableObjectDefinition FindBySourceType(Type sourceType)
        {
            DesignableObjectDefinition definition;
            lock (_bySourceType)
            {
                _bySourceType.TryGetValue(sourceType, out definition);
            }
            return definition;
        }

        /// <summary>A copy of this definition that one object can rename without renaming the kind.</summary>
        public DesignableObjectDefinition CloneDefinition()
        {
            return (DesignableObjectDefinition)MemberwiseClone();
        }

        public string Id { get { return _id; } }
        public Type SourceType { get { return _sourceType; } }
        public DesignableObjectCategories Categories { get { return _categories; } }

        public string DisplayTypeName
        {
            get { return _displayTypeName; }
            set { _displayTypeName = value ?? string.Empty; }
        }

        public string PluralDisplayTypeName { get { return _pluralDisplayTypeName; } }

        public string DisplayTypeDescription
        {
            get { return _displayTypeDescription; }
            set { _displayTypeDescription = value ?? string.Empty; }
        }

        public string NewShortcut
        {
            get { return _newShortcut; }
            set { _newShortcut = value ?? string.Empty; }
        }

        public ImageContainer ImageContainer { get { return _imageContainer; } }

        public bool IsDraggable
        {
            get { return _isDraggable; }
            set { _isDraggable = value; }
        }

        public Type ControllerType { get { return _controllerType; } }

        public IDesignerController GetController()
        {
            return _controllerType != null ? Activator.CreateInstance(_controllerType) as IDesignerController : null;
        }

        /// <summary>Makes a new object of the kind with its parameterless constructor; kinds that ask the user override it.</summary>
        public virtual IDesignableObject CreateInstanceFromDefinition(IRevisionedDesignableObject parent, IDesignableObjectList parentList)
        {
            return Activator.CreateInstance(_sourceType) as IDesignableObject;
        }

        /// <summary>
        /// Makes a new object of the kind without asking the user: by its parameterless constructor, named after the kind
        /// and numbered so that the list accepts the name.
        /// </summary>
        public virtual IDesignableObject CreateInstanceFromDefinitionSuppressUI(IRevisionedDesignableObject parent, IDesignableObjectList parentList)
        {
            IDesignableObject created = Activator.CreateInstance(_sourceType) as IDesignableObject;
            if (created != null)
            {
                for (int i = 1; i < 10000; i++)
                {
                    string name = _displayTypeName + i;
                    NameValidationError error;
                    string message;
                    if (parentList == null || parentList.IsValidName(name, out error, out message))
                    {
                        created.Name = name;
                        break;
                    }
                }
            }
            return created;
        }

        /// <summary>Puts the kind's commands on an object's context menu; the plain kind has none.</summary>
        public virtual void AddContextMenuCommands(ICommandManagerService cms, IMenuBarSiteItem siteItem)
        {
        }

        public override string ToString()
        {
            return _displayTypeName;
        }
    }
}
