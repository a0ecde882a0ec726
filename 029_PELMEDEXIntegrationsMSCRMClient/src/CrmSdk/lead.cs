/*
 * Models a lead record for XML serialization, one element per field in declaration order, with
 * null fields omitted. It has the same two address groups as account and contact, except for
 * freight terms and primary contact name, and adds sales data such as estimatedvalue,
 * estimatedclosedate, leadqualitycode and salesstagecode. Non-text fields use the wrapper types,
 * so each can carry IsNull or display attributes.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class lead : BusinessEntity {
		/// <summary>
		/// Each address group carries its own addressid Key.
		/// </summary>
		public Key address1_addressid;
		public Picklist address1_addresstypecode;
		public string address1_city;
		public string address1_country;
		public string address1_county;
		public string address1_fax;
		public CrmFloat address1_latitude;
		public string address1_line1;
		public string address1_line2;
		public string address1_line3;
		public CrmFloat address1_longitude;
		public string address1_name;
		public string address1_postalcode;
		public string address1_postofficebox;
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
		public CrmFloat address2_latitude;
		public string address2_line1;
		public string address2_line2;
		public string address2_line3;
		public CrmFloat address2_longitude;
		public string address2_name;
		public string address2_postalcode;
		public string address2_postofficebox;
		public Picklist address2_shippingmethodcode;
		public string address2_stateorprovince;
		public string address2_telephone1;
		public string address2_telephone2;
		public string address2_telephone3;
		public string address2_upszone;
		public CrmNumber address2_utcoffset;
		/// <summary>
		/// campaignid is a Lookup reference, carrying name, type and dsc attributes around the
		/// Guid.
		/// </summary>
		public Lookup campaignid;
		/// <summary>
		/// companyname is a plain string; unlike customerid, it links to no record.
		/// </summary>
		public string companyname;
		public Lookup createdby;
		public CrmDateTime createdon;
		/// <summary>
		/// customerid is typed Customer, so only Customer instances fit here.
		/// </summary>
		public Customer customerid;
		public string description;
		public CrmBoolean donotbulkemail;
		public CrmBoolean donotemail;
		public CrmBoolean donotfax;
		public CrmBoolean donotphone;
		public CrmBoolean donotpostalmail;
		public CrmBoolean donotsendmm;
		public string emailaddress1;
		public string emailaddress2;
		public string emailaddress3;
		public CrmDateTime estimatedclosedate;
		/// <summary>
		/// estimatedvalue is a CrmFloat, unlike revenue below, which is CrmMoney.
		/// </summary>
		public CrmFloat estimatedvalue;
		public string fax;
		public string firstname;
		public string fullname;
		public Picklist industrycode;
		public string jobtitle;
		public string lastname;
		public CrmDateTime lastusedincampaign;
		/// <summary>
		/// leadid is a Key, the Guid wrapper without IsNull.
		/// </summary>
		public Key leadid;
		public Picklist leadqualitycode;
		public Picklist leadsourcecode;
		public Lookup masterid;
		public CrmBoolean merged;
		public string middlename;
		public string mobilephone;
		public Lookup modifiedby;
		public CrmDateTime modifiedon;
		public CrmNumber numberofemployees;
		/// <summary>
		/// ownerid must hold an Owner instance.
		/// </summary>
		public Owner ownerid;
		public Lookup owningbusinessunit;
		public string pager;
		public CrmBoolean participatesinworkflow;
		public Picklist preferredcontactmethodcode;
		public Picklist prioritycode;
		public CrmMoney revenue;
		public Picklist salesstagecode;
		public string salutation;
		public string sic;
		/// <summary>
		/// statecode uses LeadStateInfo, while statuscode uses the shared Status wrapper.
		/// </summary>
		public LeadStateInfo statecode;
		public Status statuscode;
		public string subject;
		public string telephone1;
		public string telephone2;
		public string telephone3;
		public string websiteurl;
		/// <summary>
		/// The yomi name fields are independent strings beside firstname, fullname, lastname and
		/// middlename.
		/// </summary>
		public string yomifirstname;
		public string yomifullname;
		public string yomilastname;
		public string yomimiddlename;
	}
}
