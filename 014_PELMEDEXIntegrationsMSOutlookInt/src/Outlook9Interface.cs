using Outlook9;

namespace PELMEDEX.Integrations.MSOutlook.Interfaces
{
	// This interface encapsulates access to the interop layer.
	public interface Outlook9Interface
	{
		/// <summary>
		/// Each folder call returns the current Outlook profile's default folder of that kind.
		/// </summary>
		MAPIFolder GetInboxFolder();
		MAPIFolder GetDefaultContactFolder();
		MAPIFolder GetDefaultJournalFolder();
		
		/*
		 * Get the Outlook Application wrapper in order
		 * to call interop related APIs 
		 */
		Outlook9._Application GetApp();
	}
}
