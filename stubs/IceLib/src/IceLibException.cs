// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the SDK's exception.
using System;

namespace PELMEDEX.IceLib
{
    [Serializable]
    public class IceLibException : Exception
    {
        public IceLibException() { }
        public IceLibException(string message) : base(message) { }
        public IceLibException(string message, Exception innerException) : base(message, innerException) { }
    }
}
