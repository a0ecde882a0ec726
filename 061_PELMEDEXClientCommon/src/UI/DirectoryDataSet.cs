/*
 * Builds a typed table of directory contacts keyed by entry id. The constructor adds one
 * DirectoryDataTable, whose columns hold the id, name and user id, the raw contact and status
 * objects, each ContactColumns name as text, and four status fields. Rows the table creates are
 * DirectoryRow objects, whose properties turn DBNull into null, or into an empty string for the
 * name and user id. Row changes and deletions are raised again as DirectoryRowChanged and
 * DirectoryRowDeleted, carrying the typed row and its action.
 */
using System;
using System.Data;

namespace PELMEDEX.Client.Common.UI
{
    /// <summary>
    /// The contacts of a directory as a table: one DirectoryRow a contact, with the contact (and its user's status) kept
    /// beside its shown columns.
    /// </summary>
    public class DirectoryDataSet : DataSet
    {
        public DirectoryDataSet()
        {
            DataSetName = "DirectoryDataSet";
            Directory = new DirectoryDataTable();
            Tables.Add(Directory);
        }

        public DirectoryDataTable Directory { get; private set; }

        /// <summary>
        /// One signature serves both DirectoryRowChanged and DirectoryRowDeleted; they differ only
        /// in which DataTable hook raises them.
        /// </summary>
        public delegate void DirectoryRowChangeEventHandler(object sender, DirectoryRowChangeEvent e);

        public class DirectoryDataTable : DataTable
        {
            internal DirectoryDataTable() : base("Directory")
            {
                // EntryId is the primary key, so FindByEntryId can look rows up by it, and adding
                // a second row with an entry id already in the table throws ConstraintException.
                PrimaryKey = new[] { Columns.Add("EntryId", typeof(string)) };
                Columns.Add("DisplayName", typeof(string));
                Columns.Add("UserId", typeof(string));
                // The object-typed columns hold objects rather than text; DirectoryTable makes
                // such columns not sortable and leaves them out of its text filter.
                Columns.Add("ContactEntryObject", typeof(object));
                Columns.Add("UserStatusObject", typeof(object));
                Columns.Add("StatusStatus", typeof(object));
                foreach (string c in ContactColumns) Columns.Add(c, typeof(string));
                Columns.Add("StatusNotes", typeof(string));
                Columns.Add("StatusForwardNumber", typeof(string));
                // DirectoryTable shows these two bool columns as check boxes.
                Columns.Add("StatusLoggedIn", typeof(bool));
                Columns.Add("StatusOnPhone", typeof(bool));
                // The headers show words, not the column names: "BusinessPhone2" is "Business Phone 2".
                foreach (DataColumn c in Columns)
                    c.Caption = c.ColumnName == "StatusStatus" ? "Status" : c.ColumnName == "DisplayName" ? "Name" : c.ColumnName == "UserId" ? "User ID"
                        : System.Text.RegularExpressions.Regex.Replace(c.ColumnName, "(?<=[a-z])(?=[A-Z0-9])", " ");
            }

            /// <summary>The shown columns that hold a ContactEntry property of the same name (as text).</summary>
            public static readonly string[] ContactColumns =
            {
                "FirstName", "LastName", "Extension", "Department", "Company", "Title", "BusinessPhone", "BusinessPhone2",
                "HomePhone", "HomePhone2", "MobilePhone", "Fax", "Pager", "Assistant", "AssistantPhone", "BusinessEmail", "HomeEmail",
                "Webpage", "BusinessAddress", "BusinessCity", "BusinessState", "BusinessZipCode", "BusinessCountry",
                "HomeAddress", "HomeCity", "HomeState", "HomeZipCode", "HomeCountry", "Notes"
            };

            public event DirectoryRowChangeEventHandler DirectoryRowChanged;
            public event DirectoryRowChangeEventHandler DirectoryRowDeleted;

            /// <summary>
            /// Rows.Find returns null when no row has this id, and the cast keeps that null.
            /// </summary>
            public DirectoryRow FindByEntryId(string entryId) { return (DirectoryRow)Rows.Find(entryId); }
            public DirectoryRow NewDirectoryRow() { return (DirectoryRow)NewRow(); }

            /// <summary>
            /// With these two overrides, NewRow and every row the table builds is a DirectoryRow;
            /// without them the casts in NewDirectoryRow and in both events would throw
            /// InvalidCastException.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new DirectoryRow(builder); }
            protected override Type GetRowType() { return typeof(DirectoryRow); }

            protected override void OnRowChanged(DataRowChangeEventArgs e)
            {
                // The base call comes first, so the DataTable's own RowChanged handlers run before
                // DirectoryRowChanged. The handler is copied to a local so that an unsubscribe
                // between the null check and the call cannot make it null.
                base.OnRowChanged(e);
                DirectoryRowChangeEventHandler h = DirectoryRowChanged;
                if (h != null) h(this, new DirectoryRowChangeEvent((DirectoryRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(DataRowChangeEventArgs e)
            {
                // By the time this runs the row is already deleted; handlers learn of the deletion
                // from the row and Action.
                base.OnRowDeleted(e);
                DirectoryRowChangeEventHandler h = DirectoryRowDeleted;
                if (h != null) h(this, new DirectoryRowChangeEvent((DirectoryRow)e.Row, e.Action));
            }
        }

        public class DirectoryRow : DataRow
        {
            internal DirectoryRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// EntryId reads back as null when the column was never set, but DisplayName and UserId
            /// read back as an empty string. For example, a new row with only EntryId set to "42"
            /// gives DisplayName "".
            /// </summary>
            public string EntryId { get { return Get("EntryId") as string; } set { this["EntryId"] = value; } }
            public string DisplayName { get { return Get("DisplayName") as string ?? string.Empty; } set { this["DisplayName"] = value; } }
            public string UserId { get { return Get("UserId") as string ?? string.Empty; } set { this["UserId"] = value; } }
            /// <summary>The IceLib ContactEntry of the row.</summary>
            public object ContactEntryObject { get { return Get("ContactEntryObject"); } set { this["ContactEntryObject"] = value ?? DBNull.Value; } }
            /// <summary>The IceLib UserStatus of the contact's user, when the data set includes status.</summary>
            public object UserStatusObject { get { return Get("UserStatusObject"); } set { this["UserStatusObject"] = value ?? DBNull.Value; } }
            /// <summary>What the status column shows (a StatusMessageTextWithImageCellData: status text with its image).</summary>
            public object StatusStatus { get { return Get("StatusStatus"); } set { this["StatusStatus"] = value ?? DBNull.Value; } }
            /// <summary>
            /// DBNull is read as null, so a column that was never set, or was set to null through a
            /// setter that stores DBNull, reads back as null.
            /// </summary>
            private object Get(string column) { object v = this[column]; return v == DBNull.Value ? null : v; }
        }

        public class DirectoryRowChangeEvent : EventArgs
        {
            public DirectoryRowChangeEvent(DirectoryRow row, DataRowAction action) { Row = row; Action = action; }
            public DirectoryRow Row { get; private set; }
            public DataRowAction Action { get; private set; }
        }
    }
}
