// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the agent's response to an e-mail (a reply, or the new outbound e-mail) with
// what came in (original attachments, signatures, encryption). Read from the e-mail's interaction record on the stand-in server:
// a response not yet saved starts as a reply to the sender ("RE: " subject, the original text quoted).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PELMEDEX.IceLib.Server;
using S = PELMEDEX.IceLib.Server.StandInServer;

namespace PELMEDEX.IceLib.Interactions
{
    public class EmailResponse
    {
        internal const string HtmlContentType = "text/html";

        internal EmailResponse(ServerInteraction i)
        {
            Func<string, string> a = name => i == null ? string.Empty : i[name];
            OriginalAttachments = EmailAttachment.ParseList(a(S.EmailAttachments));
            OriginalDigitalSignatures = EmailSignatureCertificate.ParseList(a("Eic_EmailSignatures"));
            OriginalEncryptionCertificate = EmailEncryptionCertificate.Parse(a("Eic_EmailEncryption"));
            Attachments = EmailAttachment.ParseList(a(S.ResponseAttachments));
            Bodies = new Collection<EmailBody>();
            if (a(S.ResponseSaved) == "1")
            {
                Sender = EmailAddress.Parse(a(S.ResponseSender));
                Subject = a(S.ResponseSubject);
                Body = a(S.ResponseBody);
                ToRecipients = EmailAddress.ParseList(a(S.ResponseTo));
                CcRecipients = EmailAddress.ParseList(a(S.ResponseCc));
                BccRecipients = EmailAddress.ParseList(a(S.ResponseBcc));
                if (a(S.ResponseHtmlBody).Length > 0) Bodies.Add(new EmailBody(HtmlContentType, a(S.ResponseHtmlBody)));
            }
            else
            {
                // Replies come from the mailbox the e-mail came to (a new outbound e-mail's response holds its own sender and recipient).
                Sender = EmailAddress.Parse(a(S.ResponseSender)) ?? EmailAddress.ParseList(a(S.EmailTo)).FirstOrDefault() ?? new EmailAddress(string.Empty, string.Empty);
                ToRecipients = EmailAddress.ParseList(a(S.ResponseTo));
                if (ToRecipients.Count == 0 && a("Eic_RemoteAddress").Length > 0) ToRecipients.Add(new EmailAddress(a("Eic_RemoteAddress"), a("Eic_RemoteName")));
                CcRecipients = new Collection<EmailAddress>();
                BccRecipients = new Collection<EmailAddress>();
                string subject = a(S.EmailSubject);
                Subject = subject.Length == 0 || subject.StartsWith("RE:", StringComparison.OrdinalIgnoreCase) ? subject : "RE: " + subject;
                string from = a("Eic_RemoteName").Length > 0 ? a("Eic_RemoteName") + " <" + a("Eic_RemoteAddress") + ">" : a("Eic_RemoteAddress");
                Body = a(S.EmailBody).Length == 0 ? string.Empty
                    : "\r\n\r\n-----Original Message-----\r\nFrom: " + from + "\r\nSubject: " + subject + "\r\n\r\n" + a(S.EmailBody);
                if (a(S.EmailHtmlBody).Length > 0)
                    Bodies.Add(new EmailBody(HtmlContentType, "<p></p><hr/><p><b>From:</b> " + System.Net.WebUtility.HtmlEncode(from) + "<br/><b>Subject:</b> "
                        + System.Net.WebUtility.HtmlEncode(subject) + "</p>" + a(S.EmailHtmlBody)));
            }
        }

        public EmailAddress Sender { get; private set; }
        public string Subject { get; set; }
        /// <summary>The plain-text body.</summary>
        public string Body { get; set; }
        /// <summary>Bodies in other content types (the HTML body).</summary>
        public Collection<EmailBody> Bodies { get; private set; }
        public Collection<EmailAddress> ToRecipients { get; private set; }
        public Collection<EmailAddress> CcRecipients { get; private set; }
        public Collection<EmailAddress> BccRecipients { get; private set; }
        /// <summary>Files attached to the response (uploaded with EmailInteraction.UploadAttachmentAsync).</summary>
        public ReadOnlyCollection<EmailAttachment> Attachments { get; private set; }
        public ReadOnlyCollection<EmailAttachment> OriginalAttachments { get; private set; }
        public ReadOnlyCollection<EmailSignatureCertificate> OriginalDigitalSignatures { get; private set; }
        /// <summary>null when the e-mail came unencrypted.</summary>
        public EmailEncryptionCertificate OriginalEncryptionCertificate { get; private set; }

        /// <summary>An outbound e-mail is sent from <paramref name="sender"/> (the workgroup mailbox); kept when the response is saved.</summary>
        public void InitializeResponseForOutbound(EmailAddress sender)
        {
            if (sender != null) Sender = sender;
        }

        /// <summary>The attributes that store this response (attachments are stored as they are uploaded or removed).</summary>
        internal Dictionary<string, string> ToAttributes()
        {
            EmailBody html = Bodies.FirstOrDefault(b => string.Equals(b.ContentType, HtmlContentType, StringComparison.OrdinalIgnoreCase));
            return new Dictionary<string, string>
            {
                { S.ResponseSaved, "1" }, { S.ResponseSender, Sender == null ? string.Empty : Sender.ToString() }, { S.ResponseSubject, Subject ?? string.Empty },
                { S.ResponseBody, Body ?? string.Empty }, { S.ResponseHtmlBody, html == null ? string.Empty : html.Content },
                { S.ResponseTo, EmailAddress.FormatList(ToRecipients) }, { S.ResponseCc, EmailAddress.FormatList(CcRecipients) }, { S.ResponseBcc, EmailAddress.FormatList(BccRecipients) }
            };
        }
    }
}
