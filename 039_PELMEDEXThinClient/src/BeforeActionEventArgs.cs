/*
 * Event data for before an action runs, adding a writable Cancel flag for handlers.
 */
namespace PELMEDEX.ThinClient
{
	public class BeforeActionEventArgs : ActionEventArgs
	{
		public bool Cancel;

		public BeforeActionEventArgs( int p_Action, Interaction intc) : base( p_Action, intc)
		{
		}
	}
}
