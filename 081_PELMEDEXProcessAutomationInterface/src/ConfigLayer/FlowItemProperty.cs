namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>The properties of a flow item a change can touch.</summary>
    public enum FlowItemProperty
    {
        DisplayName,
        Description,
        LockedUser,
        LockedAsOf,
        SavedVersion,
        CheckedInVersion,
        PublishedVersion,
        PublishedActive,
        IsDeleted,
        DirtyType
    }
}
