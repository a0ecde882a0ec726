using System;
using System.Collections.Generic;
using System.IO;

namespace PELMEDEX.SIPSoftStation.Provision
{
    /// <summary>
    /// The device certificates of this user, by thumbprint: each subfolder of %APPDATA%\SIP Soft Station\Certificates
    /// that holds certificate.pem, privatekey.pem and trusted.pem is one certificate (the folder name is the thumbprint).
    /// </summary>
    public class Certificates
    {
        static Certificates _Instance;
        public IDictionary<string, Certificate> DeviceCertificates { get; private set; }

        public static Certificates Instance() { return _Instance ?? (_Instance = new Certificates()); }

        Certificates()
        {
            DeviceCertificates = new Dictionary<string, Certificate>(StringComparer.OrdinalIgnoreCase);
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SIP Soft Station", "Certificates");
            if (!Directory.Exists(dir)) return;
            foreach (string d in Directory.GetDirectories(dir))
            {
                Certificate c = new Certificate { CertificatePath = Path.Combine(d, "certificate.pem"), PrivateKeyPath = Path.Combine(d, "privatekey.pem"), TrustedCertificatePath = Path.Combine(d, "trusted.pem") };
                if (File.Exists(c.CertificatePath) && File.Exists(c.PrivateKeyPath) && File.Exists(c.TrustedCertificatePath))
                    DeviceCertificates[Path.GetFileName(d)] = c;
            }
        }
    }
}
