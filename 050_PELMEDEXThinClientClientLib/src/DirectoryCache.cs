using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Threading;

namespace PELMEDEX.ThinClient.ClientLib
{
    #region Class DirectoryCache

	/// <summary>
	/// Keeps local tables of directory contacts up to date.
	/// </summary>
	public class DirectoryCache : IDirectoryCallback, IDirectoriesCallback
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public DirectoryCache()
		{
			m_DirectoryUpdateQueue = new DirectoryUpdateQueue(this);
		}

		/// <summary>
		/// Constructor that watches the available directories of the specified <see cref="IDirectories"/>.
		/// </summary>
		/// <param name="p_Directories">The directories interface.</param>
		public DirectoryCache(IDirectories p_Directories)
		{
			if (p_Directories == null)
				throw new ArgumentNullException("p_Directories");

			m_Directories = p_Directories;
			// Registering for directory changes here means DirectoryChanged can fire before
			// m_DirectoryUpdateQueue is assigned on the next line.
			m_Directories.WatchAvailableDirectoriesChanges(this, true);
			m_DirectoryUpdateQueue = new DirectoryUpdateQueue(this);
			m_DirectoryUpdateQueue.ResetUpdateHandler();
		}

		#region Hidden/undocumented members
		private IDirectories m_Directories;
		private DirectoryUpdateQueue m_DirectoryUpdateQueue;

		// State of the directory tables, keyed off of directory name, contains a TableState structure
		private HybridDictionary m_Tables = new HybridDictionary(true);

		/// <summary>
		/// Each request fetches at most this many rows; BeginGetAllRows passes int.MaxValue as the
		/// total, so all rows come in chunks of this size.
		/// </summary>
		private int m_NumRowsPerFetch = 100;

		// the external presence custom attributes to fetch for directory contacts
		private static DynamicFieldInfo[] s_ExternalPresencecFields = new DynamicFieldInfo[0];

		internal delegate object ValueExtracter(object p_Object, string p_Index);
		#endregion

		#region Public, CLSCompliant members and events

		/// <summary>
		/// The number of directory contacts to request at a time.
		/// </summary>
		public int NumRowsPerFetch
		{
			get { return m_NumRowsPerFetch; }
			set
			{
				if (value <= 0)
					throw new ArgumentOutOfRangeException("value", "must be > 0");
				m_NumRowsPerFetch = value;
			}
		}

		// Constants
		/// <summary>
		/// The name of the "key" field for directory contacts.
		/// </summary>
		public static readonly string KeyColumnName = "I3_DIR_KEY";

		/// <summary>
		/// The extended property name for the ColumnInfo object.
		/// </summary>
		public static readonly string ColumnInfoExtendedProperty = "ColumnInfo";

		/// <summary>
		/// The extended property name for the DirectoryInfo object.
		/// </summary>
		public static readonly string DirectoryInfoExtendedProperty = "DirectoryInfo";

		/// <summary>
		/// The extended property name for the DynamicFieldInfo object.
		/// </summary>
		public static readonly string DynamicFieldInfoExtendedProperty = "DynamicFieldInfo";

		/// <summary>
		/// The delegate for any handlers of the <see cref="ContactDataRowsAdded"/> event.
		/// </summary>
		/// <param name="AddedRows">A list of <see cref="DataRow">DataRows</see> that were just added.</param>
		public delegate void DataRowArrayDelegate(DataRowArrayList AddedRows);

		/// <summary>
		/// Fires when new directory contacts are added.
		/// </summary>
		public event DataRowArrayDelegate ContactDataRowsAdded;

		/// <summary>
		/// Gets the handlers of the <see cref="ContactDataRowsAdded"/> event.
		/// </summary>
		public DataRowArrayDelegate ContactDataRowsAddedEvent
		{
			get { return ContactDataRowsAdded; }
		}

		/// <summary>
		/// The delegate for anyone who wants to take control of the thread
		/// on which contact notifications are dispatched.
		/// </summary>
        public delegate void UpdateHandler(System.EventHandler method);
		#endregion

		/// <summary>
		/// Sets the handler that dispatches contact notifications.
		/// </summary>
		/// <param name="p_Handler">The handler.</param>
		public void SetUpdateHandler(UpdateHandler p_Handler)
		{
			if (p_Handler == null)
				throw new ArgumentNullException("p_Handler");

			// The handler chooses the thread on which queued contact updates run; it may be
			// replaced at any time and null is rejected.
			m_DirectoryUpdateQueue.m_Updater = p_Handler;
		}

