using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    /// <summary>
    /// Contains methods supporting common string parsing scenarios
    /// </summary>
    public static class StringHelpers
    {
        /// <summary>
        /// Converts a RoleType value to a localized string equivalent
        /// </summary>
        /// <param name="role">The RoleType to be converted</param>
        /// <returns>A RoleType converted to a string</returns>
        public static string RoleTypeToString(RoleType role)
        {
            // Any role other than these three, including a value added later, maps to the Unknown
            // text and never throws.
            switch (role)
            {
                case RoleType.Initiator:
                    return ResourcesEx.ParticipantRole_Initiator;
                case RoleType.Respondent:
                    return ResourcesEx.ParticipantRole_Respondent;
                case RoleType.Participant:
                    return ResourcesEx.ParticipantRole_Participant;
                default:
                    return ResourcesEx.ParticipantRole_Unknown;
            }
        }
    }
}
