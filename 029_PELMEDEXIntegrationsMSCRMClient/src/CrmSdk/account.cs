/*
 * Models an account record for XML serialization, with one child element per field, named after
 * the field. XmlSerializer writes the fields in declaration order and skips any field left null,
 * so a caller fills in only the values to send, and reading a response leaves absent fields null.
 * Text fields are strings, and every other field uses a wrapper type, so each value can carry
 * IsNull or display attributes. The address1_ and address2_ groups hold the same set of fields for
 * two addresses.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class account : BusinessEntity {
		/// <summary>
		/// Moving a field changes where its element appears in the written XML.
		/// </summary>
		public Picklist accountcategorycode;
		public Picklist accountclassificationcode;
		/// <summary>
		/// accountid is a Key, the plain Guid wrapper with no IsNull attribute.
		/// </summary>
		public Key accountid;
		public string accountnumber;
		public Picklist accountratingcode;
		/// <summary>
		/// Each address group has its own addressid Key, separate from accountid.
		/// </summary>
		public Key address1_addressid;
		public Picklist address1_addresstypecode;
		public string address1_city;
		public string address1_country;
		public string address1_county;
		public string address1_fax;
		public Picklist address1_freighttermscode;
		/// <summary>
		/// Latitude and longitude are CrmFloat, so they carry IsNull and formattedvalue attributes
		/// besides the number.
		/// </summary>
		public CrmFloat address1_latitude;
		public string address1_line1;
		public string address1_line2;
		public string address1_line3;
		public CrmFloat address1_longitude;
		public string address1_name;
		public string address1_postalcode;
		public string address1_postofficebox;
		public string address1_primarycontactname;
		public Picklist address1_shippingmethodcode;
		public string address1_stateorprovince;
		public string address1_telephone1;
		public string address1_telephone2;
		public string address1_telephone3;
		public string address1_upszone;
		public CrmNumber address1_utcoffset;
		public Key address2_addressid;
		public Picklist address2_addresstypecode;
		public string address2_city;
		public string address2_country;
		public string address2_county;
		public string address2_fax;
		public Picklist address2_freighttermscode;
		public CrmFloat address2_latitude;
		public string address2_line1;
		public string address2_line2;
		public string address2_line3;
		public CrmFloat address2_longitude;
		public string address2_name;
		public string address2_postalcode;
		public string address2_postofficebox;
		public string address2_primarycontactname;
		public Picklist address2_shippingmethodcode;
		public string address2_stateorprovince;
		public string address2_telephone1;
		public string address2_telephone2;
		public string address2_telephone3;
		public string address2_upszone;
		public CrmNumber address2_utcoffset;
		/// <summary>
		/// aging30, aging60 and aging90 are CrmMoney values, each written with its own IsNull and
		/// formattedvalue attributes.
		/// </summary>
		public CrmMoney aging30;
		public CrmMoney aging60;
		public CrmMoney aging90;
		public Picklist businesstypecode;
		/// <summary>
		/// createdby and modifiedby are Lookup references, serialized with the name, type and dsc
		/// attributes around a Guid.
		/// </summary>
		public Lookup createdby;
		public CrmDateTime createdon;
		public CrmMoney creditlimit;
		public CrmBoolean creditonhold;
		public Picklist customersizecode;
		public Picklist customertypecode;
		public Lookup defaultpricelevelid;
		public string description;
		public CrmBoolean donotbulkemail;
		public CrmBoolean donotbulkpostalmail;
		public CrmBoolean donotemail;
		public CrmBoolean donotfax;
		public CrmBoolean donotphone;
		public CrmBoolean donotpostalmail;
		public CrmBoolean donotsendmm;
		public string emailaddress1;
		public string emailaddress2;
		public string emailaddress3;
		public string fax;
		public string ftpsiteurl;
		public Picklist industrycode;
		public CrmDateTime lastusedincampaign;
		public CrmMoney marketcap;
		public Lookup masterid;
		public CrmBoolean merged;
		public Lookup modifiedby;
		public CrmDateTime modifiedon;
		public string name;
		public CrmNumber numberofemployees;
		public Lookup originatingleadid;
		/// <summary>
		/// Typed Owner, so a value placed here must be an Owner instance; a Lookup or Customer does
		/// not convert to it.
		/// </summary>
		public Owner ownerid;
		public Picklist ownershipcode;
		public Lookup owningbusinessunit;
		public Lookup parentaccountid;
		public CrmBoolean participatesinworkflow;
		public Picklist paymenttermscode;
		public Picklist preferredappointmentdaycode;
		public Picklist preferredappointmenttimecode;
		public Picklist preferredcontactmethodcode;
		public Lookup preferredequipmentid;
		public Lookup preferredserviceid;
		public Lookup preferredsystemuserid;
		public Lookup primarycontactid;
		public CrmMoney revenue;
		public CrmNumber sharesoutstanding;
		public Picklist shippingmethodcode;
		public string sic;
		/// <summary>
		/// statecode uses AccountStateInfo, which has no IsNull attribute, while statuscode uses
		/// Status, which has one.
		/// </summary>
		public AccountStateInfo statecode;
		public Status statuscode;
		public string stockexchange;
		public string telephone1;
		public string telephone2;
		public string telephone3;
		public Picklist territorycode;
		public Lookup territoryid;
		public string tickersymbol;
		public string websiteurl;
	}
}
