// Stand-in for the vendor client SDK (PELMEDEX.IceLib.ProcessAutomation): how a process instance is started.
using PELMEDEX.IceLib.Interactions;

namespace PELMEDEX.IceLib.ProcessAutomation
{
    public class ProcessLaunchParameters
    {
        /// <summary>An interaction the new instance is linked to.</summary>
        public InteractionId AssociatedInteraction { get; set; }
        /// <summary>Debug runs a designer's flow (at Version) as a test.</summary>
        public ProcessLaunchMode ProcessLaunchMode { get; set; }
        /// <summary>The flow version a Debug launch runs.</summary>
        public string Version { get; set; }
    }
}
