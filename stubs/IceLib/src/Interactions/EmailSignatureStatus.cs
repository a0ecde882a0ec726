// Stand-in for the vendor client SDK (PELMEDEX.IceLib): result of checking an e-mail's digital signature (failures combine as flags).
using System;
using System.Collections.Generic;

namespace PELMEDEX.IceLib.Interactions
{
    [Flags]
    public enum EmailSignatureStatus { None = 0, Ok = 1, UnableToDetermine = 2, CertificateNotTrusted = 4, EmailModified = 8, EmailHeaderMismatchWithSignerCert = 16 }
}
