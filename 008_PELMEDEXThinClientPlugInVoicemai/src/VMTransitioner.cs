/*
 * A plugin transition whose only work in Initialize is writing a status trace entry.
 */
using PELMEDEX.ThinClient.Plugins;

namespace PELMEDEX.ThinClient.PlugIn.Voicemail
{
    public class VMTransitioner : APluginTransition
    {
        public VMTransitioner()
        {
        }

        public override void Initialize()
        {
            TraceTopics.VoicemailPlugin.status("VMTransitioner::Initialize");
        }
    }
}
