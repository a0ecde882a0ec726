using System.Collections.Generic;

namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>Asks for the XML of some versions of flow items.</summary>
    public class GetVersionedFlowItemsRequest
    {
        private readonly List<VersionKey> _keys = new List<VersionKey>();

        public void Add(VersionKey key)
        {
            _keys.Add(key);
        }

        public IList<VersionKey> Keys { get { return _keys.AsReadOnly(); } }
    }
}
