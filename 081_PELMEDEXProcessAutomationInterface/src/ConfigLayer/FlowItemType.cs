namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>The kinds of items the configuration layer stores for the designer.</summary>
    public enum FlowItemType
    {
        Flow,
        Workspace
    }
}
