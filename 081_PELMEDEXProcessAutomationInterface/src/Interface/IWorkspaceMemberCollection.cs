namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>Marks the workspace's list of members (no caller uses it through this interface).</summary>
    public interface IWorkspaceMemberCollection
    {
    }
}
