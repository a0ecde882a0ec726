/*
 * Base event data that pairs an integer action code with the Interaction it applies to. Both are
 * set once in the constructor and can only be read afterward.
 */
namespace PELMEDEX.ThinClient
{
	using System;

	public abstract class ActionEventArgs : EventArgs
	{
		private int _iAction;
		private Interaction _intc;

		public ActionEventArgs( int p_Action, Interaction intc)
		{
			this._iAction = p_Action;
			this._intc = intc;
		}

		public int Action
		{
			get
			{
				return this._iAction;
			}
		}

		public Interaction Interaction
		{
			get
			{
				return this._intc;
			}
		}


	}
}
