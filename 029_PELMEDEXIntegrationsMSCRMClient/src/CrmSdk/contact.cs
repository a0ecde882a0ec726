/*
 * Models a contact record for XML serialization, one element per field in declaration order, with
 * null fields left out so callers set only what they send. Text fields are strings and every other
 * field uses a wrapper type, so each non-text value can carry IsNull or display attributes. The
 * field set largely matches account, including the two address groups, aging amounts and contact
 * preferences, and adds personal details such as names, birthdate and family data.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class contact : BusinessEntity {
		public Picklist accountrolecode;
		public Key address1_addressid;
		public Picklist address1_addresstypecode;
		public string address1_city;
		public string address1_country;
		public string address1_county;
		public string address1_fax;
		public Picklist address1_freighttermscode;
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
		public CrmMoney aging30;
		public CrmMoney aging60;
		public CrmMoney aging90;
		/// <summary>
		/// Date fields such as anniversary and birthdate use CrmDateTime, the same type as
		/// createdon.
		/// </summary>
		public CrmDateTime anniversary;
		public CrmMoney annualincome;
		public string assistantname;
		public string assistantphone;
		public CrmDateTime birthdate;
		public string childrensnames;
		/// <summary>
		/// contactid, like the two address ids, is a Key: a Guid with no IsNull attribute.
		/// </summary>
		public Key contactid;
		public Lookup createdby;
		public CrmDateTime createdon;
		public CrmMoney creditlimit;
		public CrmBoolean creditonhold;
		public Picklist customersizecode;
		public Picklist customertypecode;
		public Lookup defaultpricelevelid;
		public string department;
		public string description;
		public CrmBoolean donotbulkemail;
		public CrmBoolean donotbulkpostalmail;
		public CrmBoolean donotemail;
		public CrmBoolean donotfax;
		public CrmBoolean donotphone;
		public CrmBoolean donotpostalmail;
		public CrmBoolean donotsendmm;
		public Picklist educationcode;
		public string emailaddress1;
		public string emailaddress2;
		public string emailaddress3;
		public string employeeid;
		public string externaluseridentifier;
		public Picklist familystatuscode;
		public string fax;
		public string firstname;
		public string ftpsiteurl;
		/// <summary>
		/// fullname is an independent string; nothing here builds it from firstname, middlename and
		/// lastname.
		/// </summary>
		public string fullname;
		public Picklist gendercode;
		public string governmentid;
		public Picklist haschildrencode;
		/// <summary>
		/// isbackofficecustomer is a CrmBoolean like the donot flags, carrying IsNull and name
		/// attributes.
		/// </summary>
		public CrmBoolean isbackofficecustomer;
		public string jobtitle;
		public string lastname;
		public CrmDateTime lastusedincampaign;
		public Picklist leadsourcecode;
		public string managername;
		public string managerphone;
		public Lookup masterid;
		public CrmBoolean merged;
		public string middlename;
		public string mobilephone;
		public Lookup modifiedby;
		public CrmDateTime modifiedon;
		public string nickname;
		/// <summary>
		/// numberofchildren is a CrmNumber, while haschildrencode is a Picklist option code.
		/// </summary>
		public CrmNumber numberofchildren;
		public Lookup originatingleadid;
		/// <summary>
		/// Must hold an Owner instance, since the field is typed Owner.
		/// </summary>
		public Owner ownerid;
		public Lookup owningbusinessunit;
		public string pager;
		/// <summary>
		/// parentcustomerid is typed Customer, so only Customer instances fit; account uses a
		/// Lookup for parentaccountid instead.
		/// </summary>
		public Customer parentcustomerid;
		public CrmBoolean participatesinworkflow;
		public Picklist paymenttermscode;
		public Picklist preferredappointmentdaycode;
		public Picklist preferredappointmenttimecode;
		public Picklist preferredcontactmethodcode;
		public Lookup preferredequipmentid;
		public Lookup preferredserviceid;
		public Lookup preferredsystemuserid;
		public string salutation;
		public Picklist shippingmethodcode;
		public string spousesname;
		/// <summary>
		/// statecode is ContactStateInfo, which has formattedvalue but no IsNull, unlike the Status
		/// in statuscode.
		/// </summary>
		public ContactStateInfo statecode;
		public Status statuscode;
		/// <summary>
		/// subscriptionid is a UniqueIdentifier, so, unlike a Key, it can carry an IsNull
		/// attribute.
		/// </summary>
		public UniqueIdentifier subscriptionid;
		public string suffix;
		public string telephone1;
		public string telephone2;
		public string telephone3;
		public Picklist territorycode;
		public string websiteurl;
		/// <summary>
		/// The yomi fields are separate strings parallel to the name fields, set and read on their
		/// own.
		/// </summary>
		public string yomifirstname;
		public string yomifullname;
		public string yomilastname;
		public string yomimiddlename;
	}
}
