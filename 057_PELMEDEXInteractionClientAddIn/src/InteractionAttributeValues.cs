/*
 * Constant values compared against interaction attributes: an object type for work items, and the
 * two Eic_State letters that mark an interaction as disconnected externally or internally.
 */
namespace PELMEDEX.InteractionClient.AddIn
{
    /// <summary>Values of interaction attributes.</summary>
    public static class InteractionAttributeValues
    {
        public static class InteractionType
        {
            public const string WorkItem = "Work Item";
        }

        /// <summary>Eic_State letters.</summary>
        public static class State
        {
            public const string ExternalDisconnect = "E";
            public const string InternalDisconnect = "I";
        }
    }
}
