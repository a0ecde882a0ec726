namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>The view of a designer controller.</summary>
    public interface IDesignerView
    {
        IDesignerController Controller { get; set; }
    }
}
