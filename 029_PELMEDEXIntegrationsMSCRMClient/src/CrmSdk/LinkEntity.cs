/*
 * Describes a join from one entity attribute to another, with a join operator and an optional
 * filter on the linked side.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlType(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public class LinkEntity
    {
        public string LinkFromAttributeName;
        public string LinkFromEntityName;
        public string LinkToEntityName;
        public string LinkToAttributeName;
        public JoinOperator JoinOperator;
        public FilterExpression LinkCriteria;
        /// <summary>
        /// This array holds the same type, so joins can nest to any depth. Null entries are left
        /// out on serialization.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItem(IsNullable=false)]
        public LinkEntity[] LinkEntities;
    }
}
