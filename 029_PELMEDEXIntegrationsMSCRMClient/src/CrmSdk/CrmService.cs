/*
 * Creates a CRM record by building a SOAP envelope by hand, posting it over HTTP, and reading the
 * new record's ID from the reply. The constructor takes the endpoint from configuration, and
 * Create checks that endpoint before doing any work. The entity is XML-serialized, wrapped in a
 * Create body, and sent; an HTTP error whose body holds a SOAP fault is rethrown as a
 * SoapException.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
    using System;
    using System.IO;
    using System.Net;
    using System.Web.Services.Protocols;
    using System.Xml;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// The CRM 3.0 web service (crmservice.asmx). Its URL is dynamic: the application setting "CrmSdk_CrmService".
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="CrmServiceSoap", Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CrmService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Used both as the Create element's namespace and as the prefix of the SOAPAction header.
        /// </summary>
        const string Ns = "http://schemas.microsoft.com/crm/2006/WebServices";
        
        public CrmService() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["CrmSdk_CrmService"];
            // When the setting is absent, Url keeps the base class value, which Create rejects if
            // it is empty.
            if (urlSetting != null)
                this.Url = urlSetting;
        }
        
        /// <summary>
        /// Creates the record (SOAP call Create, the entity as its XML serialization); returns its new ID.
        /// A SOAP fault becomes a SoapException carrying the server's detail.
        /// </summary>
        public System.Guid Create(BusinessEntity entity) {
            // Both null and empty fail here, before any serialization or connection.
            if (string.IsNullOrEmpty(this.Url))
                throw new InvalidOperationException("CrmService: no URL (application setting CrmSdk_CrmService)");
            StringWriter xml = new StringWriter();
            XmlWriterSettings ws = new XmlWriterSettings();
            // The serialized entity is spliced into the envelope text, and an XML declaration in
            // the middle would make the envelope invalid.
            ws.OmitXmlDeclaration = true;
            using (XmlWriter w = XmlWriter.Create(xml, ws))
                new XmlSerializer(entity.GetType()).Serialize(w, entity);
            // The StringWriter is concatenated by its text, so the entity markup lands inside the
            // entity element.
            byte[] body = System.Text.Encoding.UTF8.GetBytes(
                "<soap:Envelope xmlns:soap='http://schemas.xmlsoap.org/soap/envelope/'><soap:Body><Create xmlns='" + Ns +
                "'><entity>" + xml + "</entity></Create></soap:Body></soap:Envelope>");
            HttpWebRequest rq = (HttpWebRequest)GetWebRequest(new Uri(this.Url));
            rq.Method = "POST";
            // Asks the server to close the connection after this one response.
            rq.KeepAlive = false;
            rq.ContentType = "text/xml; charset=utf-8";
            rq.Headers["SOAPAction"] = Ns + "/Create";
            // The body must be fully written and the stream closed before GetResponse is called.
            using (Stream s = rq.GetRequestStream()) s.Write(body, 0, body.Length);
            XmlDocument reply = new XmlDocument();
            try {
                // GetResponse throws a WebException for error statuses such as 500, which is how a
                // fault reply arrives here.
                using (WebResponse r = rq.GetResponse()) reply.Load(r.GetResponseStream());
            }
            catch (WebException ex) {
                // No response at all, such as a failed connection, rethrows the original
                // exception.
                if (ex.Response == null) throw;
                // An error body that is not XML sends the original WebException back to the
                // caller.
                try { reply.Load(ex.Response.GetResponseStream()); } catch (XmlException) { throw ex; }
                // Matching on local-name() ignores whatever namespace prefix the server used.
                XmlNode fault = reply.SelectSingleNode("//*[local-name()='faultstring']");
                if (fault == null) throw;
                XmlNode detail = reply.SelectSingleNode("//*[local-name()='detail']");
                // If the fault has no detail element, an empty one is passed, so the exception
                // always carries a detail node.
                throw new SoapException(fault.InnerText, SoapException.ServerFaultCode, this.Url, detail ?? reply.CreateElement("detail"));
            }
            // The CreateResult text is parsed as a Guid, so text in any other format throws
            // FormatException.
            return new Guid(reply.SelectSingleNode("//*[local-name()='CreateResult']").InnerText);
        }
    }
}
