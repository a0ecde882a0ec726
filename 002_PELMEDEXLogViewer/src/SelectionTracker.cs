/*
 * Keeps the selected messages as a list, where membership is tested with LogMessage.equals instead
 * of reference identity. The methods hide List's own versions rather than override them, so calls
 * made through a List<LogMessage> reference use List's default equality.
 */
using System.Collections.Generic;

namespace PELMEDEX.LogViewer
{
    /// <summary>The selected rows of a log window, matched with LogMessage.equals.</summary>
    public class SelectionTracker : List<LogMessage>
    {
        public new bool Contains(LogMessage msg)
        {
            return FindIndex(m => m.equals(msg)) >= 0;
        }

        public new bool Remove(LogMessage msg)
        {
            // Only the first matching entry is removed; the method returns whether one was found.
            int i = FindIndex(m => m.equals(msg));
            if (i >= 0)
                RemoveAt(i);
            return i >= 0;
        }

        public bool is_empty()
        {
            return Count == 0;
        }
    }
}
