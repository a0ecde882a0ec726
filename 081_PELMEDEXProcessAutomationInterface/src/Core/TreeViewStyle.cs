namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>How a designable-object tree shows its items: with details (type beside the name), or as a navigation tree.</summary>
    public enum TreeViewStyle
    {
        Detail,
        NavigationTreePlusSelectedSolution
    }
}
