namespace PELMEDEX.ThinClient
{
	/// <summary>
	/// This defines the known actions applicable to a particular interaction type. Not all of
    /// these are supported by all interaction types, and many interaction types support
    /// interaction-specific extensions as well.
	/// </summary>
	public class InteractionCapability
	{
        public const int CAPABILITY_NONE = 0x00000000;
		/// <summary>
		/// These flags are single bits meant to be OR-ed into a mask and tested with &amp;.
		/// CAPABILITY_NONE (zero) can't be tested that way, so compare the whole mask with zero
		/// instead.
		/// </summary>
		public const int CAPABILITY_CONSULT = 0x00000001;
		public const int CAPABILITY_DISCONNECT = 0x00000002;
		public const int CAPABILITY_HOLD = 0x00000004;
		public const int CAPABILITY_LISTEN = 0x00000008;
		public const int CAPABILITY_MESSAGING = 0x00000010;
		public const int CAPABILITY_MUTE = 0x00000020;
		public const int CAPABILITY_PARK = 0x00000040;
        public const int CAPABILITY_PAUSE = 0x00000080;
        public const int CAPABILITY_PICKUP = 0x00000100;
		public const int CAPABILITY_PRIVATE = 0x00000200;
		public const int CAPABILITY_RECORD = 0x00000400;
		public const int CAPABILITY_REQUEST_HELP = 0x00000800;
		public const int CAPABILITY_TRANSFER = 0x00001000;
		public const int CAPABILITY_JOIN = 0x00002000;
		public const int CAPABILITY_OBJECTWINDOW = 0x00004000;
        public const int CAPABILITY_CONFERENCEABLE = 0x00008000;
        public const int CAPABILITY_SIDEBAR_CHAT = 0x00010000;
		/// <summary>
		/// This is the sign bit. The unchecked cast makes the value negative (int.MinValue), so a
		/// mask with COACHING set is below zero and a "mask &gt; 0" check is wrong.
		/// </summary>
		public const int CAPABILITY_COACHING = unchecked((int)0x80000000);
	}
}
