/*
 * Compound target made of one DynamicEntity and an array of child DynamicEntity records.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCompoundDynamic : TargetCompound {
		
		public DynamicEntity Entity;
		
		/// <summary>
		/// Null entries in the array are skipped rather than written as nil elements.
		/// </summary>
		[System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
		public DynamicEntity[] ChildEntities;
	}
}
