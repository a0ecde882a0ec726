using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PELMEDEX.ThinClient.Plugins;
using PELMEDEX.ThinClient.Config;

namespace PELMEDEX.Integrations.MSCRMClient
{

	public class MSCRMClientPluginIdentity : APluginIdentity
	{
		#region Fields / constants

		/// <summary>
		/// Licence keys the host checks before loading this plugin; GetLicenses exposes them
		/// read-only.
		/// </summary>
		private List<String> _Licenses = new List<String>(new string[] {"I3_LICENSE_AWL_MSCRM_INTEGRATION"});

		#endregion


		#region Public methods

		public override string GetKeyName()
		{
			return "MSCRMClient";
		}

		public override string GetDescription()
		{
			return CAppContext.AppContext.GetString("PLUGIN_DESCRIPTION");
		}

		public override string GetLongDescription()
		{
			return CAppContext.AppContext.GetString("PLUGIN_LONGDESCRIPTION");
		}

		/// <summary>
		/// Maps a host base type to the concrete class that implements it here. For any other type
		/// it returns null, meaning this plugin does not implement it.
		/// </summary>
		public override Type GetImplementedType(Type baseType)
		{
			// Return the object that we wish to implement as the given type.  If we don't implement this
			// interface type, then either return null or the base class that implements the interface.

			if (baseType == typeof (ConfigPlugIn))
			{
				TraceTopics.CRM_Main.note("Returning type CRMConfigPlugIn.");
				return typeof (CRMConfigPlugIn);
			}
			else if (baseType == typeof (APluginTransition))
			{
				TraceTopics.CRM_Main.note("Returning type CRMCallbarStartup.");
				return typeof (CRMCallbarStartup);
			}
			return null;
		}

		/// <summary>
		/// Return true if the plugin is required to be installed, false otherwise.
		/// </summary>
		/// <returns></returns>
		public override bool ShouldBeRequired()
		{
			// Marks the plugin as required, so it is always installed.
			return true;
		}

		public override ReadOnlyCollection<string> GetLicenses()
		{
			return _Licenses.AsReadOnly();
		}
		#endregion
	}
}
