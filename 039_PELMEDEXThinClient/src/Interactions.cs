namespace PELMEDEX.ThinClient
{
    public delegate void InteractionLostRightsEvent(Interaction p_Interaction);

    // Must match enum in Common/Client/Client.h
    public enum MakeCallParams
    {
        /// <summary>
        /// The values 33 to 35 have to stay in step with the native enum, so they are fixed rather
        /// than implicit.
        /// </summary>
        eModeSyncCallAllocd = 33,
        eModeSyncCallStarted = 34,
        eModeSyncCallCompleted = 35,
        // Call options (flags above the native values).
        UserInitiated = 0x100, NoNodeRouting = 0x200, EnableRinging = 0x400, AutoAnswer = 0x800, StartMuted = 0x1000, MWIEnableWithUserOptions = 0x2000,
        // A callback the agent returns: placed by the user, the station rings and answers by itself, unmuted.
        DefaultCallback = UserInitiated | EnableRinging | AutoAnswer,
        // Place the call without the dial options dialog; show the new call in the client.
        MakeCall_PlaceDirect = 0x4000, MakeCall_ShowUi = 0x8000
    }
}
