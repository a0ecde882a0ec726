/*
 * Models a product's price entry for XML serialization, tying productid, pricelevelid and uomid
 * together with an amount or percentage and rounding settings. The pricing, quantity-selling and
 * rounding codes are Picklist ints whose meaning is not defined here.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class productpricelevel : BusinessEntity {
		public CrmMoney amount;
		public Lookup createdby;
		public CrmDateTime createdon;
		public Lookup discounttypeid;
		public Lookup modifiedby;
		public CrmDateTime modifiedon;
		public UniqueIdentifier organizationid;
		public CrmDecimal percentage;
		public Lookup pricelevelid;
		public Picklist pricingmethodcode;
		public Lookup productid;
		public Key productpricelevelid;
		public Picklist quantitysellingcode;
		public CrmMoney roundingoptionamount;
		public Picklist roundingoptioncode;
		public Picklist roundingpolicycode;
		public Lookup uomid;
		public Lookup uomscheduleid;
	}
}
