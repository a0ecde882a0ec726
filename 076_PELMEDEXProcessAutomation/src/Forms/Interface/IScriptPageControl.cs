namespace PELMEDEX.ProcessAutomation.Forms.Interface
{
    /// <summary>The root control of a script page; a size of NaN means the page sets none.</summary>
    public interface IScriptPageControl
    {
        double Width { get; }
        double Height { get; }
    }
}
