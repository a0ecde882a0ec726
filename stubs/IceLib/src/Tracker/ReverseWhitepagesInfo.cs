// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a reverse-whitepages match of a caller's number (a <Result/> of the
// stand-in server's RWPResultSet, or one the client fills in to resolve an interaction).
using System.Globalization;
using System.Xml;

namespace PELMEDEX.IceLib.Tracker
{
    public class ReverseWhitepagesInfo
    {
        public ReverseWhitepagesInfo()
        {
            IndividualInfo = new ReverseWhitepagesIndividualInfo();
            GeneralInfo = new ReverseWhitepagesGeneralInfo();
            OrganizationInfo = new ReverseWhitepagesOrganizationInfo();
            LocationInfo = new ReverseWhitepagesLocationInfo();
        }

        public ReverseWhitepagesInfo(XmlElement result) : this()
        {
            IndividualInfo.IndividualId = AttributeValue(result, "IndividualId");
            long type;
            IndividualInfo.IndividualTypeId = long.TryParse(AttributeValue(result, "IndividualTypeId"), NumberStyles.Integer, CultureInfo.InvariantCulture, out type) ? type : -1L;
            IndividualInfo.FirstName = AttributeValue(result, "FirstName");
            IndividualInfo.MiddleName = AttributeValue(result, "MiddleName");
            IndividualInfo.LastName = AttributeValue(result, "LastName");
            GeneralInfo.DisplayName = AttributeValue(result, "DisplayName");
            GeneralInfo.IsPrivate = Flag(result, "IsPrivate");
            GeneralInfo.IsDefinitiveResult = Flag(result, "IsDefinitive");
            OrganizationInfo.OrganizationId = AttributeValue(result, "OrganizationId");
            LocationInfo.LocationId = AttributeValue(result, "LocationId");
        }

        public ReverseWhitepagesIndividualInfo IndividualInfo { get; private set; }
        public ReverseWhitepagesGeneralInfo GeneralInfo { get; private set; }
        public ReverseWhitepagesOrganizationInfo OrganizationInfo { get; private set; }
        public ReverseWhitepagesLocationInfo LocationInfo { get; private set; }

        public override string ToString() { return GeneralInfo.DisplayName + " (" + IndividualInfo.IndividualId + ")"; }

        private static string AttributeValue(XmlElement e, string name) { return e.HasAttribute(name) ? e.GetAttribute(name) : null; }

        private static bool? Flag(XmlElement e, string name)
        {
            bool v;
            return bool.TryParse(AttributeValue(e, name), out v) ? v : (bool?)null;
        }
    }
}
