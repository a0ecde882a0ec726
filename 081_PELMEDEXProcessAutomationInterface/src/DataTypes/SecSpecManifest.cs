using System.Collections.Generic;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.DataTypes
{
    /// <summary>The rights a flow item needs, by name.</summary>
    [DoXmlList("Rights", "Rights")]
    public class SecSpecManifest : ISecSpecManifest
    {
        private readonly List<string> _rights = new List<string>();

        public IList<string> Rights { get { return _rights; } }
    }
}
