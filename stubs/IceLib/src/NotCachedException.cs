// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a value was read that is not being watched (so not cached).
using System;

namespace PELMEDEX.IceLib
{
    [Serializable]
    public class NotCachedException : IceLibException
    {
        public NotCachedException(string message) : base(message) { }
    }
}
