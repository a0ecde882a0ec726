/*
 * Event data carrying one StatusMessageDetails, stored unchecked at construction (null included)
 * and exposed read-only through NewStatus.
 */
using System;

using PELMEDEX.IceLib.People;

namespace PELMEDEX.ThinClient.PlugIn.Ocs
{
	public class LocalStatusChangedEventArgs : EventArgs
	{
		private readonly StatusMessageDetails m_NewStatus;

		public LocalStatusChangedEventArgs(StatusMessageDetails newStatus)
		{
			m_NewStatus = newStatus;
		}

		public StatusMessageDetails NewStatus
		{
			get { return m_NewStatus; }
		}
	}
}
