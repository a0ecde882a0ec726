namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>An object whose variables are handed back when it ends (its output manifest).</summary>
    public interface IProvideDataOutputs
    {
        IDataInputOutputManifest OutputsManifest { get; }
    }
}
