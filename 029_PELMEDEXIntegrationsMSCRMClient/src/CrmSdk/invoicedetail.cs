/*
 * Models one invoice line for XML serialization: a product reference, quantities, prices and
 * discounts, and a ship-to address. Amounts use CrmMoney and quantities use CrmDecimal, both
 * carrying IsNull and formattedvalue attributes. The class computes nothing, so totals such as
 * extendedamount are sent and received as given.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class invoicedetail : BusinessEntity {
		public CrmDateTime actualdeliveryon;
		public CrmMoney baseamount;
		public Lookup createdby;
		public CrmDateTime createdon;
		public string description;
		public CrmMoney extendedamount;
		public Key invoicedetailid;
		/// <summary>
		/// invoiceid is a Lookup reference; invoicestatecode is a Picklist int rather than a state
		/// wrapper.
		/// </summary>
		public Lookup invoiceid;
		public CrmBoolean invoiceispricelocked;
		public Picklist invoicestatecode;
		public CrmBoolean iscopied;
		public CrmBoolean ispriceoverridden;
		public CrmBoolean isproductoverridden;
		public CrmNumber lineitemnumber;
		public CrmMoney manualdiscountamount;
		public Lookup modifiedby;
		public CrmDateTime modifiedon;
		/// <summary>
		/// owningbusinessunit and owninguser are UniqueIdentifier Guids, without the name and type
		/// attributes a Lookup carries.
		/// </summary>
		public UniqueIdentifier owningbusinessunit;
		public UniqueIdentifier owninguser;
		public CrmMoney priceperunit;
		public Picklist pricingerrorcode;
		public string productdescription;
		public Lookup productid;
		public CrmDecimal quantity;
		public CrmDecimal quantitybackordered;
		public CrmDecimal quantitycancelled;
		public CrmDecimal quantityshipped;
		public Lookup salesrepid;
		public string shippingtrackingnumber;
		public string shipto_city;
		public string shipto_country;
		public string shipto_fax;
		public Picklist shipto_freighttermscode;
		public string shipto_line1;
		public string shipto_line2;
		public string shipto_line3;
		public string shipto_name;
		public string shipto_postalcode;
		public string shipto_stateorprovince;
		public string shipto_telephone;
		public CrmMoney tax;
		public Lookup uomid;
		public CrmMoney volumediscountamount;
		public CrmBoolean willcall;
	}
}
