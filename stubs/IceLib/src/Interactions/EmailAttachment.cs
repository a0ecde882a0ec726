// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a file attached to an e-mail. The stand-in server keeps the file among its
// server files (see RemoteFileHelper.ServerPath); the e-mail's attribute lists the attachments one a line, "name|content id|server file".
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PELMEDEX.IceLib.Interactions
{
    public class EmailAttachment
    {
        internal EmailAttachment(string name, string contentId, string serverFile) { Name = name; ContentId = contentId ?? string.Empty; ServerFile = serverFile; }

        public string Name { get; private set; }
        /// <summary>The Content-ID an HTML body refers to (cid:...); empty for a plain file attachment.</summary>
        public string ContentId { get; private set; }
        /// <summary>An inline image of an HTML body rather than a file attachment.</summary>
        public bool HasInlineAttachment { get { return ContentId.Length > 0; } }
        internal string ServerFile { get; private set; }

        public override string ToString() { return Name; }

        internal static ReadOnlyCollection<EmailAttachment> ParseList(string text)
        {
            return (text ?? string.Empty).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(l => l.Split('|')).Where(f => f.Length == 3).Select(f => new EmailAttachment(f[0], f[1], f[2])).ToList().AsReadOnly();
        }

        internal static string FormatList(IEnumerable<EmailAttachment> attachments)
        {
            return string.Join("\n", attachments.Select(a => a.Name + "|" + a.ContentId + "|" + a.ServerFile).ToArray());
        }
    }
}
