namespace PELMEDEX.ThinClient.Common
{
	/// <summary>Raised when an item of an <see cref="IconListBox"/> is added, moved or removed.</summary>
	public delegate void IconListBoxItemChangedEventHandler(object sender, IconListBoxItemEventArgs e);
}
