// Stand-in for the vendor client SDK (PELMEDEX.IceLib): result of checking an e-mail's digital signature.
using System;
using System.Collections.Generic;

namespace PELMEDEX.IceLib.Interactions
{
    public enum EmailSignatureStatus { None, Ok, UnableToDetermine, CertificateNotTrusted, EmailModified, EmailHeaderMismatchWithSignerCert }
}
