namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>
    /// The outcome of a catalog request. Success answers whole requests (workspace, versioned get), NoError the
    /// operation on one flow item.
    /// </summary>
    public enum ConfigStatus
    {
        Success,
        NoError,
        Failed,
        NotConnected,
        NotFound,
        Deleted,
        RevisionExists,
        FlowItemHasNotBeenDeleted,
        FlowItemAlreadyDeleted,
        FlowItemLockedByAnotherUser,
        NoSavedVersionToLock,
        NoItemMatchesVersionKeys,
        WorkspaceLockedByAnotherComputer,
        NotSupported
    }
}
