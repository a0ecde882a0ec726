namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// A log file name with the reader data that goes with it (the event-log type of a .evt file).
    /// The decorated form "file|data" is what the recent-files list stores.
    /// </summary>
    public class FileWithData
    {
        private const char SEPARATOR = '|';
        public string filename;
        public string extraData;

        public FileWithData(string filename) : this(filename, null) { }

        public FileWithData(string filename, string extraData)
        {
            this.filename = filename;
            this.extraData = extraData;
        }

        public string decorated_filename
        {
            get { return string.IsNullOrEmpty(extraData) ? filename : filename + SEPARATOR + extraData; }
        }

        public static FileWithData from_string(string decorated)
        {
            int sep = decorated.IndexOf(SEPARATOR);
            return sep < 0 ? new FileWithData(decorated) : new FileWithData(decorated.Substring(0, sep), decorated.Substring(sep + 1));
        }

        public FileWithData clone()
        {
            return new FileWithData(filename, extraData);
        }
    }
}
