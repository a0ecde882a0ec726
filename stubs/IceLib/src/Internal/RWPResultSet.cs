// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the reverse-whitepages matches the server puts on a call
// (attributes Eic_TrackerRWPInfo / Eic_TrackerRWPPrivateInfo): <RWPResultSet><Result IndividualId= DisplayName= .../></RWPResultSet>.
using System.Xml;
using System.Xml.Serialization;

namespace PELMEDEX.IceLib.Internal
{
    [XmlRoot("RWPResultSet")]
    public class RWPResultSet
    {
        [XmlAnyElement("Result")]
        public XmlElement[] Results { get; set; }
    }
}
