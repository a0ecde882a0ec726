/*
 * Describes one resource in an appointment proposal: its resource and spec Guids, display and
 * entity names, and required effort.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
    using System;

    [System.Xml.Serialization.XmlType(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public class ProposalParty
    {
        public Guid ResourceId;
        public Guid ResourceSpecId;
        public string DisplayName;
        public string EntityName;
        public double EffortRequired;
    }
}
