namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>Names the kind of child one of an object's lists holds.</summary>
    public interface IDesignableObjectListContainer
    {
        IDesignableObjectDefinition Definition { get; }
    }
}
