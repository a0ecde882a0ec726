namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>A locale a flow can run in.</summary>
    public interface ILocale
    {
        string Id { get; }
        string LongDisplayName { get; }
    }
}
