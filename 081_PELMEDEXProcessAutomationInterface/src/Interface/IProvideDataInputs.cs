namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>An object whose variables can be filled from outside (its input manifest).</summary>
    public interface IProvideDataInputs
    {
        IDataInputOutputManifest InputsManifest { get; }
        IDataProvider SourceProvider { get; }
    }
}
