/*
 * Serves as the transition plug-in for the auto status changer, forwarding the Initialize and
 * Shutdown calls to the shared StatusChangerRuntime instance. Each entry point, including the
 * constructor, runs inside its own trace scope and catches and traces any exception, so a failure
 * in the runtime does not propagate to the caller.
 */
using System;

using PELMEDEX.ThinClient.Plugins;

namespace PELMEDEX.ThinClient.PlugIn.AutoStatusChanger
{
    // The single point & object for the plugin.  Delegates most of its work the 
    // StatusChangerRuntime.
    public class TCStatusChanger : APluginTransition
    {
        public TCStatusChanger()
        {
            using (ScopeTrace scope = TraceTopics.AutoStatusChanger.scope("TCStatusChanger.ctor"))
            {
                try
                {
                    // The local is never used; the line only accesses Instance inside the try, so
                    // an exception from obtaining the runtime is traced here.
                    StatusChangerRuntime runtime = StatusChangerRuntime.Instance;

                }
                catch (Exception e)
                {
                    TraceTopics.AutoStatusChanger.exception(e, "Exception caught in TCStatusChanger constructor");

                }
            }

        }

        // Called when the plugin ought to Initialize itself
        public override void Initialize()
        {
            using (ScopeTrace scope = TraceTopics.AutoStatusChanger.scope("TCStatusChanger.Initialize"))
            {
                try
                {
                    // Exceptions from runtime initialization are traced and swallowed, so this
                    // transition always returns normally.
                    StatusChangerRuntime.Instance.Initialize();
                }
                catch (Exception e)
                {

                    TraceTopics.AutoStatusChanger.exception(e, "Exception caught in Initialize transition for AutoStatusChanger");
                }
            }

        }

        // Called when the plugin ought to deinitialize itself
        public override void Shutdown()
        {
            using (ScopeTrace scope = TraceTopics.AutoStatusChanger.scope("TCStatusChanger.Shutdown"))
            {
                try
                {
                    StatusChangerRuntime.Instance.Shutdown();
                }
                catch (Exception e)
                {

                    TraceTopics.AutoStatusChanger.exception(e, "Exception caught in Shutdown transition for AutoStatusChanger");

                }
            }
        }
    }
}
