// Stand-in for the vendor client SDK (PELMEDEX.IceLib): WatchedAttributesEventArgs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PELMEDEX.IceLib.People
{
    public class WatchedAttributesEventArgs : EventArgs
    {
        public WatchedAttributesEventArgs(IEnumerable<string> attributeNames) { AttributeNames = attributeNames.ToArray(); }
        public string[] AttributeNames { get; private set; }
    }
}
