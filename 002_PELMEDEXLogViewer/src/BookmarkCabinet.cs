using System.Collections.Generic;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// The user's bookmarks of a log window. A bookmark is found by the time of its message, so
    /// lines that share an exact time share a bookmark.
    /// </summary>
    public class BookmarkCabinet : List<PersistedBookmark>
    {
        public PersistedBookmark find_bookmark(MessageTimestamp ts)
        {
            return Find(b => b.timestamp().is_equal_to(ts));
        }

        public bool is_bookmarked(MessageTimestamp ts)
        {
            return find_bookmark(ts) != null;
        }

        /// <summary>
        /// Fills matches with the bookmark times strictly after (forward) or before (backward) ts,
        /// nearest first.
        /// </summary>
        public void get_bookmarks_after(MessageTimestamp ts, FilteredReader.EScanDirection direction, List<MessageTimestamp> matches)
        {
            bool forward = direction == FilteredReader.EScanDirection.eScanDirection_Forward;
            foreach (PersistedBookmark b in this)
            {
                if (forward ? b.timestamp().is_greater_than(ts) : b.timestamp().is_less_than(ts))
                    matches.Add(b.timestamp());
            }
            matches.Sort((x, y) => forward ? x.compare(y) : y.compare(x));
        }
    }
}
