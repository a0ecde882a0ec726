/*
 * Defines the queued actions that DirectoryUpdateQueue performs against the directory tables. Two
 * of them hand their data to a new ContactUpdateHandler, one to sync a sorted batch of rows and
 * one to apply keyed adds and removals. The third signals a ManualResetEvent when the queue
 * reaches it.
 */
using System;
using System.Collections.Specialized;
using System.Threading;

namespace PELMEDEX.ThinClient.ClientLib
{
	internal class UpdateActionSyncRows : AUpdateAction
	{
		public string DirectoryName;
		public DirectoryContact[] Contacts;
		/// <summary>
		/// StartRow is the SortedByKeyList index matching Contacts[0]; a false MoreRows lets
		/// SyncContacts delete the rows left after the last contact.
		/// </summary>
		public int StartRow;
		public bool MoreRows;
		public UpdateActionSyncRows(string p_DirectoryName, 
			DirectoryContact[] p_Contacts, int p_StartRow, bool p_MoreRows)
		{
			DirectoryName = p_DirectoryName;
			Contacts = p_Contacts;
			StartRow = p_StartRow;
			MoreRows = p_MoreRows;
		}
		public override void Perform(HybridDictionary tables, DirectoryCache cache)
		{
			ContactUpdateHandler contactUpdater = new ContactUpdateHandler(cache);
            
			try
            {
                // An unknown directory gives null, which SyncContacts rejects with an
                // ArgumentNullException named "State". That case is traced as a missing directory,
                // any other ArgumentNullException is rethrown to the queue, and all remaining
                // exceptions are traced.
                TableState tableState = tables[DirectoryName] as TableState;            
                contactUpdater.SyncContacts(tableState, Contacts, StartRow, MoreRows);
            }
            catch (ArgumentNullException anex)
            {
                if (anex.ParamName == "State")
                {
                    TraceTopics.ClientLibDirectory.error("UpdateActionSyncRows: '{}' Directory not found.", DirectoryName);
                }
                else
                {
                    throw;
                }
            }
            catch (Exception e)
            {
                TraceTopics.ClientLibDirectory.exception(e, "Attempting to sync contacts");
            }
		}
	}

	internal class UpdateActionUpdateKeys : AUpdateAction
	{
		public string DirectoryName;
		public DirectoryContact[] ContactsAdded;
		public string[] KeysRemoved;
		public UpdateActionUpdateKeys(string p_DirectoryName, 
			DirectoryContact[] p_ContactsAdded, string[] p_KeysRemoved)
		{
			DirectoryName = p_DirectoryName;
			ContactsAdded = p_ContactsAdded;
			KeysRemoved = p_KeysRemoved;
		}

		public override void Perform(HybridDictionary tables, DirectoryCache cache)
		{
			ContactUpdateHandler contactUpdater = new ContactUpdateHandler(cache);
			contactUpdater.UpdateContacts(DirectoryName, ContactsAdded,KeysRemoved, tables);
		}
	}

    internal class UpdateActionNotify : AUpdateAction
    {
        public ManualResetEvent EventNotify;

        public UpdateActionNotify(ManualResetEvent p_EventNotify)
        {
            EventNotify = p_EventNotify;
        }

        public override void Perform(HybridDictionary tables, DirectoryCache cache)
        {
            // The queue runs actions one at a time in arrival order, so the event is set only
            // after every action queued before this one has been performed.
            EventNotify.Set();
        }
    }
}
