namespace PELMEDEX.ThinClient.Resources
{
	/// <summary>
	/// Capability masks for actions (bits of the interaction's Eic_Capabilities; an action is enabled when any bit is set).
	/// </summary>
	public static class eActnCapabilities
	{
		/// <summary>Every capability bit (consult 1 ... transfer 4096): the interaction allows some action at all.</summary>
		public const int SomeActionOnIntx = 0x1FFF;
	}
}
