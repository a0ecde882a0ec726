namespace PELMEDEX.InteractionClient.AddIn
{
    /// <summary>An interaction as an add-in sees it: its id and its attributes.</summary>
    public interface IInteraction
    {
        string InteractionId { get; }
        string GetAttribute(string name);
        void SetAttribute(string name, string value);
        string this[string attributeName] { get; }
    }
}
