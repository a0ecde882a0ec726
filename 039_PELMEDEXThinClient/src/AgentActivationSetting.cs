/*
 * Records whether an agent is active in a workgroup, keyed by the agent and workgroup pair. Equals
 * delegates to IsMatch, so two settings are equal when both names match ignoring case, whatever
 * their Active values. GetHashCode uses the joined key text cached at construction.
 */
using System;

namespace PELMEDEX.ThinClient
{
	/// <summary>
	/// Summary description for AgentActivationSetting.
	/// </summary>
	public class AgentActivationSetting
	{
		private string _hashString;
		private string _workgroup;
		private string _agent;
		private bool _active;

		public AgentActivationSetting( string agent, string workgroup, bool active)
		{
			this._agent = agent;
			this._workgroup = workgroup;
			this._active = active;
			// Cached hash key. For example, agent "a1" and workgroup "Sales" give "a1|Sales".
			this._hashString = this._agent + "|" + this._workgroup;
		}

		public string Workgroup
		{
			get
			{
				return this._workgroup;
			}
		}

		public string Agent
		{
			get
			{
				return this._agent;
			}
		}

		public bool Active
		{
			get
			{
				return this._active;
			}
		}

		public bool IsMatch( string agent, string workgroup)
		{
			// Both names must match, ignoring case, for the result to be true. String.Compare
			// treats two nulls as equal, so a null name matches only another null.
			if ( String.Compare( this._agent, agent, true) == 0 &&
				String.Compare( this._workgroup, workgroup, true) == 0)
			{
				return true;
			}

			return false;
		}

		public override bool Equals( object obj)
		{
			AgentActivationSetting setting = obj as AgentActivationSetting;
			if ( setting == null)
			{
				return false;
			}

			return this.IsMatch( setting.Agent, setting.Workgroup);
		}

		public override int GetHashCode()
		{
			return this._hashString.GetHashCode();
		}
	}
}
