using PELMEDEX.IceLib.Directories;

namespace PELMEDEX.Client.Common.UI
{
    /// <summary>
    /// A link cell of a directory grid was clicked: the column's name and its value for the contact (a DirectoryPhoneNumber
    /// for a phone column, the text otherwise).
    /// </summary>
    public class DirectoryLinkClickedEventArgs : ContactEntryEventArgs
    {
        public DirectoryLinkClickedEventArgs(ContactEntry contactEntry, string columnName, object columnValue) : base(contactEntry)
        {
            ColumnName = columnName;
            ColumnValue = columnValue;
        }

        public string ColumnName { get; private set; }
        public object ColumnValue { get; private set; }
    }
}
