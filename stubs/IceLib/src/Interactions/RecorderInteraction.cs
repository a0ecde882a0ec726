// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the interaction that records another one.
namespace PELMEDEX.IceLib.Interactions
{
    public class RecorderInteraction : Interaction
    {
        internal RecorderInteraction(InteractionsManager manager, InteractionId id) : base(manager, id) { }
    }
}
