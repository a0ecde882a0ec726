// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the interaction through which a supervisor listens to another one.
namespace PELMEDEX.IceLib.Interactions
{
    public class MonitorInteraction : Interaction
    {
        internal MonitorInteraction(InteractionsManager manager, InteractionId id) : base(manager, id) { }
    }
}
