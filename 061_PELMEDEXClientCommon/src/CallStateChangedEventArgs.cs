/*
 * Event data carrying the CallInfo of a call whose state changed.
 */
using System;

namespace PELMEDEX.Client.Common
{
    public class CallStateChangedEventArgs : EventArgs
    {
        public CallStateChangedEventArgs(CallInfo callInfo) { CallInfo = callInfo; }
        public CallInfo CallInfo { get; private set; }
    }
}
