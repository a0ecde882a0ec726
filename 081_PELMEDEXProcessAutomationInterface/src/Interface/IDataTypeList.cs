namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>A list of variables (data types).</summary>
    public interface IDataTypeList : IDesignableObjectList
    {
        IDataType FindById(string id);
        /// <summary>The position of the variable with the id, or -1.</summary>
        int IndexOf(string id);
    }
}
