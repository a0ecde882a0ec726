namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>A top-level designable object that the server stores as a flow item, with revisions.</summary>
    public interface IRevisionedDesignableObject : IDesignableObject
    {
        string Revision { get; set; }
        string Description { get; set; }
        IDataProvider LocalDataProvider { get; }
        bool AddSubDesignableObject(IDesignableObject designableObject);
        IDataTypeList CustomTypeList { get; }
        ISecSpecManifest SecSpecManifest { get; set; }
    }
}
