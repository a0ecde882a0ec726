using System;

namespace PELMEDEX.ThinClient.Desktop
{
	/// <summary>
	/// This enumeration is what determines the type of queue
	/// that the monitored queue is.
	/// </summary>
	[Serializable]
	public enum MonitoredQueueType
	{
		/// <summary>
		/// None is zero, the default for an unset field.
		/// </summary>
		None = 0,
		User,
		Station,
		Workgroup,
		System,
		WorkItems,
		WorkgroupIncomingInteractionQueue,
		IdenticalMediaType,
	}
}
