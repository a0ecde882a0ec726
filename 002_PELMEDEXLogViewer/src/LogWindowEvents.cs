/*
 * Handles keyboard and mouse input for a virtualized log list view: the Home key with its Ctrl and
 * Shift variants, select-all, Space toggling, repainting on focus gain or loss, and mouse clicks.
 * All handlers share the window of loaded messages in m_LoadedEntries, along with the focused
 * message, the anchored item, the first visible message, the selected set and the visible row
 * count. When a handler needs messages that are not loaded, it seeks to them with a ScrollSeek
 * call, then blocks on a ForceRangeLoad and returns unchanged if that fails. Selection edits are
 * followed by InternalSelectedItemsChanged. Focus moves invalidate the old and new rows and then
 * call InternalFocusedItemChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

///
/// This file contains the event handler for the LogWindow class
///

namespace PELMEDEX.LogViewer
{
    public partial class LogWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Has three modes. Ctrl+Shift extends the selection from the anchor up to the very first
        /// entry. Ctrl alone moves focus and anchor to the first entry. Plain Home, with or without
        /// Shift, moves focus to the top visible row rather than the top of the log.
        /// </summary>
        private void ListView_OnKeyDownHome(KeyEventArgs e)
        {
            if (m_LoadedEntries.Count == 0)
            {
                return;
            }

            bool ctrl = ((e.Modifiers & Keys.Control) != 0);
            bool shift = ((e.Modifiers & Keys.Shift) != 0);

            if (ctrl == true && shift == true)
            {
                // Start from the first item and select my way up to the anchored item.  The focused item != anchored item

                // Is it loaded, could have switched away from it.
                if (m_LoadedEntries.ContainsKey(m_focusedMessage) == false || (shift == true && (m_LoadedEntries.ContainsKey(m_anchoredItem) == false)) || m_LoadedEntries.IsLoadedBOD == false)
                {
                    // Load it
                    if (m_LoadedEntries.ContainsKey(m_focusedMessage) == false)
                    {
                        try
                        {
                            ScrollSeekBookmark(m_focusedMessage);
                        }
                        catch (System.Exception)
                        { }
                    }

                    // The range covers the beginning of the data, the focused message and the
                    // anchor. If WaitForRangeToLoad returns false, the handler returns without
                    // touching the selection or focus.
                    using (ForceRangeLoad frl = new ForceRangeLoad(this, new SpecialLogMessageBeginLoaded(), new SpecialLogMessageRelativeLoaded(m_focusedMessage), (shift == true) ? new SpecialLogMessageRelativeLoaded(m_anchoredItem) : null))
                    {
                        if (!frl.WaitForRangeToLoad())
                        {
                            return;
                        }
                    }
                }

                EnsureItemVisible(m_LoadedEntries.front());

                // When focus is already on the first entry there is nothing to extend, so the
                // handler returns before any selection change is published.
                if (m_LoadedEntries.front().equals(m_focusedMessage))
                {
                    return;
                }

                // Walks backward from the focus to the front. Rows below the anchor (distance(msg,
                // anchor) < 0) are cleared, and rows at or above it are selected; the front entry
                // is always selected. Example: anchor at 10 and focus at 15 clears 15..11 and
                // selects 10..0.
                IEnumerator<LogMessage> selIter = m_LoadedEntries.GetEnumeratorAt(m_focusedMessage, FilteredReader.EScanDirection.eScanDirection_Backward);
                while (selIter.MoveNext())
                {
                    LogMessage msg = selIter.Current;

                    // Deselect if its past (below) the first time we anchored from. Except for the very top item
                    if (m_LoadedEntries.distance(msg, m_anchoredItem) < 0 && (msg.equals(m_LoadedEntries.front()) == false))
                    {
                        InternalClearSelectedItem(msg, InvalidateFlags.FLAG_INVALIDATE);
                    }
                    else
                    {
                        InternalSelectItem(msg, InvalidateFlags.FLAG_INVALIDATE);
                    }
                }

                // Fix: A context switch off from this window while in selection mode causes the Home key
                //      to only shift-select up the first selected item, instead of selecting to the end
                InternalSelectedItemsChanged();

                // The old focus row is invalidated before reassignment so both rows repaint. The
                // anchor is kept so a later Shift move extends from the same point.
                InvalidateItem(m_focusedMessage);
                m_focusedMessage = m_LoadedEntries.front();
                InvalidateItem(m_focusedMessage);
                InternalFocusedItemChanged();

                return;
            }

            // Ctrl+Home leaves the selection as it is and only moves focus and anchor.
            if (ctrl == true)
            {
                // Start from the first item

                if (m_LoadedEntries.IsLoadedBOD)
                {
                    if (IsItemVisible(m_LoadedEntries.front()) == false)
                    {
                        // ScrollSeekTopIndex is given the front as the new top. Focus is then
                        // taken from m_firstVisibleMsg after the seek, not from the front
                        // directly.
                        m_firstVisibleMsg = m_LoadedEntries.front();
                        try
                        {
                            ScrollSeekTopIndex();
                        }
                        catch (System.Exception)
                        {
                        }
                        m_focusedMessage = m_firstVisibleMsg;
                        m_anchoredItem = m_focusedMessage;
                        InvalidateAllItems();
                    }
                    else
                    {
                        InvalidateItem(m_focusedMessage);
                        m_focusedMessage = m_LoadedEntries.front();
                        m_anchoredItem = m_focusedMessage;
                        InvalidateItem(m_focusedMessage);
                    }

                    InternalFocusedItemChanged();
                    InvalidateAllItems();
                    return;
                }

                // Not loaded??  Load it.
                m_firstVisibleMsg = null;
                m_focusedMessage = null;
                m_anchoredItem = null;

                // Load it
                try
                {
                    ScrollSeekBounds(true);
                }
                catch (System.Exception)
                {
                }

                InternalFocusedItemChanged();
                InvalidateAllItems();

                return;
            }

            // Check to see if it's loaded, could have switched away from it
            if (m_LoadedEntries.ContainsKey(m_focusedMessage) == false || (shift == true && (m_LoadedEntries.ContainsKey(m_anchoredItem) == false)))
            {
                // Load it
                if (m_LoadedEntries.ContainsKey(m_focusedMessage) == false)
                {
                    try
                    {
                        // Any exception from the seek is ignored; the range load below decides
                        // whether to go on.
                        ScrollSeekBookmark(m_focusedMessage);
                    }
                    catch (System.Exception)
                    {
                    }
                }

                using (ForceRangeLoad frl = new ForceRangeLoad(this, new SpecialLogMessageRelativeLoaded(m_focusedMessage), (shift == true) ? new SpecialLogMessageRelativeLoaded(m_anchoredItem) : null))
                {
                    if (!frl.WaitForRangeToLoad())
                    {
                        return;
                    }
                }
            }

            // Focus is scrolled into view first so its offset from the first visible row is within
            // the visible rows.
            EnsureItemVisible(m_focusedMessage);

            LogMessage pre_focused_msg = m_focusedMessage;

            // index is how many rows above the focus the top visible row lies. Example: first
            // visible 7 rows above the focus gives 7, or 8 if a leading loading row is shown. The
            // result is then clamped to 0..m_iNumberOfVisibleRows-1.
            int index = m_LoadedEntries.distance(m_firstVisibleMsg, pre_focused_msg);

            if (IsShowingLeadingLoadingItem())
            {
                index++;

            }

            index = Math.Max(index, 0);
            index = Math.Min(index, m_iNumberOfVisibleRows - 1);

            {
                // The first MoveNext lands on the focused message itself. Each further step moves
                // one row up, stopping early if the loaded data begins sooner.
                IEnumerator<LogMessage> iter = (m_LoadedEntries.GetEnumeratorAt(pre_focused_msg, FilteredReader.EScanDirection.eScanDirection_Backward));

                // Move to the 0th element
                iter.MoveNext();

                for (int i = 0; i < index; i++)
                {
                    if (iter.MoveNext() == false)
                        break;
                    pre_focused_msg = iter.Current;
                }
            }

            bool bUpdateFocus = true;

            // Walks backward from the old focus to the target. Rows below the anchor are cleared
            // except the target, and the rest are selected. Rows above the target are not visited.
            // The anchor is left in place.
            if (shift == true)
            {
                // Shift-Selection
                IEnumerator<LogMessage> shiftIter = m_LoadedEntries.GetEnumeratorAt(m_focusedMessage, FilteredReader.EScanDirection.eScanDirection_Backward);
                while (shiftIter.MoveNext())
                {
                    LogMessage msg = shiftIter.Current;

                    // Deselect if its past (below) the first time we anchored from
                    if (m_LoadedEntries.distance(msg, m_anchoredItem) < 0 && (msg.equals(pre_focused_msg) == false))
                    {
                        InternalClearSelectedItem(msg, InvalidateFlags.FLAG_INVALIDATE);
                    }
                    else
                    {
                        InternalSelectItem(msg, InvalidateFlags.FLAG_INVALIDATE);
                    }

                    if (msg.equals(pre_focused_msg))
                    {
                        break;
                    }
                }

                bUpdateFocus = false;

            }
            else
            {
                // Without Shift the selection collapses to the single target row.
                InternalClearSelectedItemsWithInvalidate();
                InternalSelectItem(pre_focused_msg, InvalidateFlags.FLAG_INVALIDATE);
            }

            InternalSelectedItemsChanged();

            // If focus is already on the target, the selection change is still published but no
            // focus-changed notification is raised.
            if (pre_focused_msg.equals(m_focusedMessage))
            {
                return;
            }

            InvalidateItem(m_focusedMessage);
            m_focusedMessage = pre_focused_msg;
            if (bUpdateFocus == true)
            {
                m_anchoredItem = m_focusedMessage;
            }
            InvalidateItem(m_focusedMessage);
            InternalFocusedItemChanged();
        }

        /// <summary>
        /// Selection iterates m_LoadedEntries, so the whole log from beginning to end is loaded
        /// first. Each item is selected without its own repaint, then one InvalidateAllItems
        /// redraws everything.
        /// </summary>
        private void ListView_OnSelectAll()
        {
            if (m_LoadedEntries.Count == 0)
            {
                return;
            }

            if (m_LoadedEntries.IsLoadedEOD == false || m_LoadedEntries.IsLoadedBOD == false)
            {
                using (ForceRangeLoad frl = new ForceRangeLoad(this, new SpecialLogMessageBeginLoaded(), new SpecialLogMessageEndLoaded()))
                {
                    if (!frl.WaitForRangeToLoad())
                    {
                        return;
                    }
                }
            }

            foreach (LogMessage msg in m_LoadedEntries)
            {
                InternalSelectItem(msg, InvalidateFlags.FLAG_NO_INVALIDATE);
            }

            InternalSelectedItemsChanged();

            // Resetting the anchor to the focus makes a following Shift selection start from the
            // focused row.
            m_anchoredItem = m_focusedMessage;
            InvalidateAllItems();
        }

        /// <summary>
        /// Space toggles only the focused message in m_SelectedItems, leaving focus and anchor
        /// unchanged. A null focus does nothing.
        /// </summary>
        private void ListView_OnKeyDownSpace(KeyEventArgs e)
        {
            if (m_LoadedEntries.Count == 0)
            {
                return;
            }

            if (m_focusedMessage != null)
            {
                if (m_SelectedItems.Contains(m_focusedMessage) == true)
                    m_SelectedItems.Remove(m_focusedMessage);
                else
                    m_SelectedItems.Add(m_focusedMessage);
                InvalidateItem(m_focusedMessage);
                InternalSelectedItemsChanged();
            }
        }

        /// <summary>
        /// Repaints only the row area: the client rectangle minus the header height, the vertical
        /// scrollbar width and the horizontal scrollbar height.
        /// </summary>
        internal void InvalidateAllItems()
        {
            Rectangle R = listView1.ClientRectangle;
            R = new Rectangle(
                R.Left,
                R.Top + listView1.m_headerCtrl.Height,
                R.Width - listView1.m_vScroll.Width,
                R.Height - listView1.m_headerCtrl.Height - listView1.m_hScroll.Height);
            listView1.Invalidate(R);
        }

        /// <summary>
        /// Scrolls by the fewest rows needed. A negative distance scrolls up by that amount so msg
        /// becomes the first row. Example with 20 rows and distance 25: scrolls 6 rows down so msg
        /// sits at distance 19, the last visible row. Nothing happens unless both msg and the first
        /// visible message are loaded.
        /// </summary>
        public void EnsureItemVisible(LogMessage msg)
        {
            if (msg == null)
            {
                return;
            }

            if (m_LoadedEntries.ContainsKey(msg) == true && m_LoadedEntries.ContainsKey(m_firstVisibleMsg) == true)
            {
                int distance = m_LoadedEntries.distance(m_firstVisibleMsg, msg);
                if (distance < 0)
                {
                    ListView_HandleOnVScrollSequential(distance);
                    return;
                }

                if (distance >= m_iNumberOfVisibleRows)
                {
                    ListView_HandleOnVScrollSequential(distance - m_iNumberOfVisibleRows + 1);
                }
            }
        }
        /// <summary>
        /// A message is visible when it is the first visible one or lies within
        /// m_iNumberOfVisibleRows-1 steps after it. Null input or no first visible message gives
        /// false.
        /// </summary>
        public bool IsItemVisible(LogMessage msg)
        {
            if (msg == null)
            {
                // Invalid 
                return false;
            }

            if (m_firstVisibleMsg == null)
            {
                return false;
            }

            if (m_firstVisibleMsg.equals(msg) == true)
            {
                // It is the first visible just say it's visible
                return true;
            }

            return m_LoadedEntries.find_within_distance(m_firstVisibleMsg, msg, m_iNumberOfVisibleRows - 1);
        }


        /// <summary>
        /// Gaining focus changes how the focused and selected rows are drawn. The focused row and
        /// every selected row from the first visible one onward are invalidated, up to
        /// m_iNumberOfVisibleRows+1 messages.
        /// </summary>
        private void ListView_GotFocus(object sender, System.EventArgs e)
        {
            // Always redraw focus
            InvalidateItem(m_focusedMessage);

            var iter = m_LoadedEntries.GetEnumeratorAt(m_firstVisibleMsg, FilteredReader.EScanDirection.eScanDirection_Forward);

            if (iter.MoveNext())
            {
                // Inefficient, but functionally good then trying to calculate where all the selections are to minimize the paint
                for (int i = 0; i <= m_iNumberOfVisibleRows; i++)
                {
                    LogMessage msg = iter.Current;
                    if (true == m_SelectedItems.Contains(msg))
                    {
                        InvalidateItem(msg);
                    }

                    if (iter.MoveNext() == false)
                        break;
                }
            }
        }

        /// <summary>
        /// Mirrors ListView_GotFocus so rows drawn with focus styling are redrawn when focus
        /// leaves.
        /// </summary>
        private void ListView_LostFocus(object sender, System.EventArgs e)
        {
            // Always redraw focus
            InvalidateItem(m_focusedMessage);

            var iter = m_LoadedEntries.GetEnumeratorAt(m_firstVisibleMsg, FilteredReader.EScanDirection.eScanDirection_Forward);

            if (iter.MoveNext())
            {
                // Inefficient, but functionally good then trying to calculate where all the selections are to minize the paint
                for (int i = 0; i <= m_iNumberOfVisibleRows; i++)
                {
                    LogMessage msg = iter.Current;
                    if (true == m_SelectedItems.Contains(msg))
                    {
                        InvalidateItem(msg);
                    }

                    if (iter.MoveNext() == false)
                        break;
                }
            }
        }

        private void ListView_MouseClick(object sender, MouseEventArgs e)
        {
            // Focus is taken before dispatch. Any exception from either button handler is reported
            // through ShowStandardException instead of leaving the event.
            try
            {
                // Need focus so it scrolls
                listView1.Focus();

                if (e.Button == MouseButtons.Left)
                {
                    ListView_MouseClickLeftButton(sender, e);
                }
                else if (e.Button == MouseButtons.Right)
                {
                    ListView_MouseClickRightButton(sender, e);
                }
            }
            catch (Exception ex)
            {
                ShowStandardException(ex, "An error was caught in the mouse click handler");
            }
        }

        /// <summary>
        /// Maps the click to a row and moves focus there. Shift selects the range between anchor
        /// and target, Ctrl toggles the target, and a plain click selects only the target.
        /// </summary>
        private void ListView_MouseClickLeftButton(object sender, MouseEventArgs e)
        {
            if (m_LoadedEntries.Count == 0)
            {
                return;
            }

            bool ctrlKeyPressed = ((Control.ModifierKeys & Keys.Control) != 0);
            bool shiftKeyPressed = ((Control.ModifierKeys & Keys.Shift) != 0);

            // Create a new focused message
            int row_clicked = (e.Y - listView1.m_headerCtrl.Height) / (m_iFontHeight + 1); // +1 for margin at botton

            if (IsShowingLeadingLoadingItem())
            {
                row_clicked--;
            }
            if (row_clicked < 0)
                return;

            row_clicked = Math.Min(row_clicked, m_iNumberOfVisibleRows - 1);

            LogMessage pre_focused_msg = m_focusedMessage;
            {
                // Walks forward from the first visible message. If the messages run out before the
                // clicked row, the click is below the last entry and is ignored. If the iterator
                // is empty, the target stays the current focus.
                var iter = (m_LoadedEntries.GetEnumeratorAt(m_firstVisibleMsg, FilteredReader.EScanDirection.eScanDirection_Forward));

                if (iter.MoveNext())
                {
                    int i = 0;
                    LogMessage msg = iter.Current;

                    // Move to the 0th element
                    for (i = 0; i < row_clicked; i++)
                    {
                        if (iter.MoveNext() == false)
                            break;
                        msg = iter.Current;
                    }

                    if (i == row_clicked)
                    {
                        // Got it
                        pre_focused_msg = msg;
                    }
                    else
                    {
                        // Nothing defined on that line, just return, waste of time
                        return;
                    }
                }
            }

            bool bUpdateFocus = true;

            if (shiftKeyPressed == true)
            {
                // Shift-click needs the focus, the target and the anchor all loaded before walking
                // between them.
                if (m_LoadedEntries.ContainsKey(m_focusedMessage) == false || m_LoadedEntries.ContainsKey(pre_focused_msg) == false || m_LoadedEntries.ContainsKey(m_anchoredItem) == false)
                {
                    using (ForceRangeLoad frl = new ForceRangeLoad(this, new SpecialLogMessageRelativeLoaded(m_focusedMessage), new SpecialLogMessageRelativeLoaded(pre_focused_msg), new SpecialLogMessageRelativeLoaded(m_anchoredItem)))
                    {
                        if (!frl.WaitForRangeToLoad())
                        {
                            return;
                        }
                    }
                }

                // Shift-Selection

                bool start_selection_at_focus = (m_LoadedEntries.distance(m_focusedMessage, pre_focused_msg) < 0);

                IEnumerator<LogMessage> selIter = m_LoadedEntries.GetEnumeratorAt(m_focusedMessage, (start_selection_at_focus == true) ? FilteredReader.EScanDirection.eScanDirection_Backward : FilteredReader.EScanDirection.eScanDirection_Forward);
                while (selIter.MoveNext())
                {
                    LogMessage msg = selIter.Current;

                    if (msg.equals(pre_focused_msg) || msg.equals(m_anchoredItem) || IndexIsInRange(msg, m_anchoredItem, pre_focused_msg))
                    {
                        InternalSelectItem(msg, InvalidateFlags.FLAG_INVALIDATE);
                    }
                    else
                    {
                        InternalClearSelectedItem(msg, InvalidateFlags.FLAG_INVALIDATE);
                    }

                    if (msg.equals(pre_focused_msg))
                    {
                        break;
                    }
                }

                bUpdateFocus = false;
            }
            else if (ctrlKeyPressed == true)
            {
                // Only modify selection of this message
                if (m_LoadedEntries.ContainsKey(pre_focused_msg) == true)
                {
                    if (m_SelectedItems.Contains(pre_focused_msg) == true)
                        m_SelectedItems.Remove(pre_focused_msg);
                    else
                        m_SelectedItems.Add(pre_focused_msg);

                    InvalidateItem(pre_focused_msg);
                }
            }
            else
            {
                InternalClearSelectedItemsWithInvalidate();
                InternalSelectItem(pre_focused_msg, InvalidateFlags.FLAG_INVALIDATE);
            }

            InternalSelectedItemsChanged();

            // m_focusedMessage is checked for null here because Ctrl+Home can leave it null when
            // the beginning was not loaded.
            if (m_focusedMessage != null && m_focusedMessage.equals(pre_focused_msg))
            {
                return;
            }

            InvalidateItem(m_focusedMessage);
            m_focusedMessage = pre_focused_msg;
            if (bUpdateFocus == true)
            {
                m_anchoredItem = m_focusedMessage;
            }
            InvalidateItem(m_focusedMessage);
            InternalFocusedItemChanged();
        }
    }
}