		/// <summary>
		/// The list of external presence monitor watch fields (external statuses).
		/// </summary>
		/// <param name="Fields"></param>
		public static void SetExternalPresenceMonitorFieldInfos(string[] Fields)
		{
			// The type object is the lock shared with GetExternalPresenceMonitorFieldInfos; a null
			// Fields throws before the array is replaced.
			lock (typeof(DirectoryCache))
			{
				s_ExternalPresencecFields = new DynamicFieldInfo[Fields.Length];

				for (int i = 0; i < Fields.Length; i++)
				{
					string Field = Fields[i];

					// Each external status becomes a string column named with this prefix, so
					// "Busy" maps to column I3_DYN_EXTSTATUS_Busy.
					string strDynamicFieldName = "I3_DYN_EXTSTATUS_" + Field;

					DynamicFieldInfo dfInfo = new DynamicFieldInfo(strDynamicFieldName , Field, typeof( String ));
					s_ExternalPresencecFields[i] = dfInfo;
				}
			}
		}

		/// <summary>
		/// Returns a list of the filters used for the external presence monitor dynamic fields.
		/// </summary>
		/// <returns></returns>
		public static DynamicFieldInfo[] GetExternalPresenceMonitorFieldInfos()
		{
			// The array length is read before taking the lock, so a concurrent Set that changes
			// the count can make the copy loop misbehave.
			DynamicFieldInfo[] retValues = new DynamicFieldInfo[s_ExternalPresencecFields.Length];

			lock (typeof(DirectoryCache))
			{
				for (int i = 0; i < s_ExternalPresencecFields.Length; i++)
				{
					//create new copys -- we dont want the caller to be able to modify the cached list
					retValues[i] = new DynamicFieldInfo(s_ExternalPresencecFields[i].Name, s_ExternalPresencecFields[i].DisplayName, s_ExternalPresencecFields[i].Type);
				}
			}

			return retValues;
		}

		/// <summary>
		/// Sorts a table of contacts in the standard way to be used for external presence sorting.
		/// </summary>
		/// <returns></returns>
		internal static System.Collections.IComparer StringComparePolicy() 
		{
            // A fixed en-US culture with StringSort keeps sort order the same whatever the
            // thread's current culture is.
            return new MyStringComparer(CompareInfo.GetCompareInfo("en-US"), CompareOptions.StringSort);
		 }

		/// <summary>
		/// Finds the directory of the table and updates the table's schema from it.
		/// </summary>
		/// <param name="p_Table">The table, named after the directory.</param>
		/// <returns>True if the directory was found.</returns>
		private bool UpdateSchema(DataTable p_Table)
		{
			bool found = false;

			using (global::ScopeTrace scope = TraceTopics.ClientLibDirectory.scope("UpdateSchema"))
			{
				try
				{
					DirectoryInfo[] directories;

					if (m_Directories.GetAvailableDirectories(out directories))
					{
						TraceTopics.ClientLibDirectory.verbose("AvailableDirectories: Count={}", directories.Length);

						foreach (DirectoryInfo directory in directories)
						{
							TraceTopics.ClientLibDirectory.verbose("Checking Directory: IdentityName={}, DisplayName={}, DisplayType={}, ApproxSize={}, DynamicFields={}",
								directory.IdentityName, directory.DisplayName, directory.DisplayType, directory.ApproximateSize, directory.DynamicFields);

							// Only these three directory kinds can back a table; any other kind is
							// skipped even if its name matches.
							switch (directory.DisplayType)
							{
								case DirectoryDisplayType.CompanyDirectory:
								case DirectoryDisplayType.PrivateContacts:
								case DirectoryDisplayType.PublicContacts:
									// Table and directory names match case-insensitively, in line
									// with m_Tables, which also ignores case.
									if (String.Compare(directory.IdentityName, p_Table.TableName, true) == 0)
									{
										TraceTopics.ClientLibDirectory.note("Found Directory: IdentityName={}, DisplayName={}, DisplayType={}, ApproxSize={}, DynamicFields={}",
											directory.IdentityName, directory.DisplayName, directory.DisplayType, directory.ApproximateSize, directory.DynamicFields);
										UpdateTableSchema(p_Table, directory);
										found = true;
									}
									break;
							}

							if (found)
								break;
						}
					}
				}
				catch (Exception e)
				{
					// Errors are logged and swallowed, so the caller sees only false and the
					// warning below.
					TraceTopics.ClientLibDirectory.exception(e, "UpdateSchema");
				}
			}

			if (!found)
				TraceTopics.ClientLibDirectory.warning("No DirectoryInfo found for p_Table.TableName={}", p_Table.TableName);

			return found;
		}

