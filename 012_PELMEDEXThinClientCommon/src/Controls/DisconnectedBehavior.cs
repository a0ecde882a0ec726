namespace PELMEDEX.ThinClient.Controls
{
	/// <summary>What a <see cref="PELMEDEX.ThinClient.Common.ConnectedForm"/> does when the server link goes down.</summary>
	public enum DisconnectedBehavior
	{
		Disable,
		Close
	}
}
