namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>The catalog categories of flow items on the server.</summary>
    public enum FlowItemCategory
    {
        None,
        WORKFLOW,
        Commands,
        DataTypes
    }
}
