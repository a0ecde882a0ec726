namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>A designable object that stands for another one (by its id).</summary>
    public interface IDesignableObjectReference : IDesignableObject
    {
        IDesignableObject ReferencedDesignableObject { get; }
        string ConfigurationDetails { get; }
    }
}
