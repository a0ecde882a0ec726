namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>An object that loads itself on demand (Initialize may be called again until it succeeds).</summary>
    public interface IInitializable
    {
        void Initialize();
        bool IsInitialized { get; }
    }
}
