/*
 * Describes one block of time in the scheduling schema: start and end, time and sub codes, source
 * and calendar Guids, activity fields, effort and display text.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
    using System;
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlType(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public class TimeInfo
    {
        public CrmDateTime Start;
        public CrmDateTime End;
        public TimeCode TimeCode;
        public SubCode SubCode;
        public Guid SourceId;
        public Guid CalendarId;
        /// <summary>
        /// SourceTypeCode and ActivityStatusCode are plain ints, so any number serializes without
        /// an enum check.
        /// </summary>
        public int SourceTypeCode;
        public bool IsActivity;
        public int ActivityStatusCode;
        public double Effort;
        public string DisplayText;
    }
}