		private void UpdateTableSchema(DataTable p_Table, DirectoryInfo p_DirInfo)
		{
			SchemaHandler.UpdateTableSchema(p_Table, p_DirInfo, s_ExternalPresencecFields);
		}

		/// <summary>
		/// Fills the table with all rows of its directory.
		/// </summary>
		/// <param name="p_Table">The table, named after the directory.</param>
		/// <param name="p_Fields">The fields to fetch.</param>
		/// <param name="p_Watch">Whether to watch the directory for changes.</param>
		/// <returns>True on success.</returns>
		public bool GetAllRows(DataTable p_Table, long p_Fields, bool p_Watch)
		{
			bool success = false;

			using (global::ScopeTrace scope = TraceTopics.ClientLibDirectory.scope("GetAllRows"))
			{
				// A null result means the schema update failed; the call then returns false
				// without waiting.
				IAsyncResult result = BeginGetAllRows(p_Table, p_Fields, p_Watch, null, null);

				if (result != null)
					success = EndGetAllRows(result);
			}

			return success;
		}

		/// <summary>
		/// Stops watching a directory for changes.
		/// </summary>
		/// <param name="strDirName">The directory name.</param>
		/// <returns>The result of the watch request.</returns>
		public bool StopWatchDirectoryChanges(string strDirName)
		{
			TraceTopics.ClientLibDirectory.note("DirectoryCache.StopWatchDirectoryChanges {}", strDirName);

			return m_Directories.WatchDirectoryChanges(new string[] { strDirName }, this, false);
		}

		/// <summary>
		/// Begins an asynchronous operation to fill the table with all rows of its directory.
		/// </summary>
		/// <returns>The pending operation, or null if the directory was not found.</returns>
		public IAsyncResult BeginGetAllRows(DataTable p_Table, long p_Fields, bool p_Watch, AsyncCallback p_Callback, object p_State)
		{
			TraceTopics.ClientLibDirectory.status("BeginGetAllRows: DirName={}, Fields={}, Watch={}", p_Table.TableName, p_Fields.ToString("x"), p_Watch);

			RequestRowsState state = null;

			if (UpdateSchema(p_Table))
			{
				// A new TableState replaces any earlier one for this name, so a repeat fetch
				// starts from an empty sorted list.
				m_Tables[p_Table.TableName] = new TableState(p_Table);

				GetRowsParameters parameters = new GetRowsParameters(p_Table.TableName, 0, m_NumRowsPerFetch, p_Fields, this, p_Watch);
				// int.MaxValue as the limit means paging continues until the server stops
				// returning rows.
				state = new RequestRowsState(parameters, int.MaxValue);
				state.Callback = p_Callback;
				state.CallbackState = p_State;

				TraceTopics.ClientLibDirectory.note("BeginGetAllRows: RequestRows: TableName={}, Start={}, NumRows={}, Fields={}, Watch={}",
					parameters.DirectoryName, parameters.Start, parameters.NumRows, parameters.Fields.ToString("x"), parameters.Watch);

				RequestRows(state);
			}

			return state;
		}

		/// <summary>
		/// Waits for an asynchronous operation started by <see cref="BeginGetAllRows"/>.
		/// </summary>
		/// <param name="p_Result">The pending operation.</param>
		/// <returns>True on success.</returns>
		public bool EndGetAllRows(IAsyncResult p_Result)
		{
			if (p_Result == null)
				throw new ArgumentNullException("p_Result");

			RequestRowsState state = p_Result as RequestRowsState;
			if (state == null)
				throw new ArgumentException("Wrong Type", "p_Result");

			// This blocks until the completion handler signals; it has no timeout, so a lost reply
			// blocks forever.
			state.Event.WaitOne();
			return state.Success;
		}

		private void RequestRows(RequestRowsState p_State)
		{
			m_Directories.BeginGetDirectoryRows(p_State.Params, new AsyncCallback(RequestRowsComplete), p_State);
		}

		private void RequestRowsComplete(IAsyncResult p_Result)
		{
			RowsCompleteHandler handler = new RowsCompleteHandler();

			// True means the page was full and more rows remain; the same state object is reused
			// so paging continues where it left off.
			if (handler.RequestRowsComplete(p_Result, m_Directories, m_Tables, m_DirectoryUpdateQueue))
			{
				TraceTopics.ClientLibDirectory.note("More rows needed, sending another request");
				RequestRowsState state = (RequestRowsState)p_Result.AsyncState;
				RequestRows(state);
			}
		}

