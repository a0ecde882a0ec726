namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>An object that other objects can point at through a reference.</summary>
    public interface IReferenceable
    {
        IDesignableObjectReference CreateReference();
    }
}
