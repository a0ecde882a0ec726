namespace PELMEDEX.Integrations
{
    /// <summary>
    /// An integration that wants to hear when the client's connection comes, goes or changes (to re-read what depends on
    /// it, such as server parameters). CallControlBase calls it on its implementation and on its licence implementation.
    /// </summary>
    public interface IConnectionStateChange
    {
        void ConnectionStateChanged();
    }
}
