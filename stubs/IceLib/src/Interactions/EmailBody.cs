// Stand-in for the vendor client SDK (PELMEDEX.IceLib): one body of an e-mail in one content type (text/plain, text/html).
using System;

namespace PELMEDEX.IceLib.Interactions
{
    public class EmailBody
    {
        public EmailBody(string contentType, string content) { ContentType = contentType; Content = content ?? string.Empty; }
        public string ContentType { get; private set; }
        public string Content { get; private set; }
        public override string ToString() { return ContentType; }
    }
}
