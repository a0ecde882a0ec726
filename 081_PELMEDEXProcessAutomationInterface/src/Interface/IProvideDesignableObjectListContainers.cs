using System.Collections.Generic;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>An object that holds one list per kind of child (a workflow's states, tasks, scripts, ...).</summary>
    public interface IProvideDesignableObjectListContainers
    {
        IList<IDesignableObjectListContainer> ObjectListContainers { get; }
        IDesignableObjectList GetObjectListForContainer(IDesignableObjectDefinition childDefinition);
        IDesignableObjectList GetObjectListForContainer(IDesignableObject designableObject);
        IDesignableObjectListContainer GetContainerForObjectList(IDesignableObjectList list);
    }
}
