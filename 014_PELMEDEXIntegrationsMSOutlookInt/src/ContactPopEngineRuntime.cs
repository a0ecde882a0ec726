using System.Collections;
using Outlook9;
using PELMEDEX.ThinClient;
using System.Windows.Forms;

namespace PELMEDEX.Integrations.MSOutlook.Interfaces
{
	/// <CodeDoc>
	/// <remarks runat="server">
	/// This interface must be implemented by any Outlook Contact Pop Engine assemblies
	/// so the Outlook Client Runtime Service can know the semantics of its interaction with
	/// the Contact Pop Engine component.  The <see cref="Initialize"/> method and the
	/// <see cref="Shutdown"/> methods are called when the Interaction client intializes and
	/// terminates.  The <see cref="ProcessInboundInteraction"/> and <see cref="ProcessOutboundInteraction"/> methods
	/// are called when the client determines that a pop should occur.  <see cref="ConfigurationIsInError"/> is called
	/// when a Outlook client starts and the component has been configured to do contact pops.
	/// </remarks>
	/// </CodeDoc>
	public interface ContactPopEngineRuntime
	{
		/// <CodeDoc>
		/// <remarks runat="server">
		/// Called when the Outlook Client Runtime Service is initalized, giving an opportunity for one time initalization routines.  Any intialization error
		/// which would prevent proper contact lookup results should be deferred until the <see cref="ConfigurationIsInError"/> method is called.
		/// </remarks>
		/// <param name="AppPtr">An <see cref="Outlook9Interface"/> object that encapsulates the Outlook interop layer.</param>
		/// <returns>True or false indicating success or failure.</returns>
		/// </CodeDoc>
		bool Initialize(Outlook9Interface AppPtr);

		/// <CodeDoc>
		/// <remarks runat="server">
		/// Called when the Outlook Client Runtime Service is shut down.  Return any resources here.
		/// </remarks>
		/// <param name="AppPtr">An <see cref="Outlook9Interface"/> object that encapsulates the Outlook interop layer.</param>
		/// </CodeDoc>
		void Shutdown(Outlook9Interface AppPtr);

		/// <CodeDoc>
		/// <remarks runat="server">
		/// <para>Implement this to do your processing of inbound PELMEDEX.ThinClient.Interaction objects.  This method is called when a PELMEDEX
		/// Interaction Client indicates that there is an inbound interaction that needs an entry in Outlook.  This interaction
		/// has all known meta data set for it as defined in the PELMEDEX interaction model.  The client will call all registered
		/// Contact Pop Engines with the interaction until one of them returns success.</para>
		///
		/// <para>Reference the following methods of the interaction object in your implementation:
		/// InboundInteraction.SetMetadataValue(MetadataKeys.OutlookEntryIDs, recipientEntryIDs);
		/// 
		/// Your implementation should call the PELMEDEX Interaction object's SetMetaDataValue Method with the MetaData key of
		/// MetadataKeys.OutlookEntryIDs with a value of a ArrayList populated with Outlook EntryIds that indicate who
		/// should see the interaction in their journal.</para>
		/// <para>The LookupStatus parameter has a method which allows you call back to Outlook to update a
		/// display of lookup status.  When pops are done from a thread, and the thread has utilized a form in Outlook for
		/// a progress bar of status window, at the point of your method call, lookups may complete rather quickly, and your
		/// implementation can relay the progress of the current lookup for display in that form.  See the ISR Developer Addressing
		/// Guide for more information.</para>
		/// </remarks>
		/// <param name="InboundInteraction">The inbound interaction needing recipients.</param>
		/// <param name="LookupStatus"><see cref="ContactEnginePopStatus"/> An object that allows updates of lookup
		///  status on any progress bar displayed by Outlook during the Contact Pop Operation.</param>
		/// <returns>True or false indicating success or failure.</returns>
		/// </CodeDoc>
		bool ProcessInboundInteraction(Interaction InboundInteraction, ContactEnginePopStatus LookupStatus);

		/// <CodeDoc>
		/// <remarks runat="server">
		/// <para>Implement this to do your processing of outbound PELMEDEX.ThinClient.Interaction objects.  This method is called when a PELMEDEX
		/// Interaction Client indicates that there is an outbound interaction that needs an entry in Outlook.  This interaction
		/// has all known meta data set for it as defined in the PELMEDEX interaction model.  The client will call all registered
		/// Contact Pop Engines with the interaction until one of them returns success.</para>
		///
		/// <para>Reference the following methods of the interaction object in your implementation:
		/// OutboundInteraction.SetMetadataValue(MetadataKeys.OutlookEntryIDs, recipientEntryIDs);
		/// 
		/// Your implementation should call the PELMEDEX Interaction object's SetMetaDataValue Method with the MetaData key of
		/// MetadataKeys.OutlookEntryIDs with a value of a string Arraylist populated with Outlook EntryIds that indicate
		/// the name that should be pre-populated as the sender.</para>
		/// <para>The LookupStatus parameter has a method which allows you call back to Outlook to update a
		/// display of lookup status.  When pops are done from a thread, and the thread has utilized a form in Outlook for
		/// a progress bar of status window, at the point of your method call, lookups may complete rather quickly, and your
		/// implementation can relay the progress of the current lookup for display in that form.  See the ISR Developer Addressing
		/// Guide for more information.</para>
		/// </remarks>
		/// <param name="OutboundInteraction">The outbound interaction needing journalling</param>
		/// <param name="LookupStatus"><see cref="ContactEnginePopStatus"/> An object that allows updates of lookup
		///  status on any progress bar displayed by Outlook during the Contact Pop Operation.</param>
		/// <returns>True or false indicating success or failure.</returns>
		/// </CodeDoc>
		bool ProcessOutboundInteraction(Interaction OutboundInteraction, ContactEnginePopStatus LookupStatus);

		/// <CodeDoc>
		/// <remarks runat="server">
		/// Implement this method to allow the user to be able to configure the Contact Pop Engine.  When the Outlook Client's Configure Tool
		/// displays, a button called "Configure..." will appear for every Contact Pop Engine that has IsConfigurable set to true in thier
		/// ContactPopEngineInfo object.  The "Configure..." button calls this method when pressed.
		/// </remarks>
		/// <param name="ParentForm">The parent window of the tool.</param>
		/// </CodeDoc>
		void Configure(Form ParentForm);

		/// <CodeDoc>
		/// <remarks runat="server">
		/// Implement this method to indicated whether or not the Contact Pop Engine has been configured correctly.  Configuration errors prohibit
		/// operation of the Contact Pop Engine.  If the Contact Pop Engine has been configured but has a configuration error, set the ErrorMessage
		/// arguement to a message indicating the error. 
		/// </remarks>
		/// <param name="ErrorMessage">Set to an explanation of the configuration error.</param>
		/// </CodeDoc>  
		bool ConfigurationIsInError(ref string ErrorMessage);
	}
}
