using System;
using PELMEDEX.ThinClient;

namespace PELMEDEX.Integrations.MSOutlook.Interfaces
{
	/// <CodeDoc>
	/// <remarks runat="server">
	/// This interface provides accessors to information about a Contact Pop Engine registered with the Interaction Client.
	/// <para/> Client code should never explicitly implement this interface.  The Interaction Client framework provides implementations for this interface.
	/// </remarks>
	/// </CodeDoc>
	public interface ContactPopEngineInfo
	{
		/// <CodeDoc>
		/// <remarks runat="server">
		/// Returns the display string for the Contact Pop Engine.  This string is displayed in the Outlook Client's Configuration form.  This value is set by the
		/// Contact Pop Registrar when registering a Contact Pop Engine with the client
		/// </remarks>
		/// <returns>A string containing display information on the Contact Pop Engine.</returns>
		/// </CodeDoc>
		string DisplayString
		{get;}
		/// <CodeDoc>
		/// <remarks runat="server">
		/// Returns the unique name of the Contact Pop Engine.
		/// </remarks>
		/// <returns>A unique name of the Contact Pop Engine.</returns>
		/// </CodeDoc>
		string Name
		{get;}
		/// <CodeDoc>
		/// <remarks runat="server">
		/// Returns the version of the Contact Pop Engine.  This string is displayed in the Outlook Client's Configuration form.  This value is set by the
		/// Contact Pop Registrar when registering a Contact Pop Engine with the client
		/// </remarks>
		/// <returns>A string containing version information on the Contact Pop Engine.</returns>
		/// </CodeDoc>
		string Version
		{get;}
		
		/// <CodeDoc>
		/// <remarks runat="server">
		///  This property indicates whether or not the Contact Pop Engine provides a Configure method.  If the Contact Pop Engine provides a Configure
		/// method, the OutlookClient's configuration tool will provide a button to call the Configure method on the Contact Pop Engine.  This value is set
		/// by the Contact Pop Registrar when registering a Contact Pop Engine with the client.
		/// <para/>If IsConfigurable returns true, the Outlook Client's Configure Tool will expose a button called "Configure..." which will call the engines
		/// Configure method when pressed.
		/// </remarks>
		/// <returns>A boolean indicating whether or not this Contact Pop Engine can be configured.</returns>
		/// </CodeDoc>
		bool IsConfigurable
		{get;}

	}
}
