// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a location (site) of a tracker organization.
using System;

namespace PELMEDEX.IceLib.Tracker
{
    public class Location
    {
        public string LocationId { get; set; }
        public string ApplicationLocationId { get; set; }
        public string ExternalId { get; set; }
        public string ExternalSource { get; set; }
        public string Name { get; set; }
        public string OrganizationId { get; set; }
        public bool? IsActive { get; set; }
        public bool? IsPrivate { get; set; }
        public string OwnerId { get; set; }
        public long? SiteId { get; set; }
        public string X { get; set; }
        public string Y { get; set; }
        public DateTime? ModifyDateTime { get; set; }
        public int? Version { get; set; }
    }
}
