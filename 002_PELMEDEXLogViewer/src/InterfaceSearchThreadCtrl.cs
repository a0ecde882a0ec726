using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// Runs a search through a log reader for the interface thread of a log window, with a wait
    /// cursor; Escape cancels the running search through its ReaderControl.
    /// </summary>
    internal class InterfaceSearchThreadCtrl : IDisposable
    {
        private LogWindow m_owner;
        private ReaderControl m_control = new ReaderControl();

        public InterfaceSearchThreadCtrl(LogWindow owner)
        {
            m_owner = owner;
        }

        /// <summary>
        /// Finds the next message the reader passes from searchStart in the given direction; with
        /// no start, the first (forward) or last (backward) one. Unless dontMatchCurrentMessage,
        /// the message at searchStart itself may be the match.
        /// </summary>
        public bool do_search(FilteredReader reader, BinLogBookmark searchStart, LogMessage result, bool dontMatchCurrentMessage, FilteredReader.EScanDirection direction)
        {
            using (new WaitScope(m_owner))
            {
                if (searchStart == null)
                    return direction == FilteredReader.EScanDirection.eScanDirection_Forward
                        ? reader.seek_first(result, m_control) : reader.seek_last(result, m_control);
                if (!dontMatchCurrentMessage && reader.seek_bookmark(searchStart, result, m_control)
                    && result.bookmark().equals(searchStart))
                    return true;
                return reader.search_bookmark(searchStart, result, direction, m_control);
            }
        }

        /// <summary>
        /// Walks the reader from searchStart until a message whose colouring key (column text,
        /// regex key or matching filter names) equals matchstr.
        /// </summary>
        public bool do_color_search(FilteredReader reader, BinLogBookmark searchStart, string matchstr, ColumnDef colToColor, LogMessage result, FilteredReader.EScanDirection direction)
        {
            using (new WaitScope(m_owner))
            {
                bool forward = direction == FilteredReader.EScanDirection.eScanDirection_Forward;
                if (!reader.seek_bookmark(searchStart, result, m_control))
                    return false;
                while (forward ? reader.next(result, m_control) : reader.prev(result, m_control))
                {
                    if (color_key(reader, colToColor, result) == matchstr)
                        return true;
                    Application.DoEvents();
                }
                return false;
            }
        }

        private string color_key(FilteredReader reader, ColumnDef col, LogMessage msg)
        {
            if (col != null)
                return m_owner.RenderLogColumnTextForColoring(col, msg);
            string key = string.Empty;
            if (m_owner.m_colToColor == LogWindow.COLUMN_COLOR_ON_REGEX_INDEX)
            {
                string text = m_owner.RenderLogColumnTextForColoring(new ColumnDef(11, "Message", "Message", string.Empty, 100, HorizontalAlignment.Left, true), msg);
                for (int i = 0; i < m_owner.m_ColoringRegexs.Count; ++i)
                {
                    System.Text.RegularExpressions.Match m = m_owner.m_ColoringRegexs[i].Match(text);
                    if (m.Success)
                        return string.Format("{0}@{1}", i, m.Result("$1"));
                }
            }
            else
            {
                foreach (NamedLogFilter nf in m_owner.m_ColoringFilters)
                    if (nf.get_filter() != null && nf.get_filter().does_match(reader, msg))
                        key += nf.name();
            }
            return key;
        }

        /// <summary>
        /// Finds the first message whose time equals one of the candidate times, tried in order.
        /// </summary>
        public bool do_exact_timestamp_search(FilteredReader reader, List<MessageTimestamp> candidates, LogMessage result)
        {
            using (new WaitScope(m_owner))
            {
                foreach (MessageTimestamp ts in candidates)
                {
                    if (reader.seek_timestamp(ts, result, m_control) && result.timestamp().is_equal_to(ts))
                        return true;
                }
                return false;
            }
        }

        public void Dispose()
        {
            m_control.cancel_operation();
        }

        private class WaitScope : IDisposable
        {
            private Cursor m_old;
            public WaitScope(Control c)
            {
                m_old = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
            }
            public void Dispose()
            {
                Cursor.Current = m_old;
            }
        }
    }
}
