// Stand-in for the SOAP client plumbing of the Microsoft CRM web-service proxies: posts one SOAP call to the CRM server and
// returns the result element (or throws SoapException with the server's fault detail).
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Web.Services.Protocols;
using System.Xml;

namespace Microsoft.Crm.Sdk
{
    /// <summary>A web-service client: URL, credentials, and one call per request.</summary>
    public abstract class SoapCall
    {
        public string Url;
        public ICredentials Credentials;

        /// <summary>Posts method(parameters as name/xml pairs) under namespace ns; returns the method's result element.</summary>
        protected XmlElement Invoke(string ns, string method, params string[] nameAndXml)
        {
            StringBuilder body = new StringBuilder();
            body.Append("<soap:Envelope xmlns:soap='http://schemas.xmlsoap.org/soap/envelope/'><soap:Body>");
            body.AppendFormat("<{0} xmlns='{1}'>", method, ns);
            for (int i = 0; i + 1 < nameAndXml.Length; i += 2)
                body.AppendFormat("<{0}>{1}</{0}>", nameAndXml[i], nameAndXml[i + 1]);
            body.AppendFormat("</{0}></soap:Body></soap:Envelope>", method);

            HttpWebRequest rq = (HttpWebRequest)WebRequest.Create(Url);
            rq.Method = "POST";
            rq.KeepAlive = false;
            rq.ContentType = "text/xml; charset=utf-8";
            rq.Headers["SOAPAction"] = ns + "/" + method;
            if (Credentials != null) rq.Credentials = Credentials;
            byte[] bytes = Encoding.UTF8.GetBytes(body.ToString());
            using (Stream s = rq.GetRequestStream()) s.Write(bytes, 0, bytes.Length);

            string text;
            try
            {
                using (WebResponse resp = rq.GetResponse())
                using (StreamReader r = new StreamReader(resp.GetResponseStream())) text = r.ReadToEnd();
            }
            catch (WebException ex)
            {
                if (ex.Response == null) throw;
                using (StreamReader r = new StreamReader(ex.Response.GetResponseStream())) text = r.ReadToEnd();
                XmlDocument fault = new XmlDocument();
                try { fault.LoadXml(text); } catch (XmlException) { throw ex; }
                XmlNode msg = fault.SelectSingleNode("//*[local-name()='faultstring']");
                XmlNode detail = fault.SelectSingleNode("//*[local-name()='detail']");
                if (msg == null) throw;
                throw new SoapException(msg.InnerText, SoapException.ClientFaultCode, Url, detail ?? fault.CreateElement("detail"));
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);
            return (XmlElement)doc.SelectSingleNode("//*[local-name()='" + method + "Result']");
        }

        /// <summary>XML text of a value (escaped).</summary>
        protected static string EscapeXml(object p_Value)
        {
            return p_Value == null ? string.Empty : SecurityElement.Escape(p_Value.ToString());
        }
    }
}
