/*
 * Supplies the string ordering, the table schema and the key index used by the directory row
 * cache. MyStringComparer wraps a CompareInfo and its options into the IComparer that orders keys.
 * SchemaHandler gives a DataTable a string primary key column plus one string column per schema
 * column and, when enabled, per dynamic field. TableState keeps SortedByKeyList, a key-sorted
 * SortedList of the table's rows, and updates it from the table's RowChanged and RowDeleted
 * events, so that index-based walks over keys stay aligned while rows are added and removed.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.ThinBridge;

namespace PELMEDEX.ThinClient.ClientLib
{
    internal class MyStringComparer : IComparer
    {
        private System.Globalization.CompareInfo myComp;
        private System.Globalization.CompareOptions myOptions;

        public MyStringComparer(System.Globalization.CompareInfo cmpi, System.Globalization.CompareOptions options)
        {
            myComp = cmpi;
            myOptions = options;
        }

        public int Compare(object a, object b)
        {
            // The same reference, including two nulls, compares equal. Null sorts before any
            // value, and two non-null values that are not both strings throw ArgumentException.
            if (a == b)
                return 0;
            if (a == null)
                return -1;
            if (b == null)
                return 1;
            string sa = a as string;
            string sb = b as string;
            if (sa != null && sb != null)
                return myComp.Compare(sa, sb, myOptions);

            throw new ArgumentException("a and b should be strings.");
        }
    }

    internal class SchemaHandler
    {
        static bool TableContainsKey(DataTable p_Table)
        {
           return p_Table.Columns.Contains(DirectoryCache.KeyColumnName);
        }

        /// <summary>
        /// The key column is added without checking for an existing one, and
        /// DataColumnCollection.Add rejects a duplicate name; UpdateTableSchema checks first.
        /// </summary>
        public static void AddKey(DataTable p_Table)
        {
            DataColumn keyCol = p_Table.Columns.Add(DirectoryCache.KeyColumnName, typeof(string));
            p_Table.PrimaryKey = new DataColumn[] { keyCol };
            p_Table.DefaultView.Sort = DirectoryCache.KeyColumnName;
        }

        static void CreateDataColumn(DataTable p_Table, ColumnInfo ColInfo)
        {
            TraceTopics.ClientLibDirectory.verbose("ColName={}, DisplayName={}", ColInfo.Name, ColInfo.DisplayName);
            DataColumn dc = null;
            // Existing columns are reused, so running the schema update again only refreshes the
            // caption, the stored ColumnInfo and the mapping.
            if (!p_Table.Columns.Contains(ColInfo.Name))
            {
                dc = p_Table.Columns.Add(ColInfo.Name, typeof(string));
            }
            else
            {
                dc = p_Table.Columns[ColInfo.Name];
            }
            dc.Caption = ColInfo.DisplayName;
            dc.ExtendedProperties[DirectoryCache.ColumnInfoExtendedProperty] = ColInfo;
            // Attribute mapping writes the column as an XML attribute when the table is
            // serialized.
            dc.ColumnMapping = MappingType.Attribute;
        }

        /// <summary>
        /// Can be run again on the same table: the key column is added only once and existing
        /// columns are reused. Dynamic fields are added only when the directory info enables them.
        /// </summary>
        public static void UpdateTableSchema(DataTable p_Table, DirectoryInfo p_DirInfo, DynamicFieldInfo[] s_ExternalPresencecFields)
        {
            using (TraceTopics.ClientLibDirectory.scope("UpdateTableSchema"))
            {
                TraceTopics.ClientLibDirectory.status("UpdateTableSchema: DirName={}", p_DirInfo.IdentityName);

                if (!TableContainsKey(p_Table))
                {
                    AddKey(p_Table);
                }

                p_Table.ExtendedProperties[DirectoryCache.DirectoryInfoExtendedProperty] = p_DirInfo;
                foreach (ColumnInfo colInfo in p_DirInfo.Schema.Columns)
                {
                    CreateDataColumn(p_Table, colInfo);
                }

                if (p_DirInfo.DynamicFields)
                {
                    TraceTopics.ClientLibDirectory.verbose("{}: Adding DynamicFields");
                    foreach (DynamicFieldInfo info in s_ExternalPresencecFields)
                    {
                        DirectoryCache.CreateDynamicFields(p_Table, info);
                    }
                }
            }
        }
    }

    internal class TableState
	{
		public DataTable Table;
		public SortedList SortedByKeyList;
		/// <summary>
		/// Holds rows found by BuildList whose key is already listed. They are removed after the
		/// scan because the row collection cannot be changed inside the foreach.
		/// </summary>
		private ArrayList arrRemoves = new ArrayList();	// Dirty rows that hold same key
		public TableState(DataTable p_Table)
		{
			Table = p_Table;
            IComparer myComparer = DirectoryCache.StringComparePolicy();

			// Uses the same comparer as ContactUpdateHandler.SyncRow, so positions in this list
			// follow the order that the sync walk expects; the row count only sets the initial
			// capacity.
			SortedByKeyList = new SortedList(myComparer, Table.Rows.Count);
			BuildList();
			
			// Both events go to one handler, which tells them apart by e.Action.
			Table.RowChanged +=new DataRowChangeEventHandler(Row_Changed);
			Table.RowDeleted += new DataRowChangeEventHandler(Row_Changed);
		}

		// Build a new SortedList for the whole table
		// Key is key-value as defined by DirectoryInfo
		// Value is the DataView row
		private void BuildList()
		{
			foreach (DataRow row in Table.Rows)
			{				
				AddRow(row);
			}
			
			for (int i = 0; i< arrRemoves.Count; i++)
			{
				Table.Rows.Remove((DataRow) arrRemoves[i]);	
			}

			arrRemoves.Clear();
		}

		// we are assuming that key is first position, primary key!
		private void AddRow(DataRow row)
		{
			try
			{
				// A row with a DBNull key is left out of the list but stays in the table.
				if (row[DirectoryCache.KeyColumnName] == System.DBNull.Value)
				{
					TraceTopics.ClientLibDirectory.warning("Can't add this row; no key column");
					return;
				}

                // On a duplicate key, the first row stays in the list and the later row is marked
                // for removal by BuildList.
                if (SortedByKeyList.ContainsKey(row[DirectoryCache.KeyColumnName]))
                {
                    // this cannot happen-means that the Primary Key was not enabled correctly.
                    string key = row[DirectoryCache.KeyColumnName] as string;
                    arrRemoves.Add(row);
                    TraceTopics.ClientLibDirectory.error("DirectoryCache AddRow, key already exists! key:{}", key);
                }
                else
                {
                    SortedByKeyList.Add(row[DirectoryCache.KeyColumnName], row);
                }
                

			}
			catch(Exception e)
			{
				TraceTopics.ClientLibDirectory.exception(e, "AddRow failed");
			}
		}

        private void Row_Changed(object sender, DataRowChangeEventArgs e)
		{
            try
            {
                TraceTopics.ClientLibDirectory.verbose("RowChanged: Table={}, Action={}", Table.TableName, e.Action);
    			
			    switch(e.Action)
			    {
				    case DataRowAction.Add:

					    object key = e.Row[DirectoryCache.KeyColumnName];
					    TraceTopics.ClientLibDirectory.status("RowChanged(Add): Table={}, Key={}", Table.TableName, key);

                        // An Add for a key that is already listed leaves the entry pointing at the
                        // row stored first.
                        if (SortedByKeyList.Contains(key))
                        {
                            TraceTopics.ClientLibDirectory.note("Getting Add Action but key already exists.  This normally occurs when the row was missing and added and then updated due to some other row being modified in the block.");
                        }
                        else
                        {
                            AddRow(e.Row);
                        }
						break;
				
				    case DataRowAction.Delete:

					    // A deleted row only keeps its Original version, so the key is read from
					    // that version; a row that was never accepted has none and is found by value.
					    if (e.Row.HasVersion(DataRowVersion.Original))
					    {
					        object keyDel = e.Row[DirectoryCache.KeyColumnName, DataRowVersion.Original];
					        TraceTopics.ClientLibDirectory.status("RowChanged(Delete): Table={}, Key={}", Table.TableName, keyDel);
					        SortedByKeyList.Remove(keyDel);
					    }
					    else
					    {
					        int idxDel = SortedByKeyList.IndexOfValue(e.Row);
					        if (idxDel >= 0)
					            SortedByKeyList.RemoveAt(idxDel);
					    }
					    break;

				    // Rollback rebuilds the whole list from the current rows. Other actions, such
				    // as Change, leave the list untouched.
				    case DataRowAction.Rollback:

                        SortedByKeyList.Clear();
                        SortedByKeyList.Capacity = Table.Rows.Count;
                        BuildList();
					    break;
			    }
		    }
            catch (Exception excep)
            {
                TraceTopics.ClientLibDirectory.exception(excep, "DirectoryCache.Row_Changed");
            }
		}
		
		/// <summary>
		/// index must be below SortedByKeyList.Count, or SortedList.GetKey throws
		/// ArgumentOutOfRangeException; SyncContacts checks Count before each call.
		/// </summary>
		public string KeyFromIndex(int index)
		{
			return SortedByKeyList.GetKey(index) as String;
		}
	}
}
