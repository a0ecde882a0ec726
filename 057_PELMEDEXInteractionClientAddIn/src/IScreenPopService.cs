namespace PELMEDEX.InteractionClient.AddIn
{
    /// <summary>The registry of add-in screen pops, by name.</summary>
    public interface IScreenPopService
    {
        void Add(IScreenPop screenPop);
        bool Remove(IScreenPop screenPop);
        IScreenPop this[string name] { get; }
    }
}
