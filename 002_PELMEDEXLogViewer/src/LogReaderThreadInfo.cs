namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// One task handed from a log window to its reading thread: what to read (from the start, the
    /// end, a time, or next to a bookmark), under which numbering schema, and any new filter,
    /// time range, offsets or bookmarks the reader must take first.
    /// </summary>
    public class LogReaderThreadInfo
    {
        public enum ETask
        {
            eTaskNoop,
            eTaskNormal,
            eTaskSeekBegin,
            eTaskSeekEnd,
            eTaskSeekTime
        }

        public ETask eTask = ETask.eTaskNoop;
        public uint uNumberingSchema;
        public MessageTimestamp timeTaskTime;
        public BinLogBookmark bookmarkReference;
        /// <summary>True when the message to read comes after bookmarkReference, false when before it.</summary>
        public bool referenceIsPrev;
        public string newFilterString;
        public MessageTimestamp newFilterStringTimeLo;
        public MessageTimestamp newFilterStringTimeHi;
        public PersistedBookmark[] newBookmarkList;
        public long[] newOffsets;
        public bool refreshLog;
    }
}
