using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>Names the kind of child that one of an object's lists holds (its definition).</summary>
    public class DesignableObjectListContainer : IDesignableObjectListContainer
    {
        public DesignableObjectListContainer(IDesignableObjectDefinition definition)
        {
            Definition = definition;
        }

        public IDesignableObjectDefinition Definition { get; private set; }
    }
}
