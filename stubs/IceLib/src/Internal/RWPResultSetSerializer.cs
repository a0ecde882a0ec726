// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the serializer that reads an RWPResultSet.
using System.Xml.Serialization;

namespace PELMEDEX.IceLib.Internal
{
    public class RWPResultSetSerializer : XmlSerializer
    {
        public RWPResultSetSerializer() : base(typeof(RWPResultSet)) { }
    }
}
