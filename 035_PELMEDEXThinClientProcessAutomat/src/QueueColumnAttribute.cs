/*
 * Holds an attribute name and a column name and serializes them as one string joined by
 * PARSE_CHAR.
 */
namespace PELMEDEX.ThinClient.ProcessAutomation
{
    using System.Text;

    public class QueueColumnAttribute
    {
        #region Private fields

        private readonly string _attributeName;
        private readonly string _columnName;

        #endregion

        #region Public Constructor

        public QueueColumnAttribute(string attributeName, string columnName)
        {
            _attributeName = attributeName;
            _columnName = columnName;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// A public, writable field, so changing it on an instance changes the separator that
        /// instance writes.
        /// </summary>
        public char PARSE_CHAR = '|';

        #endregion

        #region Private Properties

        private string AttributeName
        {
            get { return _attributeName; }
        }

        private string ColumnName
        {
            get { return _columnName; }
        }

        #endregion

        /// <summary>
        /// Null or empty parts are left out, but the separator is always written: ("Name", "Col")
        /// gives "Name|Col", and (null, "Col") gives "|Col".
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            if (!string.IsNullOrEmpty(_attributeName))
            {
                sb.Append(_attributeName);
            }
            sb.Append(PARSE_CHAR);
            if (!string.IsNullOrEmpty(_columnName))
            {
                sb.Append(_columnName);
            }

            return sb.ToString();
        }
    }
}
