// Stand-in for the vendor client SDK (PELMEDEX.IceLib): watched server parameters that changed.
using System;
using System.Collections.ObjectModel;

namespace PELMEDEX.IceLib.Connection.Extensions
{
    public class ServerParametersChangedEventArgs : EventArgs
    {
        public ServerParametersChangedEventArgs(ReadOnlyCollection<ServerParameter> serverParameters) { ServerParameters = serverParameters; }
        public ReadOnlyCollection<ServerParameter> ServerParameters { get; private set; }
    }
}
