namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>Marks the workspace that carries out the flow commands (no caller uses it through this interface).</summary>
    public interface IWorkspaceOps
    {
    }
}
