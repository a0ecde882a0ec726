namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>Which version of a flow item a workspace member opens.</summary>
    public enum FlowItemVersion
    {
        Latest,
        Published,
        Saved,
        CheckOutCheckedInVersion
    }
}
