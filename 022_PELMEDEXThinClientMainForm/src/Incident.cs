/*
 * Holds one problem report's number, summary, category and description. These are set once through
 * the constructor and read by each topic when it builds its output.
 */
namespace PELMEDEX.ThinClient.MainForm
{
    public class Incident
    {
        private string number;
        private string summary;
        private string category;
        private string description;

        /// <summary>
        /// Values are stored as given, with no checks, so null or empty strings pass through to the
        /// topics.
        /// </summary>
        public Incident(string number, string summary, string category, string description)
        {
            this.number = number;
            this.summary = summary;
            this.category = category;
            this.description = description;
        }

        public string Number
        {
            get
            {
                return number;
            }
        }

        public string Summary
        {
            get
            {
                return summary;
            }
        }

        public string Category
        {
            get
            {
                return category;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
        }
    }
}
