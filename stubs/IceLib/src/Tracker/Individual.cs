// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a person in the tracker.
using System;

namespace PELMEDEX.IceLib.Tracker
{
    public class Individual
    {
        public string IndividualId { get; set; }
        public string ApplicationIndividualId { get; set; }
        public string AssistantName { get; set; }
        public string Company { get; set; }
        public string Department { get; set; }
        public string ExternalId { get; set; }
        public string ExternalSource { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string ICUserId { get; set; }
        public string IndividualImage { get; set; }
        public long? IndividualTypeId { get; set; }
        public string IndividualUrl { get; set; }
        public bool? IsActive { get; set; }
        public bool? IsPrivate { get; set; }
        public string JobTitle { get; set; }
        public string LocationId { get; set; }
        public string OrganizationId { get; set; }
        public string OwnerId { get; set; }
        public long? SiteId { get; set; }
        public long? TitleId { get; set; }
        public string WebLogin { get; set; }
        public string WebPassword { get; set; }
        public DateTime? ModifyDateTime { get; set; }
        public int? Version { get; set; }
    }
}
