/*
 * Groups the appointment proposals from a scheduling search with a TraceInfo that holds any error
 * entries.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
    [System.Xml.Serialization.XmlType(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public class SearchResults
    {
        public AppointmentProposal[] Proposals;
        public TraceInfo TraceInfo;
    }
}
