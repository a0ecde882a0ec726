/*
 * Describes a reference to another record for XML serialization: Value holds the target Guid as
 * element text, while name, type, dsc and IsNull are attributes. Lookup, Owner and Customer add no
 * members; they only change the type name the serializer writes.
 */
using System;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	/// <summary>
	/// These includes let XmlSerializer accept the three subclasses wherever CrmReference is
	/// declared, tagging each instance with xsi:type.
	/// </summary>
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(Owner))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(Lookup))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(Customer))]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class CrmReference {
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool IsNull;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool IsNullSpecified;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string name;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string type;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int dsc;
		
		/// <summary>
		/// The dsc attribute is written only while this is true, since an int field cannot be null.
		/// </summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool dscSpecified;
		
		[System.Xml.Serialization.XmlTextAttribute()]
		public System.Guid Value;
	}
	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class Lookup : CrmReference {
	}
	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class Owner : CrmReference {
	}
	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class Customer : CrmReference {
	}
}
