/*
 * Holds one ProcessDetailsFormSingleInstanceController built from the session passed to the
 * internal constructor, and exposes it through ProcessDetails.
 */
using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.ThinClient.ProcessAutomation
{
	public class FormManager
	{
		private readonly ProcessDetailsFormSingleInstanceController _processDetailsFormSIC;

		internal FormManager(Session session)
		{
			this._processDetailsFormSIC = new ProcessDetailsFormSingleInstanceController(session);
		}

		public ProcessDetailsFormSingleInstanceController ProcessDetails
		{
			get { return this._processDetailsFormSIC; }
		}
	}
}
