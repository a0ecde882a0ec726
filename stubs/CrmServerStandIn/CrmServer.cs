// Stand-in for the Microsoft CRM server: an HTTP server on localhost that answers the CRM web-service calls the CRM
// integration makes (1.2: BizUser/CRMQuery/CRMActivity .srf; 3.0 and 4.0: crmservice.asmx Fetch/Execute/Create), the
// version probe pages and the record forms, all computed from its data file (see CrmData.xml).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

namespace CrmServerStandIn
{
    /// <summary>
    /// Answers the integration's CRM calls from one XML data file, which is read again on every
    /// request under a lock and saved after each Create, so its content can change between calls.
    /// Unlike the real CRM server, it asks for no Windows authentication and knows only one
    /// organization and one system user.
    /// </summary>
    public sealed class CrmServer : IDisposable
    {
        readonly string m_DataFile;
        readonly HttpListener m_Listener = new HttpListener();
        readonly object m_Lock = new object();
        readonly Thread m_Thread;

        /// <summary>Starts serving p_DataFile on localhost:p_Port (0: a free port).</summary>
        public CrmServer(string p_DataFile, int p_Port)
        {
            m_DataFile = p_DataFile;
            if (p_Port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                p_Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = p_Port;
            m_Listener.Prefixes.Add(string.Format("http://localhost:{0}/", Port));
            m_Listener.Start();
            m_Thread = new Thread(Serve) { IsBackground = true, Name = "CrmServerStandIn" };
            m_Thread.Start();
        }

        public int Port { get; private set; }

        /// <summary>What the CRM settings name as the server: host and port.</summary>
        public string ServerName { get { return "localhost:" + Port; } }

        public void Dispose()
        {
            try { m_Listener.Stop(); m_Listener.Close(); } catch (ObjectDisposedException) { }
        }

        void Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = m_Listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(ctx); }
                catch (Exception ex) { Reply(ctx, 500, "text/plain", ex.Message); }
            }
        }

        XmlDocument Load()
        {
            XmlDocument d = new XmlDocument();
            d.Load(m_DataFile);
            return d;
        }

        void Answer(HttpListenerContext ctx)
        {
            lock (m_Lock)
            {
                XmlDocument data = Load();
                XmlElement crm = data.DocumentElement;
                string path = ctx.Request.Url.AbsolutePath;
                string version = crm.GetAttribute("version");
                Console.WriteLine("CRM server stand-in: {0} {1}", ctx.Request.HttpMethod, ctx.Request.Url.PathAndQuery);
                if (ctx.Request.HttpMethod == "GET")
                {
                    bool found;
                    // Whether a probe page exists depends only on the data file's version
                    // attribute, and a page that exists returns a fixed body rather than the
                    // server's real page.
                    if (path.EndsWith("/CRMAccount.srf", StringComparison.OrdinalIgnoreCase)) found = version != "4.0";
                    else if (path.EndsWith("/CRMActivity.srf", StringComparison.OrdinalIgnoreCase)) found = version == "1.2";
                    else { Form(ctx, crm, path); return; }
                    Reply(ctx, found ? 200 : 404, "text/html", found ? "<html><body>Microsoft CRM</body></html>" : "Not found");
                    return;
                }
                XmlDocument rq = new XmlDocument();
                using (StreamReader r = new StreamReader(ctx.Request.InputStream)) rq.LoadXml(r.ReadToEnd());
                XmlElement call = (XmlElement)rq.SelectSingleNode("//*[local-name()='Body']/*");
                string org = Param(call, "Organization");
                if (org != null && org.Length > 0 && !string.Equals(org, crm.GetAttribute("organization"), StringComparison.OrdinalIgnoreCase))
                {
                    Fault(ctx, "0x8004a101", string.Format("The organization '{0}' does not exist.", org));
                    return;
                }
                string ns = call.NamespaceURI;
                string m = call.LocalName;
                string result;
                XmlElement user = (XmlElement)crm.SelectSingleNode("systemuser");
                switch (m)
                {
                    case "WhoAmI":
                        result = string.Format("<UserId>{0}</UserId><MerchantId>{1}</MerchantId>", user.GetAttribute("id"), crm.GetAttribute("organizationid"));
                        break;
                    // Every Execute gets a WhoAmI-style answer whatever request it carries,
                    // whereas the real service dispatches on the request type.
                    case "Execute":
                        result = string.Format("<UserId>{0}</UserId><BusinessUnitId>{1}</BusinessUnitId><OrganizationId>{2}</OrganizationId>",
                            user.GetAttribute("id"), crm.GetAttribute("businessunitid"), crm.GetAttribute("organizationid"));
                        break;
                    case "ExecuteQuery":
                        result = SecurityElement.Escape(Fetch(crm, Param(call, "QueryXml")));
                        break;
                    case "Fetch":
                        result = SecurityElement.Escape(Fetch(crm, Param(call, "fetchXml")));
                        break;
                    // Create only builds phone-call records, from a 1.2 ActivityXml activity or a
                    // 3.0/4.0 phonecall entity, whatever entity is sent; the real service creates
                    // any entity type.
                    case "Create":
                        XmlElement pc = Param(call, "ActivityXml") != null ? Activity12(data, call, user) : PhoneCall(data, call);
                        if (pc == null)
                        {
                            Fault(ctx, "0x80040203", "The record that the activity is regarding does not exist.");
                            return;
                        }
                        crm.AppendChild(pc);
                        data.Save(m_DataFile);
                        result = pc.GetAttribute("id");
                        break;
                    default:
                        Fault(ctx, "0x80040216", "Unknown method " + m);
                        return;
                }
                Reply(ctx, 200, "text/xml; charset=utf-8", string.Format(
                    "<soap:Envelope xmlns:soap='http://schemas.xmlsoap.org/soap/envelope/'><soap:Body><{0}Response xmlns='{1}'><{0}Result>{2}</{0}Result></{0}Response></soap:Body></soap:Envelope>",
                    m, ns, result));
            }
        }

        static string Param(XmlElement p_Call, string p_Name)
        {
            XmlNode n = p_Call.SelectSingleNode("*[local-name()='" + p_Name + "']");
            return n == null ? null : n.InnerText;
        }

        /// <summary>Runs a FetchXML query over the data: one entity, its attributes, one filter of like/eq conditions.</summary>
        static string Fetch(XmlElement p_Crm, string p_FetchXml)
        {
            XmlDocument f = new XmlDocument();
            f.XmlResolver = null;
            f.LoadXml(p_FetchXml);
            XmlElement entity = (XmlElement)f.SelectSingleNode("/fetch/entity");
            string name = entity.GetAttribute("name");
            // Only the entity's first direct filter is read, and nested filters and link-entity
            // joins are ignored, which real FetchXML supports.
            XmlElement filter = (XmlElement)entity.SelectSingleNode("filter");
            bool any = filter != null && filter.GetAttribute("type") == "or";
            // morerecords is always 0 and every matching row comes back in one result set, because
            // the fetch's count and page attributes are ignored.
            StringBuilder sb = new StringBuilder("<resultset morerecords='0'>");
            foreach (XmlElement row in p_Crm.SelectNodes(name))
            {
                bool match = filter == null || !any;
                if (filter != null)
                    foreach (XmlElement c in filter.SelectNodes("condition"))
                    {
                        bool ok = Test(row.GetAttribute(c.GetAttribute("attribute")), c.GetAttribute("operator"), c.GetAttribute("value"));
                        match = any ? (match || ok) : (match && ok);
                    }
                if (!match) continue;
                sb.Append("<result>");
                XmlNodeList attrs = entity.SelectNodes("attribute");
                foreach (XmlElement a in attrs)
                {
                    string col = a.GetAttribute("name");
                    string v = col == name + "id" ? row.GetAttribute("id") : row.GetAttribute(col);
                    sb.AppendFormat("<{0}>{1}</{0}>", col, SecurityElement.Escape(v));
                }
                sb.Append("</result>");
            }
            return sb.Append("</resultset>").ToString();
        }

        /// <summary>SQL "like" (% any run, _ one character, no case) or equality.</summary>
        static bool Test(string p_Value, string p_Operator, string p_Pattern)
        {
            if (string.IsNullOrEmpty(p_Value)) return false;
            // Any operator other than eq is handled as like, whereas real FetchXML also has
            // operators such as ne, null and ranges.
            if (p_Operator == "eq") return string.Equals(p_Value, p_Pattern, StringComparison.OrdinalIgnoreCase);
            string rx = "^" + Regex.Escape(p_Pattern).Replace("%", ".*").Replace("_", ".") + "$";
            return Regex.IsMatch(p_Value, rx, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        /// <summary>A CRM 3.0/4.0 phone call: &lt;phonecall&gt; with direction, number, regarding record and parties.</summary>
        static XmlElement PhoneCall(XmlDocument p_Data, XmlElement p_Call)
        {
            XmlElement e = (XmlElement)p_Call.SelectSingleNode("*[local-name()='entity']/*[local-name()='phonecall']");
            XmlElement pc = p_Data.CreateElement("phonecall");
            pc.SetAttribute("id", Guid.NewGuid().ToString());
            pc.SetAttribute("directioncode", Text(e, "directioncode"));
            pc.SetAttribute("phonenumber", Text(e, "phonenumber"));
            pc.SetAttribute("subject", Text(e, "subject"));
            XmlElement reg = (XmlElement)e.SelectSingleNode("*[local-name()='regardingobjectid']");
            if (reg != null)
            {
                if (p_Data.DocumentElement.SelectSingleNode(string.Format("{0}[@id='{1}']", reg.GetAttribute("type"), reg.InnerText)) == null) return null;
                pc.SetAttribute("regardingobjecttype", reg.GetAttribute("type"));
                pc.SetAttribute("regardingobjectid", reg.InnerText);
            }
            pc.SetAttribute("from", Parties(e, "from"));
            pc.SetAttribute("to", Parties(e, "to"));
            return pc;
        }

        /// <summary>A CRM 1.2 activity: &lt;activity&gt; (subject, direction 0 out/1 in, object, location) plus its parties.</summary>
        static XmlElement Activity12(XmlDocument p_Data, XmlElement p_Call, XmlElement p_User)
        {
            XmlDocument a = new XmlDocument();
            a.LoadXml(Param(p_Call, "ActivityXml"));
            XmlDocument parties = new XmlDocument();
            parties.LoadXml(Param(p_Call, "ActivityPartiesXml"));
            XmlElement act = a.DocumentElement;
            XmlElement pc = p_Data.CreateElement("phonecall");
            pc.SetAttribute("id", Guid.NewGuid().ToString());
            pc.SetAttribute("directioncode", Text(act, "directioncode") == "0" ? "true" : "false");
            pc.SetAttribute("phonenumber", Text(act, "location"));
            pc.SetAttribute("subject", Text(act, "subject"));
            string objId = Text(act, "objectid");
            if (objId.Length > 0)
            {
                string type = Text(act, "objecttypecode") == "4" ? "lead" : "contact";
                if (p_Data.DocumentElement.SelectSingleNode(string.Format("{0}[@id='{1}']", type, objId)) == null) return null;
                pc.SetAttribute("regardingobjecttype", type);
                pc.SetAttribute("regardingobjectid", objId);
            }
            StringBuilder from = new StringBuilder(), to = new StringBuilder();
            foreach (XmlElement p in parties.DocumentElement.SelectNodes("activityparty"))
            {
                string mask = Text(p, "participationtypemask");
                StringBuilder sb = mask == "1" ? from : mask == "2" ? to : null;
                if (sb != null) sb.Append(sb.Length > 0 ? " " : string.Empty).Append(Text(p, "partyid"));
            }
            pc.SetAttribute("from", from.ToString());
            pc.SetAttribute("to", to.ToString());
            pc.SetAttribute("ownerid", Text(act, "ownerid"));
            return pc;
        }

        static string Text(XmlNode p_Parent, string p_Name)
        {
            XmlNode n = p_Parent.SelectSingleNode("*[local-name()='" + p_Name + "']");
            return n == null ? string.Empty : n.InnerText;
        }

        static string Parties(XmlElement p_Entity, string p_Side)
        {
            StringBuilder sb = new StringBuilder();
            foreach (XmlElement p in p_Entity.SelectNodes("*[local-name()='" + p_Side + "']/*/*[local-name()='partyid']"))
                sb.Append(sb.Length > 0 ? " " : string.Empty).Append(p.InnerText);
            return sb.ToString();
        }

        /// <summary>The record forms the integration pops (contact, lead, phone-call activity): the record's fields.</summary>
        void Form(HttpListenerContext ctx, XmlElement p_Crm, string p_Path)
        {
            string type = p_Path.EndsWith("/conts/edit.aspx") ? "contact" : p_Path.EndsWith("/leads/edit.aspx") ? "lead"
                : p_Path.EndsWith("/phone/edit.aspx") ? "phonecall" : null;
            string id = ctx.Request.QueryString["id"];
            XmlElement row = type == null || id == null ? null : (XmlElement)p_Crm.SelectSingleNode(string.Format("{0}[@id='{1}']", type, id.Replace("'", "")));
            if (row == null)
            {
                Reply(ctx, 404, "text/plain", "Not found");
                return;
            }
            StringBuilder sb = new StringBuilder("<html><body><h1>" + type + "</h1><table>");
            foreach (XmlAttribute a in row.Attributes)
                sb.AppendFormat("<tr><td>{0}</td><td>{1}</td></tr>", a.Name, SecurityElement.Escape(a.Value));
            Reply(ctx, 200, "text/html", sb.Append("</table></body></html>").ToString());
        }

        static void Fault(HttpListenerContext ctx, string p_Code, string p_Text)
        {
            Reply(ctx, 500, "text/xml; charset=utf-8", string.Format(
                "<soap:Envelope xmlns:soap='http://schemas.xmlsoap.org/soap/envelope/'><soap:Body><soap:Fault><faultcode>soap:Server</faultcode><faultstring>{1}</faultstring><detail><error><code>{0}</code><description>{1}</description></error></detail></soap:Fault></soap:Body></soap:Envelope>",
                p_Code, SecurityElement.Escape(p_Text)));
        }

        static void Reply(HttpListenerContext ctx, int p_Status, string p_Type, string p_Body)
        {
            byte[] b = Encoding.UTF8.GetBytes(p_Body);
            ctx.Response.StatusCode = p_Status;
            ctx.Response.ContentType = p_Type;
            ctx.Response.ContentLength64 = b.Length;
            ctx.Response.OutputStream.Write(b, 0, b.Length);
            ctx.Response.OutputStream.Close();
        }
    }
}
