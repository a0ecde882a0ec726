// Stand-in for the vendor client SDK (PELMEDEX.IceLib): how a received e-mail was encrypted. On the stand-in server attribute
// Eic_EmailEncryption holds "status|algorithm|base64 certificate".
using System;
using System.Security.Cryptography.X509Certificates;

namespace PELMEDEX.IceLib.Interactions
{
    public class EmailEncryptionCertificate
    {
        internal EmailEncryptionCertificate(EmailEncryptionStatus status, string algorithm, X509Certificate2 certificate) { Status = status; Algorithm = algorithm; Certificate = certificate; }

        public EmailEncryptionStatus Status { get; private set; }
        public string Algorithm { get; private set; }
        public X509Certificate2 Certificate { get; private set; }

        /// <returns>null when the e-mail was not encrypted.</returns>
        internal static EmailEncryptionCertificate Parse(string text)
        {
            string[] f = (text ?? string.Empty).Split('|');
            if (f.Length != 3) return null;
            return new EmailEncryptionCertificate((EmailEncryptionStatus)Enum.Parse(typeof(EmailEncryptionStatus), f[0], true), f[1], EmailSignatureCertificate.ReadCertificate(f[2]));
        }
    }
}
