using System;

namespace PELMEDEX.Integrations
{
	/// <summary>
	/// What a remote queue watcher is told about an interaction with each queue event: its call-control
	/// state for the logged-on user and the attributes it shows (state, remote party, pop data).
	/// </summary>
	[Serializable]
	public class InteractionDetails
	{
		public bool Held;
		public bool Muted;
		public bool Paused;
		public bool Private;
		public bool Recorded;
		public bool Listening;
		public bool Disconnected;
		public int Capabilities;
		public string ObjectType;
		public string MonitorType;
		public string State;
		public string PopApplication;
		public string PopAction;
		public string Address;
		public string Name;

		public override string ToString()
		{
			return String.Format("Held={0},Muted={1},Paused={2},Private={3},Recorded={4},Listening={5},Disconnected={6},Capabilities={7},ObjectType={8},MonitorType={9},State={10},PopApplication={11},PopAction={12},Address={13},Name={14}",
				Held, Muted, Paused, Private, Recorded, Listening, Disconnected, Capabilities, ObjectType, MonitorType, State, PopApplication, PopAction, Address, Name);
		}
	}
}
