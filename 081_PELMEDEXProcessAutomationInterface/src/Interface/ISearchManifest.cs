using System.Collections.Generic;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>The ids of the variables that are indexed for searching instances of a flow.</summary>
    public interface ISearchManifest
    {
        IList<string> VariableIds { get; }
    }
}
