/*
 * Initializes each plug-in in a given set by calling Initialize on its cached transition object,
 * as the per-plug-in step of the concurrent run in the base class. The base class calls
 * DoTransition once per plug-in on its own worker thread, and it logs and swallows any exception
 * thrown here. Passing a null set makes Run fetch every configuration the plugin manager knows.
 */
namespace PELMEDEX.ThinClient.Plugins
{
    public class PluginIntialize :
        ATransitionHandler
    {
        public PluginIntialize(PluginConfigurations theSet) : base(theSet, "PluginIntialize")
        {
        }

        protected override void DoTransition(PluginConfiguration pc)
        {
            using (TraceTopics.PluginSocket.scope("PluginIntialize.DoTransition: '{}'", pc.Path))
            {
                // The transition object is looked up by the plug-in's proxy, the same key the
                // shutdown step uses.
                APluginTransition hermeticTransition = PluginManager.Instance().GetCachedTransitionObject(pc.Proxy);

                // With no transition object the plug-in's initialized flag is left as it was.
                if (hermeticTransition == null)
                {
                    TraceTopics.PluginSocket.status("PluginIntialize - no transition handler found for this assembly! " +
                                                    "'{}' - {}", pc.Path);
                    return;
                }


                // The flag is stored on the shared proxy, so a plug-in that is already initialized
                // is skipped. It is set only after Initialize returns, so if Initialize throws,
                // the flag stays false and a later pass over uninitialized plug-ins tries again.
                if (!pc.TransitionInitialized)
                {
                    //
                    // Explicitly load and Initialize the plug-in
                    //
                    TraceTopics.PluginSocket.status("PluginIntialize - calling Initialize(), '{}' - {}", pc.Path, 
                                                    hermeticTransition.ToString());
                    hermeticTransition.Initialize();

                    // Set bool to indicate this plug-in is initialized
                    pc.TransitionInitialized = true;
                }
                else
                {
                    TraceTopics.PluginSocket.status("PluginIntialize - skipping already initialized, '{}' - {}", pc.Path, 
                                                    hermeticTransition.ToString());
                }
            }
        }

    }
}