		/// <summary>
		/// Builds a <see cref="DirectoryContact"/> from a row.
		/// </summary>
		public static DirectoryContact GetContact(DataRow p_Row, long p_FieldIds)
		{
			return GetContact(p_Row, p_FieldIds, new ValueExtracter(GetDataRowValue));
		}

		/// <summary>
		/// Builds a <see cref="DirectoryContact"/> from a row view.
		/// </summary>
		public static DirectoryContact GetContact(DataRowView p_Row, long p_FieldIds)
		{
			return GetContact(p_Row, p_FieldIds, new ValueExtracter(GetDataRowViewValue));
		}

		internal static DirectoryContact GetContact(object p_Row, long p_FieldIds, ValueExtracter p_Extracter)
		{
			string key = (string)p_Extracter(p_Row, KeyColumnName);
			ArrayList fieldIds = new ArrayList();
			ArrayList values = new ArrayList();

			// Field ids are single bits from 1 up to 2^40, so 41 possible fields are tested;
			// p_FieldIds 0x5 selects ids 1 and 4.
			for (long fieldId = 1; fieldId <= 1099511627776L; fieldId <<= 1)
			{
				if ((p_FieldIds & fieldId) > 0)
				{
					string columnName = ColumnInfo.ColumnName(fieldId);

					try
					{
						object value = p_Extracter(p_Row, columnName);

						// Null columns are left out, so the contact's id and value arrays hold
						// only the fields that have values and stay the same length.
						if (value != DBNull.Value)
						{
							fieldIds.Add(fieldId);
							// Non-string column values throw on this cast; the error is logged and
							// that field is skipped, not the whole contact.
							values.Add((string)value);
						}
					}
					catch (Exception e)
					{
						TraceTopics.ClientLibDirectory.exception(e, "GetContact: Error accessing column {} id:0x{1:x}", columnName, fieldId);
					}
				}
			}

			return new DirectoryContact(key, (long[])fieldIds.ToArray(typeof(long)), (string[])values.ToArray(typeof(string)));
		}

		private static object GetDataRowValue(object p_Object, string p_Index)
		{
			DataRow row = p_Object as DataRow;
			return row[p_Index];
		}

		private static object GetDataRowViewValue(object p_Object, string p_Index)
		{
			DataRowView row = p_Object as DataRowView;
			return row[p_Index];
		}

		/// <summary>
		/// Gets a range of cached contacts of a directory, sorted by key.
		/// </summary>
		/// <returns>True if the contacts were found.</returns>
		public bool GetContacts(string p_DirectoryName, int p_RequestStart, int p_RequestCount, long p_FieldIds, out DirectoryContact[] p_ResultContacts)
		{
			p_ResultContacts = null;
			bool success = false;

			using (global::ScopeTrace scope = TraceTopics.ClientLibDirectory.scope("GetContacts"))
			{
				try
				{
					TableState state = m_Tables[p_DirectoryName] as TableState;

					if (state != null)
					{
						SortedList sortedList = state.SortedByKeyList;
						// An empty list gives -1, so any start of 0 or more fails the check below
						// and the call returns false.
						int lastIndex = sortedList.Count - 1;

						if (lastIndex >= p_RequestStart)
						{
							// The range is clipped to the list end: with 250 contacts, start 200
							// and count 100 give 50 results.
							int lastRequested = Math.Min(lastIndex, p_RequestStart + p_RequestCount - 1);
							int actualCount = lastRequested - p_RequestStart + 1;

							TraceTopics.ClientLibDirectory.note("GetContacts: DirName={}, RequestStart={}, RequestCount={}, FieldIds={},  ActualCount={}",
								p_DirectoryName, p_RequestStart, p_RequestCount, p_FieldIds.ToString("x"), actualCount);

							p_ResultContacts = new DirectoryContact[actualCount];

							for (int i = 0; i < actualCount; i++)
							{
								DataRow row = state.Table.Rows.Find(sortedList.GetKey(p_RequestStart + i));

								// A row may be in the sorted list before the table holds it, so up
								// to three retries of 500 ms are made before giving up.
								for (int retries = 3; row == null && retries > 0; retries--)
								{
									TraceTopics.ClientLibDirectory.warning("GetContacts: missing row {} of {} from {}. Sleeping {}",
										p_RequestStart + i, sortedList.Count, p_DirectoryName, retries);
									Thread.Sleep(500);
									row = state.Table.Rows.Find(sortedList.GetKey(p_RequestStart + i));
								}

								if (row == null)
								{
									TraceTopics.ClientLibDirectory.error("GetContacts: missing row {} of {} from {}",
										p_RequestStart + i, sortedList.Count, p_DirectoryName);
									// Returning from inside the using still ends the trace scope,
									// but the partly filled array stays in p_ResultContacts.
									return false;
								}

								p_ResultContacts[i] = GetContact(row, p_FieldIds);
							}

							success = true;
						}
					}
				}
				catch (Exception e)
				{
					TraceTopics.ClientLibDirectory.exception(e, "DirectoryCache.GetContacts");
				}
			}

			return success;
		}

