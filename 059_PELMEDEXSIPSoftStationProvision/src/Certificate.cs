namespace PELMEDEX.SIPSoftStation.Provision
{
    /// <summary>The files of one device certificate for TLS/SRTP.</summary>
    public class Certificate
    {
        public string CertificatePath { get; set; }
        public string PrivateKeyPath { get; set; }
        public string TrustedCertificatePath { get; set; }
    }
}
