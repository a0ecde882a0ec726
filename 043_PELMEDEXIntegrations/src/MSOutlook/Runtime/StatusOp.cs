using System;
using PELMEDEX.IceLib.People;

namespace PELMEDEX.Integrations.MSOutlook.Runtime
{
	/// <summary>
	/// Holds information about a status operation that
	/// will either be or was sent to the Interaction Client.
	/// </summary>
	internal class StatusOp
	{
		public string m_operation = String.Empty;
		public UserStatusUpdate m_status = null;

		/// <summary>
		/// The operation-only form leaves m_status null, so readers of m_status must allow for
		/// null.
		/// </summary>
		public StatusOp(string Operation) : this(Operation, null)
		{

		}

		public StatusOp(string Operation, UserStatusUpdate Status)
		{
			m_operation = Operation;
			m_status = Status;
		}
	}
}
