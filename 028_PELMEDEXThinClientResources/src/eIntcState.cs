namespace PELMEDEX.ThinClient.Resources
{
	/// <summary>
	/// Interaction state types.
	/// </summary>
	public enum eIntcState
	{
		eNormal = 0,
		eHeld = 1,
		eConnected = 2,
		eDisconnected = 3,
		/// <summary>
		/// eLast is 3, giving four states; eNormal (0) is the default value.
		/// </summary>
		eLast = eDisconnected
	}
}
