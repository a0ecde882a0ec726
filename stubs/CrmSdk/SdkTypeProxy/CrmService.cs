// Stand-in for Microsoft CRM 4.0 SDK's CrmService (the 2007 web service client: Fetch, Execute, Create).
using System;
using System.Xml;
using Microsoft.Crm.Sdk;

namespace Microsoft.Crm.SdkTypeProxy
{
    public class CrmService : SoapCall
    {
        const string Ns = "http://schemas.microsoft.com/crm/2007/WebServices";

        public CrmAuthenticationToken CrmAuthenticationTokenValue;

        string Org
        {
            get { return CrmAuthenticationTokenValue == null ? string.Empty : CrmAuthenticationTokenValue.OrganizationName; }
        }

        /// <summary>Runs a FetchXML query; returns the result set XML.</summary>
        public string Fetch(string p_FetchXml)
        {
            return Invoke(Ns, "Fetch", "Organization", EscapeXml(Org), "fetchXml", EscapeXml(p_FetchXml)).InnerText;
        }

        /// <summary>Runs a message; this stand-in knows WhoAmI.</summary>
        public Response Execute(Request p_Request)
        {
            if (!(p_Request is WhoAmIRequest))
                throw new NotSupportedException(p_Request.GetType().Name);
            XmlElement r = Invoke(Ns, "Execute", "Organization", EscapeXml(Org), "Request", "WhoAmI");
            WhoAmIResponse w = new WhoAmIResponse();
            w.UserId = new Guid(r.SelectSingleNode("*[local-name()='UserId']").InnerText);
            w.BusinessUnitId = new Guid(r.SelectSingleNode("*[local-name()='BusinessUnitId']").InnerText);
            w.OrganizationId = new Guid(r.SelectSingleNode("*[local-name()='OrganizationId']").InnerText);
            return w;
        }

        /// <summary>Creates the record; returns its new ID.</summary>
        public Guid Create(BusinessEntity p_Entity)
        {
            return new Guid(Invoke(Ns, "Create", "Organization", EscapeXml(Org), "entity", p_Entity.ToXml()).InnerText);
        }
    }
}
