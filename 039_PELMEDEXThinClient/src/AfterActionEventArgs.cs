/*
 * Event data for after an action, adding to the inherited action code and Interaction a fixed flag
 * that tells whether the action succeeded.
 */
namespace PELMEDEX.ThinClient
{
	public class AfterActionEventArgs : ActionEventArgs
	{
		private readonly bool _Success;

		public AfterActionEventArgs( int p_Action, Interaction intc, bool success) : base( p_Action, intc)
		{
			this._Success = success;
		}

		public bool Success
		{
			get
			{
				return this._Success;
			}
		}
	}
}
