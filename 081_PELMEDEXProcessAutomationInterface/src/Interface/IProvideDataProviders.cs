using System.Collections.Generic;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>An object that holds data providers (its variables), the first of them its own local one.</summary>
    public interface IProvideDataProviders
    {
        List<IDataProvider> DataProviders { get; }
        IDataProvider LocalDataProvider { get; }
        IDataTypeList LocalVariableList { get; }
    }
}
