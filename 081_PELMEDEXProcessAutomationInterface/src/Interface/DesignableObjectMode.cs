namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>Whether an object is being designed (Build) or runs (Runtime, read-only).</summary>
    public enum DesignableObjectMode
    {
        Build,
        Runtime
    }
}
