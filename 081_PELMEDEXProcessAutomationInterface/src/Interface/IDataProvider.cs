namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>A source of variables (the workflow's schema, a state's locals, the instance's system variables).</summary>
    public interface IDataProvider : IDesignableObject
    {
        IDataTypeList DataList { get; }
        string DataProviderName { get; }
        string ProviderType { get; }
        bool IsUserModifiable { get; }
        /// <summary>The object the provider belongs to.</summary>
        IDesignableObject DesignableObject { get; set; }
    }
}
