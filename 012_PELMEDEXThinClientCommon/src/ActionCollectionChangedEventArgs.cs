/*
 * Event data carrying the one Action that an ActionCollection added or removed; it is set at
 * construction and read-only afterward.
 */
using System;

namespace PELMEDEX.ThinClient.Common {
	public class ActionCollectionChangedEventArgs : EventArgs {
		#region Constructors...

		#region Public Constructors...

		public ActionCollectionChangedEventArgs(Action action) {
			_action = action;
		}

		#endregion

		#endregion

		#region Fields...

		private Action _action;

		#endregion

		#region Properties...

		public Action Action {
			get { return _action; }
		}

		#endregion
	}
}
