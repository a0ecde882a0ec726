namespace PELMEDEX.ThinClient
{
	/// <summary>
	/// This defines the known interaction media types supported by the server. External clients
    /// can observe interactions of any/all known types, and walk through those interactions via
	/// the API. Simultaneous operation across media types is not yet supported.
	/// </summary>
	public class InteractionMediaType
	{
		// interaction media types
		public const long INTERACTION_MEDIA_TYPE_NONE		 = 0x0000000000000000;
        /// <summary>
        /// Each media type is its own bit, so a set of types is made by OR-ing values together, for
        /// example CALL | CHAT = 0x5. NONE is the empty set.
        /// </summary>
        public const long INTERACTION_MEDIA_TYPE_CALL		 = 0x0000000000000001;	// v2.95
        public const long INTERACTION_MEDIA_TYPE_CALLBACK	 = 0x0000000000000002;	// v2.95
        public const long INTERACTION_MEDIA_TYPE_CHAT		 = 0x0000000000000004;	// v2.95
        public const long INTERACTION_MEDIA_TYPE_EMAIL       = 0x0000000000000008;	// v2.95
        public const long INTERACTION_MEDIA_TYPE_GENERIC     = 0x0000000000000010;	// v2.95
        public const long INTERACTION_MEDIA_TYPE_MONITOR     = 0x0000000000000020;	// v2.95
        public const long INTERACTION_MEDIA_TYPE_RECORDER    = 0x0000000000000040;
        public const long INTERACTION_MEDIA_TYPE_WORK_ITEM   = 0x0000000000000080;
        /// <summary>
        /// ALL sets all 63 low bits and leaves the sign bit clear, so it stays positive in a signed
        /// long and includes any type bits added later.
        /// </summary>
        public const long INTERACTION_MEDIA_TYPE_ALL			 = 0x7FFFFFFFFFFFFFFF;	// v2.2
    }
}
