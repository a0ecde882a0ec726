using System;
using System.Configuration.Install;
using Microsoft.Win32;

namespace PELMEDEX.Integrations.Plugin.TAPIProvider
{
	/// <summary>
	/// This class provides the custom action installation for the
	/// installer application.
	/// </summary>
	public class TSPInstaller : Installer
	{
		// Key that stores values to check
		private static string s_InteractionClientKey = @"SOFTWARE\Interactive Intelligence\InteractionClient";
		private static string s_ProviderIDValue = "TAPILineProvider";
		
		/// <summary>
		/// Gets whether or not the TAPILine Provider is installed by checking
		/// the registry for our values.
		/// </summary>
		/// <param name="ProviderID">Out value holds 0 if it does not exist.</param>
		/// <param name="ErrorEncountered">Out value decribes if we had a problem reading the registry.</param>
		/// <returns>Was the provider installed on the system.</returns>
		public static bool IsInstalled(ref int ProviderID, ref bool ErrorEncountered)
		{
		    using (ScopeTrace scope = TraceTopics.TAPIPlugin.scope("IsInstalled(ref ProviderID, ref ErrorEncountered)"))
		    {
		        TraceTopics.TAPIPlugin.note("Initializing ProviderID to 0 and ErrorEncountered to false");
			    // Reset first so callers never see stale values, even when the key or value is
			    // missing or reading throws.
			    ProviderID = 0;
			    ErrorEncountered = false;

                TraceTAPIPluginTopic triace = TraceTopics.TAPIPlugin;
                triace.status("Opening registry key of '{}'", TSPInstaller.s_InteractionClientKey);

                try
                {
                    // Reads HKLM under the view that matches the process bitness; a 32-bit process
                    // on 64-bit Windows is redirected to the WOW6432Node view.
                    RegistryKey key = Registry.LocalMachine.OpenSubKey(TSPInstaller.s_InteractionClientKey);
                    if (key != null)
                    {
                        object obj = key.GetValue(TSPInstaller.s_ProviderIDValue);
                        if (obj != null)
                        {
                            triace.status("Converting {} to an integer for our ProviderID.", obj);
                            // Convert.ToInt32 throws on a value that cannot be converted, such as
                            // a non-numeric string, which sets ErrorEncountered and leaves
                            // ProviderID at 0.
                            ProviderID = Convert.ToInt32(obj);
                            triace.status("Provider ID is {}", ProviderID);
                        }
                        else
                        {
                            triace.status("No provider ID value in the registry for '{}' under the key '{}'",
                                TSPInstaller.s_ProviderIDValue, TSPInstaller.s_InteractionClientKey);
                        }
                    }
                    else
                    {
                        TraceTopics.TAPIPlugin.status("The key returned from the open call to '{}' was null.  Assuming provider is not installed.",
                            TSPInstaller.s_InteractionClientKey);
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.TAPIPlugin.exception(exception, "Exception caught in is IsInstalled");
                    ErrorEncountered = true;
                }

                triace.note("ProviderID={}, ErrorEncountered={}", ProviderID, ErrorEncountered);
		    }

			// A stored ID of 0 counts as not installed, the same as a missing key or value.
			return (ProviderID != 0);
		}

		/// <summary>
		/// Creates the TSP Installer.
		/// </summary>
		public TSPInstaller()
		{
		}
	}
}
