namespace PELMEDEX.ThinClient.Desktop
{
	/// <summary>
	/// The server services a logged-on session can offer (see ConnManager.Services).
	/// </summary>
	public enum pelmedexServiceType
	{
		/// <summary>Placing and handling calls and other interactions.</summary>
		Interactions,
	}
}
