// Stand-in for the vendor client SDK (PELMEDEX.IceLib): AsyncGetFaxPropertiesEventArgs.
using System;
using System.ComponentModel;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    public class AsyncGetFaxPropertiesEventArgs : AsyncCompletedEventArgs
    {
        public AsyncGetFaxPropertiesEventArgs(FaxEnvelopeProperties properties, Exception error, object userState) : base(error, false, userState) { FaxEnvelopeProperties = properties; }
        public FaxEnvelopeProperties FaxEnvelopeProperties { get; private set; }
    }
}