		/// <summary>
		/// Queues the added contacts.
		/// </summary>
		public void ContactsAdded(string p_DirectoryName, DirectoryContact[] p_Contacts)
		{
			// The queue gets the current table map before each update, since the queue was built
			// before any table was fetched.
			m_DirectoryUpdateQueue.m_Tables = m_Tables;
			m_DirectoryUpdateQueue.AddUpdate(new UpdateActionChange(p_DirectoryName, p_Contacts));
		}

		/// <summary>
		/// Queues the changed contacts.
		/// </summary>
		public void ContactsChanged(string p_DirectoryName, DirectoryContact[] p_Contacts)
		{
			m_DirectoryUpdateQueue.m_Tables = m_Tables;
			// Changed contacts use the same add-or-update action as added ones, so an unknown
			// contact is added.
			m_DirectoryUpdateQueue.AddUpdate(new UpdateActionChange(p_DirectoryName, p_Contacts));
		}

		/// <summary>
		/// Queues the removed contacts.
		/// </summary>
		public void ContactsRemoved(string p_DirectoryName, DirectoryContact[] p_Contacts)
		{
			m_DirectoryUpdateQueue.m_Tables = m_Tables;
			m_DirectoryUpdateQueue.AddUpdate(new UpdateActionRemove(p_DirectoryName, p_Contacts));
		}

		/// <summary>
		/// Called when a directory is added.
		/// </summary>
		public void DirectoryAdded(DirectoryInfo p_Directory)
		{
		}

		/// <summary>
		/// Updates the directory information of the tables of a changed directory.
		/// </summary>
		public void DirectoryChanged(DirectoryInfo p_Directory)
		{
			try
			{
				foreach (TableState state in m_Tables.Values)
				{
					// Unlike schema lookup, this compare is case-sensitive, so a directory whose
					// name differs only in case is not updated.
					if (state.Table.TableName == p_Directory.IdentityName)
						state.Table.ExtendedProperties[DirectoryInfoExtendedProperty] = p_Directory;
				}
			}
			catch (Exception e)
			{
				TraceTopics.ClientLibDirectory.exception(e, "DirectoryChanged");
			}
		}

		/// <summary>
		/// Called when a directory is removed.
		/// </summary>
		public void DirectoryRemoved(string p_DirectoryName)
		{
		}

		/// <summary>
		/// Adds or replaces the column of a dynamic field in the table.
		/// </summary>
		/// <param name="table">The table.</param>
		/// <param name="dfi">The dynamic field.</param>
		public static void CreateDynamicFields(DataTable table, DynamicFieldInfo dfi)
		{
			TraceTopics.ClientLibDirectory.verbose("DirectoryCache.CreateDynamicFields: DynamicField: Name={}, DisplayName={}, Type={}", dfi.Name, dfi.DisplayName, dfi.Type);

			DataColumn column = null;

			if (table.Columns.Contains(dfi.Name))
			{
				column = table.Columns[dfi.Name];

				// A column of another type is dropped and recreated, which loses its values in
				// every row.
				if (column.DataType != dfi.Type)
				{
					table.Columns.Remove(column);
					column = null;
				}
			}

			if (column == null)
				column = table.Columns.Add(dfi.Name, dfi.Type);

			column.DefaultValue = DBNull.Value;
			column.Caption = dfi.DisplayName;
			// Hidden mapping keeps dynamic fields out of XML written from the table.
			column.ColumnMapping = MappingType.Hidden;
			column.ExtendedProperties[DynamicFieldInfoExtendedProperty] = dfi;
		}

