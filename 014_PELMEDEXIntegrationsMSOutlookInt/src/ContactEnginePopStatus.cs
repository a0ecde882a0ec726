namespace PELMEDEX.Integrations.MSOutlook.Interfaces
{
	/// <CodeDoc>
	/// <remarks runat="server">
	/// This interface is passed in to lookup notification methods when a Contact Pop Engine is asked to do lookups.  The Contact Pop Engine
	/// ( client side runtime component ) calls UpdateLookupProgress to provide the client with updates to the status of a lookup in progress.
	/// This can be used to provide informational status updates to a user when Outlook is presenting a progress form.
	/// <para/>
	///  This interface should never be explicitly implemented by client code.  This interface is implemented in the Outlook Client's runtime component
	/// and passed to the interaction client to allow the Contact Pop Engine to call back and update the display status.  See the Addressing Guide
	/// for more information on updating display status.
	/// </remarks>
	/// </CodeDoc>
	public interface ContactEnginePopStatus
	{	
		/// <CodeDoc>
		/// <remarks runat="server">
		/// <para>Call this function to update Outlook that a lookup state has changed.</para>
		/// </remarks>
		/// <param name="LookupState">a short string stating the lookup progress</param>
		/// </CodeDoc>
		void UpdateLookupProgress(string LookupState);
	}
}
