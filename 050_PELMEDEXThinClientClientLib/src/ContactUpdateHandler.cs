/*
 * Applies directory contact data to the DataTable that holds a directory's rows, keyed by contact
 * key. SyncContacts walks a sorted batch of contacts alongside the table's key-sorted
 * SortedByKeyList, starting at a row offset. It updates, inserts or deletes rows until the table
 * matches the batch. UpdateContacts and RemoveContacts instead apply keyed adds, changes and
 * removals. Every path brackets its edits between BeginLoadData and FinishLoading, and every row
 * write goes through LoadData_Contact, which turns a contact's bit-flagged field values into a row
 * array keyed by column number. The sync walk relies on TableState's row event handlers to keep
 * SortedByKeyList in step with each row added or removed.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Specialized;
using System.Text;

namespace PELMEDEX.ThinClient.ClientLib
{
    internal class SyncingException : Exception
    {
        public SyncingException() : base()
        {
        }
    }

	internal class ContactUpdateHandler
	{
        /// <summary>
        /// May be null; UpdateContacts gathers added rows for notification only when this is set
        /// and ContactDataRowsAddedEvent has a subscriber.
        /// </summary>
        private DirectoryCache _cache;
        public ContactUpdateHandler(DirectoryCache cache)
        {
            _cache = cache;
        }

		public void RemoveContacts(string p_DirectoryName, DirectoryContact[] p_Contacts, HybridDictionary tables)
		{
            DataTable table = null;

            try
            {
                // An unknown directory name gives a null tableState. The exception that follows is
                // traced by the catch below, and table stays null, so FinishLoading skips
                // EndLoadData.
                TableState tableState = tables[p_DirectoryName] as TableState;
                table = tableState.Table;
                table.BeginLoadData();

                if (p_Contacts != null)
                {
                    foreach (DirectoryContact contact in p_Contacts)
                    {
                        // Keys with no matching row are ignored, so removing the same contact
                        // twice has no further effect.
                        DataRow updateRow = table.Rows.Find(contact.Key);
                        if (updateRow != null)
                        {
                            table.Rows.Remove(updateRow);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                TraceTopics.ClientLibDirectory.exception(e, "RemoveContacts Failed");
            }
            finally
            {
                FinishLoading(table);
            }
        }

        /// <summary>
        /// This routine will attempt to move down either the directory list, or the view list if no changes required for this view entry
        /// </summary>
        /// <param name="table">The table</param>
        /// <param name="contact">The contact</param>
        /// <param name="ViewKey">The View Key</param>
        /// <returns>Return true if it updates something</returns>
        private bool SyncRow(DataTable table, DirectoryContact contact, string ViewKey)
        {
            bool updated = false;

            IComparer myComparer = DirectoryCache.StringComparePolicy();

            // Only the comparer results -1, 0 and 1 are handled. The comparer is the same one that
            // orders SortedByKeyList, so before and after here agree with the order SyncContacts
            // walks.
            switch (myComparer.Compare(ViewKey, contact.Key))
            {
                case 0: // The row key of View and Directory contact are the same!  Find the row and update it.
                    DataRow updateRow = table.Rows.Find(ViewKey);
                    LoadData_ExistingContact(table, contact, updateRow);
                    updated = true;
                    break;
                // Example: with view key C at index i and contact B, the new row is inserted into
                // SortedByKeyList at index i, so once SyncContacts advances both counters, i
                // points at C again.
                case 1: // The view is ahead of the contacts from the directory.  Add the contact where it belongs!
                    LoadData_NewContact(table, contact);
                    updated = true;
                    break;
                case -1: // The view row was deleted from the directory and must be removed from the view table!
                    bool result = LoadData_DeleteContact(table, ViewKey);
                    // A successful delete makes this false, so the caller keeps i and j: the
                    // removed key leaves SortedByKeyList, the next view key slides into index i,
                    // and the same contact is compared again. If no row was found, true is
                    // returned and both counters advance.
                    updated = !result;
                    break;
            }

            return updated;
        }

        private void TraceContactKeys(SortedList local, DirectoryContact[] server)
        {
            // The key lists are built and written only when Note-level tracing is enabled; each
            // key is followed by CR LF.
            if (TraceTopics.ClientLibDirectory.should_trace(I3Trace.TraceLevel_Note))
            {

                StringBuilder sb = new StringBuilder();

                foreach (string key in local.GetKeyList())
                {
                    sb.Append(key);
                    sb.Append((char)13);
                    sb.Append((char)10);
                }
                TraceTopics.ClientLibDirectory.note("Values of local keys:\r\n{}", sb.ToString());

                sb = new StringBuilder();
                foreach (DirectoryContact contact in server)
                {
                    sb.Append(contact.Key);
                    sb.Append((char)13);
                    sb.Append((char)10);
                }
                TraceTopics.ClientLibDirectory.note("Values of server keys\r\n{}", sb.ToString());
            }
        }

        /// <summary>
        /// p_StartCount is the SortedByKeyList index that corresponds to p_Contacts[0], and
        /// p_Contacts must be in that list's key order. When p_MoreRows is false, every row still
        /// at or past i once the contacts are used up is deleted.
        /// </summary>
        public void SyncContacts(TableState State, DirectoryContact[] p_Contacts, int p_StartCount, bool p_MoreRows)
        {
            // The parameter name "State" is what lets UpdateActionSyncRows tell a missing
            // directory apart from other null arguments.
            if(State == null)
                throw new ArgumentNullException("State");

            using(TraceTopics.ClientLibDirectory.scope("SyncContacts"))
            {
                try
                {
                    TraceTopics.ClientLibDirectory.status("SyncContacts: Start modifying Table '{}'", State.Table.TableName);
                    // Start messing with the table data.
                    TraceContactKeys(State.SortedByKeyList, p_Contacts);
                    State.Table.BeginLoadData();

                    // i = current row position
                    int i = p_StartCount;
                    // j = current contact position
                    int j = 0;

                    bool outTrace = true;
                    
                    // Trace with view keys A,C, contacts A,B,D and start 0. A matches (i=1, j=1).
                    // C is after B, so B is inserted at index 1 and both counters advance (i=2 at
                    // C, j=2). C is before D, so C is deleted and i stays at 2. Now i equals
                    // Count, so D is appended.
                    while(j < p_Contacts.Length)
                    {
                        // Data in the table is sorted by key values, so we need to 
                        // walk from key to key in this sorted order instead of row order.

                        if(i < State.SortedByKeyList.Count)
                        {
                            string viewKey = State.KeyFromIndex(i);

                            // A false result means only a delete happened, so neither index moves.
                            if(SyncRow(State.Table, p_Contacts[j], viewKey))
                            {
                                j++;
                                i++;
                            }
                            
                        }
                        else // There are no more rows in the view so just add the rest of the data.
                        {
                            if(outTrace)
                            {
                                TraceTopics.ClientLibDirectory.status("Out of Existing Contacts.  Adding the rest");
                                outTrace = false;
                            }
                            LoadData_NewContact(State.Table, p_Contacts[j]);
                            i++;
                            j++;
                        }
                    }

                    // Trailing rows are deleted only when this batch is the last one; otherwise
                    // they are kept.
                    if(i < State.SortedByKeyList.Count && p_MoreRows == false)
                    {
                        TraceTopics.ClientLibDirectory.status("No more contacts in data, deleting the rest");

                        // i never changes in this loop. Each delete shrinks SortedByKeyList
                        // through TableState's RowDeleted handler, and that is what ends the loop.
                        while(i < State.SortedByKeyList.Count)
                        {
                            string viewKey = State.KeyFromIndex(i);

                            LoadData_DeleteContact(State.Table, viewKey);
                        }
                    }
                }
                finally
                {
                    TraceTopics.ClientLibDirectory.status("SyncContacts: Commiting Changes into the Table '{}'", State.Table.TableName);
                    // EndLoadData runs even when the walk throws, so the table leaves load mode;
                    // the exception still propagates to the caller.
                    FinishLoading(State.Table);
                }
            }
        }

        /// <summary>
        /// Accepts null so that callers whose table lookup failed can still call it from their
        /// finally block.
        /// </summary>
        private void FinishLoading(DataTable table)
        {
            using(TraceTopics.ClientLibDirectory.scope("ContactUpdateHandler.FinishLoading"))
            {
                if (table != null)
                    table.EndLoadData();
            }
        }

        public void UpdateContacts(string p_DirectoryName, DirectoryContact[] p_Contacts, string[] p_RemoveKeys, HybridDictionary tables)
		{
            DataTable table = null;
            DataRowArrayList rowsAdded = null;
            // Added rows are collected only when something listens for ContactDataRowsAddedEvent.
            if (_cache != null && _cache.ContactDataRowsAddedEvent != null)
                rowsAdded = new DataRowArrayList();

            try
            {
                TableState tableState = tables[p_DirectoryName] as TableState;
                table = tableState.Table;
                table.BeginLoadData();

                // Each contact either updates the row with its key or adds a new row. Only newly
                // added rows are recorded for the notification.
                foreach (DirectoryContact contact in p_Contacts)
                {
                    DataRow updateRow = table.Rows.Find(contact.Key);
                    if (updateRow != null)
                    {
                        LoadData_ExistingContact(table, contact, updateRow);
                    }
                    else
                    {
                        DataRow newRow = LoadData_NewContact(table, contact);
                        if (rowsAdded != null)
                            rowsAdded.Add(newRow);
                    }
                }

                // Removals run after the adds and changes, so a key that is both sent as a contact
                // and listed for removal ends up deleted.
                if (p_RemoveKeys != null)
                {
                    foreach (string deleteKey in p_RemoveKeys)
                    {
                        LoadData_DeleteContact(table, deleteKey);
                    }
                }
            }
            catch (Exception e)
            {
                TraceTopics.ClientLibDirectory.exception(e, "UpdateContacts Failed");
            }
            finally
            {
                FinishLoading(table);
            }

            // Notification that contact's were added
            try
            {                
                // The event fires after FinishLoading has ended load mode. It sits in its own try,
                // so a listener's exception is traced instead of escaping to the caller.
                if (rowsAdded != null)
                {
                    _cache.FireContactDataRowsAdded(rowsAdded);
                }
            }
            catch (Exception e)
            {
                TraceTopics.ClientLibDirectory.exception(e, "UpdateContacts Failed");
            }
		}

		/// <summary>
		/// Returns true only when a row with that key existed and was removed; SyncRow inverts this
		/// result.
		/// </summary>
		public bool LoadData_DeleteContact(DataTable p_Table, string p_Key)
		{
            TraceTopics.ClientLibDirectory.status("LoadData_DeleteContact: DirName={}, Contact.Key={}", p_Table.TableName, p_Key);

			DataRow deleteRow = p_Table.Rows.Find(p_Key);

			if (deleteRow != null)
			{
				p_Table.Rows.Remove(deleteRow);
				return true;
			}
			
			return false;
		}

		public DataRow LoadData_NewContact(DataTable p_Table, DirectoryContact p_Contact)
		{
            TraceTopics.ClientLibDirectory.status("LoadData_NewContact: DirName={}, Contact.Key={}", p_Table.TableName, p_Contact.Key);

			// A fresh array leaves every column null except the ones LoadData_Contact fills.
			int colCount = p_Table.Columns.Count;
			object[] fields = new object[colCount];
			return LoadData_Contact(p_Table, p_Contact, fields);
		}

		public DataRow LoadData_ExistingContact(DataTable p_Table, DirectoryContact p_Contact, DataRow p_Row)
		{
            TraceTopics.ClientLibDirectory.note("LoadData_ExistingContact: DirName={}, Contact.Key={}", p_Table.TableName, p_Contact.Key);

			// Starting from the row's current ItemArray keeps the values in columns that
			// ContactToObjectArray does not write, namely those whose name is not a number.
			object[] fields = p_Row.ItemArray;
			return LoadData_Contact(p_Table, p_Contact, fields);
		}

        /// <summary>
        /// f doubles on each pass and takes each power of two from 2^1 to 2^41 before it exceeds
        /// the constant (2^40). That is 41 passes, so the result is 1 + 41 = 42.
        /// </summary>
        public static int FieldCount()
        {
            int fieldCount = 1;
            long f = 1;
            do
            {
                ++fieldCount;
            } while ((f <<= 1) <= 1099511627776L);

            return fieldCount;
        }

        /// <summary>
        /// A column whose name parses as integer n receives the contact field whose id is bit n-1;
        /// for example, column "3" reads field id 4. Columns with other names are left untouched,
        /// and a field the contact lacks is written as null. p_Fields must have at least
        /// columns.Count slots.
        /// </summary>
        internal static void ContactToObjectArray(DataColumnCollection columns, DirectoryContact p_Contact, object[] p_Fields)
        {
            for (int i = 0; i < columns.Count; ++i)
            {
                try
                {
                    int pos = 0;
                    if (!I3Convert.ToInt32(columns[i].ColumnName, out pos))
                        continue;

                    long fieldId = 1L << (pos - 1);
                    if (p_Contact.HasFieldValue(fieldId))
                    {
                        p_Fields[i] = p_Contact.FieldValue(fieldId);
                    }
                    else
                    {
                        p_Fields[i] = null;
                    }
                }
                catch (FormatException)
                {
                    // skip it
                }
            }
        }

        /// <summary>
        /// Slot 0 is treated as the key column. LoadDataRow with acceptChanges true then updates
        /// the row whose primary key matches, or adds a new row, and commits the change at once.
        /// </summary>
        private DataRow LoadData_Contact(DataTable p_Table, DirectoryContact p_Contact, object[] p_Fields)
        {
            p_Fields[0] = p_Contact.Key;
            ContactToObjectArray(p_Table.Columns, p_Contact, p_Fields);

            return p_Table.LoadDataRow(p_Fields, true);
        }
	}
}
