/*
 * Event data holding a snapshot of agent activation settings, copied from the caller's collection
 * when the instance is constructed.
 */
using System;
using System.Collections;

namespace PELMEDEX.ThinClient
{
	/// <summary>
	/// Summary description for AgentActivationArgs.
	/// </summary>
	public class AgentActivationEventArgs : System.EventArgs
	{
		private ArrayList _currentSettings = new ArrayList();

		public AgentActivationEventArgs( ICollection settings)
		{
			this._currentSettings = new ArrayList( settings);
		}

		public AgentActivationSetting[] AgentActivationSettings
		{
			get
			{
				// Builds a new typed array on every read. Any element that is not an
				// AgentActivationSetting makes ToArray throw.
				return (AgentActivationSetting[])this._currentSettings.ToArray( typeof( AgentActivationSetting));
			}
		}
	}
}
