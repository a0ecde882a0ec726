/*
 * Detects and signals another running copy of the application over .NET Remoting IPC. The first
 * copy calls WatchForOtherInstances to publish a RemoteObject singleton; a later copy calls
 * InstanceRunning, which connects to that object, then PopOtherInstance, which raises
 * RemoteObject.Pop inside the first copy's process.
 */
using System;
using System.Collections;
using System.Security.Principal;
using System.Runtime.Serialization.Formatters;
using System.Windows.Forms;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Lifetime;

namespace PELMEDEX.SIPSoftStation.Desktop
{
    class OtherInstance : ISingleInstanceChecker
    {
        RemoteObject _Remote;

        public OtherInstance()
        {

        }

        public bool InstanceRunning()
        {
            if (_Remote == null)
            {
                _Remote = CreateInstance();
            }

            // A successful connection is cached; after a failed attempt the next call tries again.
            return _Remote != null;
            
        }

        public void PopOtherInstance()
        {
            // Uses the proxy cached by InstanceRunning, so that call must have returned true
            // first.
            _Remote.PopOtherInstance();
        }

        public void WatchForOtherInstances()
        {
            try
            {
                // Register a channel for communication between processes
                IDictionary properties = new Hashtable();
                properties["portName"] = "I3SoftPhone";
                // authorizedGroup restricts connections to the Windows account running this
                // process.
                properties["authorizedGroup"] = WindowsIdentity.GetCurrent().Name;
                BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
                serverProvider.TypeFilterLevel = TypeFilterLevel.Low;
                IpcServerChannel channel = new IpcServerChannel(properties, serverProvider);
                ChannelServices.RegisterChannel(channel, false);
                // The port name and this object URI must match the ipc address built in
                // CreateInstance.
                RemotingConfiguration.RegisterWellKnownServiceType(Type.GetType("PELMEDEX.SIPSoftStation.Desktop.RemoteObject"), "SIPSoftPhone", WellKnownObjectMode.Singleton);

            }
            catch { }
        }

        private RemoteObject CreateInstance()
        {
            RemoteObject remote = null;
            try
            {
                IpcChannel serverChannel = new IpcChannel();
                ChannelServices.RegisterChannel(serverChannel, false);

                // 'Activate' the server
                remote = (RemoteObject)Activator.GetObject(Type.GetType("PELMEDEX.SIPSoftStation.Desktop.RemoteObject"), "ipc://I3SoftPhone/SIPSoftPhone");


                if (remote != null)
                {
                    // GetObject only builds a proxy; IExist forces a real round trip, which throws
                    // when no server is listening, and the catch turns that into null.
                    remote.IExist();
                    ChannelServices.UnregisterChannel(serverChannel);
                }

            }
            catch (Exception)
            {
                remote = null;
            }

            return remote;
        }
    }
}
