using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>One section of a designable-object tree: a title and the list whose items it shows.</summary>
    public class DesignableObjectTreeViewSection
    {
        public DesignableObjectTreeViewSection(string name, IDesignableObjectList list)
        {
            Name = name ?? string.Empty;
            List = list;
        }

        public string Name { get; private set; }
        public IDesignableObjectList List { get; private set; }
    }
}
