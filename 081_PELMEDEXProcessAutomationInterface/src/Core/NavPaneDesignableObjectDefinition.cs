using System;
using PELMEDEX.Client.Resources.BaseClasses;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>The definition of a kind of object that the navigation tree lists under its flow item (states, tasks, ...).</summary>
    public class NavPaneDesignableObjectDefinition : DesignableObjectDefinition, INavPaneDesignableObjectDefinition
    {
        public NavPaneDesignableObjectDefinition(Type sourceType, DesignableObjectCategories categories, string id, string displayTypeName,
            string pluralDisplayTypeName, string displayTypeDescription, ImageContainer imageContainer, Type controllerType)
            : base(sourceType, categories, id, displayTypeName, pluralDisplayTypeName, displayTypeDescription, imageContainer, controllerType)
        {
        }
    }
}
