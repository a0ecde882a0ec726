// Stand-in for the vendor client SDK (PELMEDEX.IceLib): an organization in the tracker.
using System;

namespace PELMEDEX.IceLib.Tracker
{
    public class Organization
    {
        public string OrganizationId { get; set; }
        public string ApplicationOrganizationId { get; set; }
        public string ExternalId { get; set; }
        public string ExternalSource { get; set; }
        public string Name { get; set; }
        public bool? IsActive { get; set; }
        public bool? IsPrivate { get; set; }
        public long? OrganizationTypeId { get; set; }
        public string OwnerId { get; set; }
        public long? SiteId { get; set; }
        public DateTime? ModifyDateTime { get; set; }
        public int? Version { get; set; }
    }
}
