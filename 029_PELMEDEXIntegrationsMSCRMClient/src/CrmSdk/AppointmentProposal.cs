/*
 * Carries one proposed appointment slot in the scheduling schema: start and end times, the site's
 * Guid and name, and the parties involved.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
    using System;

    [System.Xml.Serialization.XmlType(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public class AppointmentProposal
    {
        public CrmDateTime Start;
        public CrmDateTime End;
        public Guid SiteId;
        public string SiteName;
        public ProposalParty[] ProposalParties;
    }
}
