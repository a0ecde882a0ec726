namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>An object whose instances show a line of details built from chosen variables.</summary>
    public interface IDataDetails : IDesignableObject
    {
        PELMEDEX.ProcessAutomation.DataTypes.DetailsManifest DetailsManifest { get; set; }
        PELMEDEX.ProcessAutomation.DataTypes.StringValueSource DetailsExpression { get; set; }
        ISearchManifest SearchManifest { get; set; }
        bool AreDetailsInvalid { get; }
        string DetailsPreview { get; }
    }
}
