namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>The definition of a kind the navigation tree lists under its flow item; IsDraggable lets the user drag one.</summary>
    public interface INavPaneDesignableObjectDefinition : IDesignableObjectDefinition
    {
    }
}
