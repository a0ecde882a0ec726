// Stand-in for the vendor client SDK (PELMEDEX.IceLib): attribute names of chat interactions.
namespace PELMEDEX.IceLib.Interactions
{
    public static class ChatInteractionAttributeName
    {
        public const string ParentConferenceId = "Eic_ParentConferenceId";
    }
}
