namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>A variable of a flow: a name, a type, a description, and its form for the runtime (interop).</summary>
    public interface IDataType : IDesignableObject
    {
        string TypeName { get; }
        /// <summary>The variable as an expression names it.</summary>
        string PathName { get; }
        string Description { get; set; }
        bool IsReadOnly { get; }
        PELMEDEX.ProcessAutomation.Interop.DataBlobs.DataType GetInteropDataType();
    }
}
