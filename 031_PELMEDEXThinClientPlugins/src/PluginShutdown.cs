/*
 * Shuts down each plug-in in a set by taking its cached transition object from the plugin manager
 * and calling Shutdown on it. It also clears the plug-in's initialized flag, so other code treats
 * the plug-in as not initialized. It runs as the per-plug-in step of the concurrent run in the
 * base class.
 */
namespace PELMEDEX.ThinClient.Plugins
{
    public class PluginShutdown : ATransitionHandler
    {
        public PluginShutdown(PluginConfigurations theSet) : base(theSet, "PluginShutdown")
        {
        
        }

        /// <summary>
        /// A null set makes the base Run fetch every configuration from the plugin manager, so this
        /// form shuts down all known plug-ins.
        /// </summary>
        public PluginShutdown() : base(null, "PluginShutdown-All")
        {
        }

        protected override void DoTransition(PluginConfiguration pc)
        {
            using (TraceTopics.PluginSocket.scope("PluginShutdown.DoTransition: '{}'", pc.Path))
            {
                // The object is taken by the plug-in's proxy, the same key the initialize step
                // uses.
                APluginTransition hermeticTransition = PluginManager.Instance().PopCachedTransitionObject(pc.Proxy);

                // Even with no transition object the flag is cleared, so the plug-in counts as
                // uninitialized afterward.
                if (hermeticTransition == null)
                {
                    TraceTopics.PluginSocket.status("PluginIntialize - no transition handler found! So shutdown will not be called" +
                                                    "'{}' - {}", pc.Path);

                    // Set bool to indicate this plug-in was not initialized
                    pc.TransitionInitialized = false;

                    return;
                }

                // Shutdown is called only for a plug-in that is marked initialized. The flag is
                // cleared after Shutdown returns, so if Shutdown throws, the base class logs the
                // error and the flag stays true.
                if (pc.TransitionInitialized)
                {
                    //
                    // Explicitly shut down the plug-in
                    //
                    TraceTopics.PluginSocket.status("PluginShutdown - calling Shutdown(), '{}' - {}", pc.Path, 
                                                    hermeticTransition.ToString());

                    hermeticTransition.Shutdown();

                    // Set bool to indicate this plug-in was not initialized
                    pc.TransitionInitialized = false;
                }
                else
                {
                    TraceTopics.PluginSocket.status("PluginShutdown - skipping already shutdown, '{}' - {}", pc.Path, 
                                                    hermeticTransition.ToString());
                }
            }
        }
    }
}
