namespace PELMEDEX.ThinClient
{  
	/// <summary>
	/// This defines the known action state bits that appear in the sequence of state objects in 
	/// notifications of the STRING_VECTOR_STATE/VALUE_ENCODING_STATES type sent by the server for 
	/// interactions. Clients should define attributes (one per interaction type supported) of this 
	/// type to extract the current known capabilities for each interaction. Not all state bits 
	/// apply to all interaction types, and interaction types can define custom extensions to this 
	/// list.
	/// </summary>
	public class CapabilityState
	{
		/// <summary>
		/// STATE_MUTED is zero, so "(state &amp; STATE_MUTED) != 0" is never true and it cannot be
		/// tested as a bit the way the others can.
		/// </summary>
		public const int STATE_MUTED     = 0x00;
		public const int STATE_LISTENED  = 0x01;
        /// <summary>
        /// The other states are single bits, 0x01 up to 0x100, and can be OR-ed together. 0x100
        /// needs more than one byte.
        /// </summary>
        public const int STATE_COACHED   = 0x02;
		public const int STATE_RECORDING = 0x04;
		public const int STATE_PAUSED    = 0x08;
		public const int STATE_HELD      = 0x10;
		public const int STATE_PRIVATE   = 0x20;
		public const int STATE_MESSAGING = 0x40;
		public const int STATE_CONNECTED = 0x80;
		public const int STATE_DISCONNECTED = 0x100;
	}
}
