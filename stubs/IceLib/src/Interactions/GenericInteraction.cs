// Stand-in for the vendor client SDK (PELMEDEX.IceLib): an interaction of a generic object (neither call, chat, e-mail nor callback).
namespace PELMEDEX.IceLib.Interactions
{
    public class GenericInteraction : Interaction
    {
        internal GenericInteraction(InteractionsManager manager, InteractionId id) : base(manager, id) { }
    }
}
