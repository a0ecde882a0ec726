// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a digital signature of a received e-mail: the signer's certificate and
// what checking it gave. On the stand-in server attribute Eic_EmailSignatures lists them one a line, "status|base64 certificate".
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace PELMEDEX.IceLib.Interactions
{
    public class EmailSignatureCertificate
    {
        internal EmailSignatureCertificate(EmailSignatureStatus status, X509Certificate2 certificate) { Status = status; Certificate = certificate; }

        public EmailSignatureStatus Status { get; private set; }
        public X509Certificate2 Certificate { get; private set; }
        /// <summary>The signer (shown in the certificate list).</summary>
        public string Subject { get { return Certificate == null ? string.Empty : Certificate.Subject; } }

        internal static ReadOnlyCollection<EmailSignatureCertificate> ParseList(string text)
        {
            return (text ?? string.Empty).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split('|')).Where(f => f.Length == 2)
                .Select(f => new EmailSignatureCertificate((EmailSignatureStatus)Enum.Parse(typeof(EmailSignatureStatus), f[0], true), ReadCertificate(f[1]))).ToList().AsReadOnly();
        }

        internal static X509Certificate2 ReadCertificate(string base64)
        {
            return string.IsNullOrEmpty(base64) ? null : new X509Certificate2(Convert.FromBase64String(base64));
        }
    }
}
