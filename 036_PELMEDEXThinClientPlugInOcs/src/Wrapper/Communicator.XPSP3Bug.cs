using System;
using System.Runtime.InteropServices;

namespace PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper
{
    public partial class Communicator
    {
        /// <summary>
        /// Detects the known Communicator fault after a Windows XP SP2 to SP3 upgrade: the messenger object is created,
        /// but its event interface is no longer registered, so subscribing to any of its events fails with an
        /// InvalidCastException (or a COMException). A dummy handler is subscribed and removed again; a failure sets
        /// CommunicatorXPSP3Bug, which makes the plug-in leave the integration off.
        /// </summary>
        private void CheckForCommunicatorBug()
        {
            using (TraceTopics.OcsPlugin.scope())
            {
                m_CommunicatorXPSP3Bug = false;
                try
                {
                    InternalMessenger.OnSignout += DummyEventHandler;
                    InternalMessenger.OnSignout -= DummyEventHandler;
                }
                catch (InvalidCastException e)
                {
                    TraceTopics.OcsPlugin.exception(e, "Communicator events cannot be subscribed to (XP SP3 bug)");
                    m_CommunicatorXPSP3Bug = true;
                }
                catch (COMException e)
                {
                    TraceTopics.OcsPlugin.exception(e, "Communicator events cannot be subscribed to (XP SP3 bug)");
                    m_CommunicatorXPSP3Bug = true;
                }
                TraceTopics.OcsPlugin.status("Communicator XP SP3 bug present: {}", m_CommunicatorXPSP3Bug);
            }
        }
    }
}
