namespace PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper
{
    using System;

    /// <summary>
    /// Defines the different types of media we can send
    /// to contacts.
    /// </summary>
	[Serializable]
    public enum ConversationType
    {
        /// <summary>
        /// Each value is a distinct bit, so types can be combined with a bitwise OR.
        /// </summary>
        InstantMessage = 0x00000001,

        Phone = 0x00000002,

        LiveMeeting = 0x00000004,

        Audio = 0x00000008,
		Video = 0x00000010,
		Pstn = 0x00000020,
	}
}
