/*
 * Models one opportunity line for XML serialization, with product and unit Lookups, a CrmDecimal
 * quantity and CrmMoney prices, discounts and tax. It shares the pricing fields of invoicedetail
 * without the shipping data, and no amount is computed here.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class opportunityproduct : BusinessEntity {
		public CrmMoney baseamount;
		public Lookup createdby;
		public CrmDateTime createdon;
		public string description;
		public CrmMoney extendedamount;
		public CrmBoolean ispriceoverridden;
		public CrmBoolean isproductoverridden;
		public CrmMoney manualdiscountamount;
		public Lookup modifiedby;
		public CrmDateTime modifiedon;
		public Lookup opportunityid;
		public Key opportunityproductid;
		public Picklist opportunitystatecode;
		/// <summary>
		/// The UniqueIdentifier owner fields carry a Guid and IsNull but no name or type
		/// attributes.
		/// </summary>
		public UniqueIdentifier owningbusinessunit;
		public UniqueIdentifier owninguser;
		public CrmMoney priceperunit;
		public Picklist pricingerrorcode;
		public string productdescription;
		public Lookup productid;
		public CrmDecimal quantity;
		public CrmMoney tax;
		public Lookup uomid;
		public CrmMoney volumediscountamount;
	}
}
