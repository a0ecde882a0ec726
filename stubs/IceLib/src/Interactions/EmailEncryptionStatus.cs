// Stand-in for the vendor client SDK (PELMEDEX.IceLib): how an e-mail was encrypted.
using System;
using System.Collections.Generic;

namespace PELMEDEX.IceLib.Interactions
{
    public enum EmailEncryptionStatus { None, Ok, OK = Ok, Failed, Denied }
}
