// Stand-in for Microsoft CRM 4.0 SDK's BusinessEntity (base of every record class).
namespace Microsoft.Crm.Sdk
{
    public abstract class BusinessEntity
    {
        /// <summary>The record's wire form.</summary>
        internal abstract string ToXml();
    }
}
