/*
 * Callback with one method for when custom buttons are ready and one for watched button property
 * changes.
 */
namespace PELMEDEX.ThinClient.Interactions
{
	interface ICustomButtonsCallback
	{
		void CustomButtonsReady();
		void CustomButtonsChanged(object sender, PELMEDEX.IceLib.Connection.WatchedObjectsEventArgs<PELMEDEX.IceLib.People.CustomButtonProperty> e);
	}
}
