using System;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.ProcessAutomation;
using PELMEDEX.ThinClient.Interactions;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Custom event class that holds the process instance ID related to an interaction.
	/// </summary>
	public class ViewProcessDetailsEventArgs : EventArgs
	{
		#region Fields

		/// <summary>
		/// Read-only after construction; null is stored as given.
		/// </summary>
		private string m_ProcessInstanceId;

		#endregion Fields

		#region Properties

		/// <summary>
		/// The process instance this event refers to.
		/// </summary>
		public string ProcessInstanceId
		{
			get { return m_ProcessInstanceId; }
		}

		#endregion Properties
		
		public ViewProcessDetailsEventArgs(string processInstanceId)
		{
			m_ProcessInstanceId = processInstanceId;
		}
	}

	
	/// <summary>
	/// Custom event class that is used to indicate that a client user wants to associate a process with an interaction.
	/// </summary>
	public class AssociateProcessEventArgs : EventArgs
	{
		#region Fields

		/// <summary>
		/// Read-only after construction.
		/// </summary>
		private Interaction m_Interaction;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Gets the interaction to which the process should be assigned.
		/// </summary>
		public Interaction Interaction
		{
			get { return m_Interaction; }
		}

		#endregion Properties
		
		/// <summary>
		/// The interaction the user wants to associate a process with.
		/// </summary>
		public AssociateProcessEventArgs(Interaction intc)
		{
			m_Interaction = intc;
		}
	}

}
