namespace PELMEDEX.ThinClient.Resources
{
	/// <summary>
	/// Interaction image size.
	/// </summary>
	public enum eIntcSize
	{
		e32 = 0,
		e16 = 1,
		/// <summary>
		/// eLast is 1, so there are eLast + 1 = 2 sizes; e32 is the default value.
		/// </summary>
		eLast = e16
	 }
}
