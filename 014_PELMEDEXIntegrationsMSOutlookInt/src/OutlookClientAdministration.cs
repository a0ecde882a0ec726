using System;
using System.Collections;
using PELMEDEX.ThinClient;
using PELMEDEX.Integrations.MSOutlook.Interfaces;

namespace PELMEDEX.Integrations.MSOutlook.Interfaces
{
	/// <CodeDoc>
	/// <remarks runat="server">
	/// This interface is implemented by the Outlook Client runtime and exists to register and configure Outlook Contact Pop Engines.  This interface
	/// is accessible via the InterfaceHelpers class and should only be called within the implementation of the RegisterContactPopEngine method of the
	/// AContactPopEngineRegistrar class.
	/// <para/>This interface should never be implemented by Client code.
	/// </remarks>
	/// </CodeDoc>
	public interface OutlookClientAdministration
	{
		/// <CodeDoc>
		/// <remarks runat="server">
		/// Call this method from within the the AContactPopEngineRegistrar.RegisterContactPopEngine method.
		/// </remarks>
		/// <param name="Name">The name of the Contact Pop Engine.  This should be the same name as the main DLL.</param>
		/// <param name="DisplayString">An English language description of the the registered Contact Pop Engine.</param>
		/// <param name="Version">The version of the Contact Pop Engine.</param>
		/// <param name="Engine">An instance of a class implementing ContactPopEngineRuntime</param>
		/// <param name="IsConfigurable">A boolean indication whether or not the Contact Pop Engine provides a configuration mechanism.</param>
		/// <param name="CancelDelegate">Not currently used.  Pass in a NULL value for this parameter.</param>
		/// <returns>Returns an ContactPopEngineInfo object that indicates information about your registration.</returns>
		/// </CodeDoc>
		ContactPopEngineInfo RegisterContactPopEngine(string Name, string DisplayString, string Version, 
			ContactPopEngineRuntime Engine, bool  IsConfigurable, UserCancelledContactPopLookupDelegate CancelDelegate);

		/// <CodeDoc>
		/// <remarks runat="server">
		/// Returns a hashtable named collection of RegisteredContactPopEngines
		/// </remarks>
		/// <returns>A hashtable of registered Contact Pop Engines.</returns>
		/// </CodeDoc>
		Hashtable RegisteredContactPopEngines
		{
			// Keyed by engine name; use those keys with GetRegisteredContactPopEngineInfo and
			// UnregisterContactPopEngine.
			get; 
		}

		/// <CodeDoc>
		/// <remarks runat="server">
		/// Call this method to unregister a contact pop engine with the Outlook Client.
		/// </remarks>
		/// <param name="EngineName">The Name of the contact pop engine to unregister.  This should be the same name as the
		/// file name of the DLL.</param>
		/// </CodeDoc>
		void UnregisterContactPopEngine( string EngineName);

		/// <CodeDoc>
		/// <remarks runat="server">
		/// Call this method to obtain ContactPopEngineInfo for a Outlook Contact Pop Engine registered with the Interaction Client.
		/// </remarks>
		/// <param name="EngineName">The name of a Registered Outlook Contact Pop Engine returned from RegisteredContactPopEngines</param>
		/// </CodeDoc>
		ContactPopEngineInfo GetRegisteredContactPopEngineInfo( string EngineName);
		
		/// <CodeDoc>
		/// <remarks runat="server">
		/// Call this method to determine whether or not inbound contact pops are configured to be enabled for this client.
		/// </remarks>
		/// <returns>A boolean indicating whether or not inbound contact pops are configured to be enabled for this client.</returns>
		/// </CodeDoc>
		bool IsInboundContactPopEnabled();
		
		/// <CodeDoc>
		/// <remarks runat="server">
		/// Call this method to determine whether or not outbound contact pops are configured to be enabled for this client.
		/// </remarks>
		/// <returns>A boolean indicating whether or not outbound contact pops are configured to be enabled for this client.</returns>
		/// </CodeDoc>
		bool IsOutboundContactPopEnabled();
		
		
	}

	/// <summary>
	/// Receives the interaction whose lookup the user cancelled.
	/// </summary>
	public delegate void UserCancelledContactPopLookupDelegate(Interaction InteractionLookupToCancel);
}
