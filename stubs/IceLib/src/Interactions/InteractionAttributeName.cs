// Stand-in for the vendor client SDK (PELMEDEX.IceLib): names of interaction attributes.
namespace PELMEDEX.IceLib.Interactions
{
    public static partial class InteractionAttributeName
    {
        public const string State = "Eic_State";
        public const string RemoteName = "Eic_RemoteName";
        public const string InteractionType = "Eic_ObjectType";
        public const string ConferenceId = "Eic_ConferenceId";
    }
}