		/// <summary>
		/// Fires the <see cref="ContactDataRowsAdded"/> event.
		/// </summary>
		/// <param name="AddedContacts">The rows that were just added.</param>
		public void FireContactDataRowsAdded(DataRowArrayList AddedContacts)
		{
			if (ContactDataRowsAdded != null)
			{
				try
				{
					// Handler exceptions are logged and swallowed, so a failing subscriber can
					// keep later subscribers from running but never stops the update.
					ContactDataRowsAdded(AddedContacts);
				}
				catch (Exception e)
				{
					TraceTopics.ClientLibDirectory.exception(e, "Exception caught firing ContactDataRowsAdded.");
				}
			}
		}

		#region Class User Add Directory Contact Update handler.
		/// <summary>
		/// Adds or updates directory contacts. Used in queued callback method.
		/// <see cref="AUpdateAction"/>
		/// <see cref="DirectoryCache"/>
		/// </summary>
		private class UpdateActionChange : AUpdateAction
		{
			/// <summary>
			/// The directory name.
			/// </summary>
			public string DirectoryName;

			/// <summary>
			/// The array of contacts to change.
			/// </summary>
			public DirectoryContact[] Contacts;
			
			/// <summary>
			/// Our constructor.
			/// </summary>
			/// <param name="p_DirectoryName"></param>
			/// <param name="p_Contacts"></param>
			public UpdateActionChange(string p_DirectoryName, DirectoryContact[] p_Contacts)
			{
				DirectoryName = p_DirectoryName;
				Contacts = p_Contacts;
			}

			/// <summary>
			/// Add/Update a series of <see cref="DirectoryContact">DirectoryContacts</see>.
			/// </summary>
			/// <param name="tables">Add/Update the contacts for this <see cref="HybridDictionary"/>.</param>
			/// <param name="cache">Notify any of the owner of the specified <see cref="DirectoryCache"/>.</param>
			public override void Perform(HybridDictionary tables, DirectoryCache cache)
			{
				ContactUpdateHandler handler = new ContactUpdateHandler(cache);
				handler.UpdateContacts(DirectoryName, Contacts, null, tables);
			}
		}
		#endregion

		#region Class User Removed Directory Contact Update handler.
		/// <summary>
		/// Throw this on your 'remove directory contacts' stack. Used in queued callback method.
		/// </summary>
		private class UpdateActionRemove : AUpdateAction
		{
			/// <summary>
			/// The directory name.
			/// </summary>
			public string DirectoryName;

			/// <summary>
			/// The array of contacts to remove.
			/// </summary>
			public DirectoryContact[] Contacts;

			/// <summary>
			/// Our constructor.
			/// </summary>
			/// <param name="p_DirectoryName">The dir name..</param>
			/// <param name="p_Contacts">The contacts to remove.</param>
			public UpdateActionRemove(string p_DirectoryName, DirectoryContact[] p_Contacts)
			{
				DirectoryName = p_DirectoryName;
				Contacts = p_Contacts;
			}

			/// <summary>
			/// Removes a series of <see cref="DirectoryContact">DirectoryContacts</see>.
			/// </summary>
			/// <param name="tables">Remove from this <see cref="HybridDictionary"/> table.</param>
			/// <param name="cache">Notify any subscribers of the owner of this <see cref="DirectoryCache"/>.</param>
			public override void Perform(HybridDictionary tables, DirectoryCache cache)
			{
				ContactUpdateHandler handler = new ContactUpdateHandler(cache);
				handler.RemoveContacts(DirectoryName, Contacts, tables);
			}
		}
		#endregion
	}
	#endregion

    #region Other Classes
    /// <summary>
    /// Class created to allow casting when raising events to store lists of datarows.
    /// </summary>
    public class DataRowArrayList : ArrayList
    {
        /// <summary>
        /// Override the add method to check if the object passed in is a DataRow only.
        /// </summary>
        /// <param name="value">The object to add.</param>
        /// <returns>The index at which the value was added.</returns>
        public override int Add(object value) 
        {
            if (value == null)
            {
                throw new ArgumentNullException("value", "Items in a DataRowArrayList cannot be null");
            }

            // Only DataRow items are accepted, which lets the Item accessor cast without checking;
            // other ways of inserting are not guarded.
            if (!(value is DataRow))
            {
                throw new ArgumentException("Items in a DataRowArrayList must be of type DataRow");
            }

            return base.Add(value); 
        }

        /// <param name="index">The count of the row we want.</param>
        /// <returns>Returns the <see cref="DataRow"/> at the specified position.</returns> 
        public DataRow Item(int index) { return this[index] as DataRow; }
    }
	#endregion
}
