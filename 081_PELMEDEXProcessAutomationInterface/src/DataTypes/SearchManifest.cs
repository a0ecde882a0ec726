using System.Collections.Generic;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.DataTypes
{
    /// <summary>The ids of the variables indexed for searching a flow's instances.</summary>
    [DoXmlList("VariableIds", "Variables")]
    public class SearchManifest : ISearchManifest
    {
        private readonly List<string> _variableIds = new List<string>();

        public IList<string> VariableIds { get { return _variableIds; } }
    }
}
