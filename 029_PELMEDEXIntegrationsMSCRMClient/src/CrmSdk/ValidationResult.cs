/*
 * Reports whether a scheduling validation succeeded, with a TraceInfo for error details and an
 * activity Guid.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
    using System;
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlType(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public class ValidationResult
    {
        public bool ValidationSuccess;
        public TraceInfo TraceInfo;
        public Guid ActivityId;
    }
}
