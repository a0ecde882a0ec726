using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace PELMEDEX.SIPSoftStation.Provision
{
    /// <summary>Client certificates for a provisioning server, from the current user's certificate store.</summary>
    public static class LoadConfigurationPage
    {
        /// <summary>The certificate issued for this host (subject CN=host), or null.</summary>
        public static X509Certificate RequestCertificate(string host)
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                return store.Certificates.Cast<X509Certificate2>().FirstOrDefault(c => string.Equals(c.GetNameInfo(X509NameType.SimpleName, false), host, StringComparison.OrdinalIgnoreCase));
            }
            catch (System.Security.Cryptography.CryptographicException) { return null; }
            finally { store.Close(); }
        }

        /// <summary>As RequestCertificate; no certificate authority is reachable to issue a new one, so null when the store has none.</summary>
        public static X509Certificate RequestAndCreateCertificate(string host)
        {
            return RequestCertificate(host);
        }
    }
}
