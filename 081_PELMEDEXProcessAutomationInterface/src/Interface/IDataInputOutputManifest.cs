using System.Collections.Generic;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>The ids of the variables of a provider that are inputs (or outputs).</summary>
    public interface IDataInputOutputManifest
    {
        IDataProvider Provider { get; }
        IList<string> VariableIds { get; }
        bool Contains(IDataType dataType);
        void Add(IDataType dataType);
        bool Remove(IDataType dataType);
    }
}
