// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): e-mail interactions. An e-mail's message and the agent's response
// (draft) are attributes of its interaction record: the message in Eic_Subject, Eic_RemoteName/Eic_RemoteAddress (sender),
// Eic_EmailTo, Eic_EmailCc, Eic_EmailBody, Eic_EmailHtmlBody, Eic_EmailAttachments; the response in Eic_Response*. Sending a
// reply creates the outgoing e-mail interaction and ends the received one; a new outbound e-mail is itself sent and ended.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PELMEDEX.IceLib.Server
{
    public partial class StandInServer
    {
        public const string EmailSubject = "Eic_Subject", EmailTo = "Eic_EmailTo", EmailCc = "Eic_EmailCc", EmailBcc = "Eic_EmailBcc", EmailFrom = "Eic_EmailFrom",
            EmailBody = "Eic_EmailBody", EmailHtmlBody = "Eic_EmailHtmlBody", EmailAttachments = "Eic_EmailAttachments", EmailSent = "Eic_EmailSent",
            ResponseSaved = "Eic_ResponseSaved", ResponseSender = "Eic_ResponseSender", ResponseSubject = "Eic_ResponseSubject", ResponseTo = "Eic_ResponseTo",
            ResponseCc = "Eic_ResponseCc", ResponseBcc = "Eic_ResponseBcc", ResponseBody = "Eic_ResponseBody", ResponseHtmlBody = "Eic_ResponseHtmlBody",
            ResponseAttachments = "Eic_ResponseAttachments";

        /// <summary>A new outbound e-mail of the user, connected on the user's queue; its response holds sender and recipient.</summary>
        public ServerInteraction MakeEmail(string userId, IDictionary<string, string> attrs)
        {
            return Run(() =>
            {
                ServerUser u = User(userId);
                ServerInteraction i = New(InteractionKind.Email, "O", attrs);
                i.Attributes["Eic_UserName"] = u.Id;
                i.State = "C";
                Place(i, u.QueueId);
                return i;
            });
        }

        /// <summary>Sets several attributes at once (one change event).</summary>
        public void SetAttributes(long id, IDictionary<string, string> attrs)
        {
            Run(() => { ServerInteraction i = Get(id); foreach (KeyValuePair<string, string> a in attrs) i.Attributes[a.Key] = a.Value ?? string.Empty; Touch(i); });
        }

        /// <summary>Replaces an attribute by what <paramref name="edit"/> makes of it, under the server's lock.</summary>
        public void EditAttribute(long id, string name, Func<string, string> edit)
        {
            Run(() => { ServerInteraction i = Get(id); i.Attributes[name] = edit(i[name]) ?? string.Empty; Touch(i); });
        }

        /// <summary>Sends the saved response of e-mail <paramref name="id"/> and gives the sent e-mail.</summary>
        public ServerInteraction SendEmail(long id, string userId)
        {
            return Run(() =>
            {
                ServerInteraction i = Live(id);
                ServerUser u = User(userId);
                if (i.Kind != InteractionKind.Email) throw new IceLibException("Interaction " + id + " is not an e-mail.");
                if (i[ResponseSaved] != "1") throw new IceLibException("The e-mail has no saved response to send.");
                if ((i[ResponseTo] + i[ResponseCc] + i[ResponseBcc]).Trim(' ', ';').Length == 0) throw new IceLibException("The e-mail has no recipients.");
                string to = i[ResponseTo].Split(';')[0].Trim();
                int lt = to.IndexOf('<');
                Dictionary<string, string> sent = new Dictionary<string, string>
                {
                    { EmailSubject, i[ResponseSubject] }, { EmailFrom, i[ResponseSender] }, { EmailTo, i[ResponseTo] }, { EmailCc, i[ResponseCc] }, { EmailBcc, i[ResponseBcc] },
                    { EmailBody, i[ResponseBody] }, { EmailHtmlBody, i[ResponseHtmlBody] }, { EmailAttachments, i[ResponseAttachments] },
                    { EmailSent, DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'") }, { "Eic_UserName", u.Id },
                    { "Eic_RemoteAddress", lt < 0 ? to : to.Substring(lt + 1).TrimEnd('>', ' ') }, { "Eic_RemoteName", lt <= 0 ? string.Empty : to.Substring(0, lt).Trim() }
                };
                ServerInteraction o = i;
                if (i["Eic_CallDirection"] == "O") foreach (KeyValuePair<string, string> a in sent) i.Attributes[a.Key] = a.Value;
                else
                {
                    sent["Eic_EmailInReplyTo"] = i.Id.ToString();
                    o = New(InteractionKind.Email, "O", sent);
                    o.Visited.Add(u.QueueId);
                    o.State = "I";
                }
                End(i, "I");
                Tracing.TraceStatus("E-mail " + o.Id + " sent by " + u.Id + " to " + o[EmailTo]);
                return o;
            });
        }

        /// <summary>Directory entries with an e-mail address whose address, first, last, full or company name starts with <paramref name="name"/>.</summary>
        public List<KeyValuePair<string, string>> ResolveEmail(string name)
        {
            string n = (name ?? string.Empty).Trim();
            List<KeyValuePair<string, string>> found = new List<KeyValuePair<string, string>>();
            if (n.Length == 0) return found;
            lock (SyncRoot)
                foreach (ServerContact c in Data.Directories.SelectMany(d => d.Contacts))
                {
                    string address = c["EmailAddress"], full = (c["FirstName"] + " " + c["LastName"]).Trim();
                    if (address.Length == 0 || found.Exists(f => Same(f.Key, address))) continue;
                    if (new[] { address, c["FirstName"], c["LastName"], full, c["LastName"] + ", " + c["FirstName"], c["CompanyName"] }.Any(s => s.StartsWith(n, StringComparison.OrdinalIgnoreCase)))
                        found.Add(new KeyValuePair<string, string>(address, full.Length > 0 ? full : c["CompanyName"].Length > 0 ? c["CompanyName"] : address));
                }
            return found;
        }
    }
}
