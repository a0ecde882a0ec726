namespace PELMEDEX.ThinClient.Common
{
	/// <summary>Raised when an action is added to or removed from an <see cref="ActionCollection"/>.</summary>
	public delegate void ActionCollectionChangedDelegate(object sender, ActionCollectionChangedEventArgs e);
}
