// Stand-in for the vendor client SDK (PELMEDEX.IceLib.ProcessAutomation): how a process instance is started.
using PELMEDEX.IceLib.Interactions;

namespace PELMEDEX.IceLib.ProcessAutomation
{
    public class ProcessLaunchParameters
    {
        /// <summary>An interaction the new instance is linked to.</summary>
        public InteractionId AssociatedInteraction { get; set; }
    }
}
