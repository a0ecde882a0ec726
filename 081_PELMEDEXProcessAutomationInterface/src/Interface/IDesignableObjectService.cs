using System.Collections.ObjectModel;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>The kinds of designable objects the loaded designer modules define, found when the designer loads.</summary>
    public interface IDesignableObjectService
    {
        /// <summary>Finds the definitions in the loaded modules and registers them.</summary>
        void LoadDesignableObjects();
        IDesignableObjectDefinition GetDefinitionById(string id);
        IRevisionedDesignableObjectDefinition GetRevisionedDefinitionById(string id);
        /// <summary>The flow-item definitions whose categories meet the given ones, by sort order.</summary>
        ReadOnlyCollection<IRevisionedDesignableObjectDefinition> GetRevisionedDefinitionByCategory(DesignableObjectCategories categories);
    }
}
