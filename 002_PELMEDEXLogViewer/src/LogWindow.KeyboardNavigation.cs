/*
 * Keyboard navigation for the log window's list view, plus the wiring of its mouse, scroll,
 * tooltip and bookmark-menu handlers. ListView_OnKeyDown sends each key to a per-key handler. The
 * vertical handlers work on m_LoadedEntries, an ordered window of loaded messages, and share three
 * cursors: m_firstVisibleMsg (top row), m_focusedMessage (focus) and m_anchoredItem (start of a
 * Shift range). Each of them first makes sure the focus, and the anchor when Shift is held, are
 * loaded, then steps enumerators to find the new top row and focus, updates the selection and
 * raises the focus and selection notifications. Left and Right only move the horizontal scroll
 * bar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer {
  /// <summary>
  /// Main Window of the Log Viewer.
  /// </summary>
  public partial class LogWindow : Form {
    // ----------------------------------------------------------------------------------
    void InitializeNavigation() {
      // The begin and end timestamps start at the fixed values 1000 and 2000 with sequence 0, and
      // the vertical scroll range below is derived from them.
      m_timestampBegin.m_time.m_TimeValue = 1000UL;
      m_timestampBegin.m_sequenceId = 0;

      m_timestampEnd.m_time.m_TimeValue = 2000UL;
      m_timestampEnd.m_sequenceId = 0;

      listView1.m_vScroll.Minimum = 0;
      // The range is the number of whole NS_IN_ONE_MS steps between begin and end, plus 2. The
      // subtraction is unsigned, so end must not be below begin, or it wraps before the cast.
      listView1.m_vScroll.Maximum = (int)((m_timestampEnd.m_time.m_TimeValue - m_timestampBegin.m_time.m_TimeValue) / NS_IN_ONE_MS) + 2;
      m_vscrollFactor = 1;

      // Focus, mouse, header and scroll-bar events of the list all route into this form's
      // handlers, so this must run before the list is used.
      listView1.GotFocus += ListView_GotFocus;
      listView1.LostFocus += ListView_LostFocus;

      listView1.MouseWheel += ListView_MouseWheel;
      listView1.MouseClick += ListView_MouseClick;
      listView1.DoubleClick += ListView_DoubleClick;
      listView1.MouseMove += ListView_MouseMove;

      listView1.m_headerCtrl.ColumnClick += ListView_HeaderColumnClick;

      listView1.m_vScroll.Scroll += ListView_HandleOnVScroll;
      listView1.m_hScroll.Scroll += ListView_HandleOnHScroll;

      m_scrollTip = null;
      m_scrollTipPos = new Point();

      // ToolTip delays are in milliseconds: it appears after 7 s, reappears after 7 s and stays up
      // to 30 s. With ShowAlways false it shows only while the form is active.
      m_messageTip = new ToolTip();
      m_messageTip.AutoPopDelay = 30000;
      m_messageTip.InitialDelay = 7000;
      m_messageTip.ReshowDelay = 7000;
      m_messageTip.ShowAlways = false;
      m_messageTip.Popup += m_messageTip_Popup;
      m_messageTip.SetToolTip(listView1, string.Empty);

      searchToggleBookmarkToolStripMenuItem.Click += new EventHandler(searchToggleBookmarkToolStripMenuItem_Click);
      searchNextBookmarkToolStripMenuItem.Click += new EventHandler(searchNextBookmarkToolStripMenuItem_Click);
      searchPrevBookmarkToolStripMenuItem.Click += new EventHandler(searchPrevBookmarkToolStripMenuItem_Click);
    }

    // ----------------------------------------------------------------------------------
    public string InitialTimestamp {
      get {
        return m_initialTimestamp;
      }

      set {
        // Null is stored as an empty string, so the getter never returns null.
        m_initialTimestamp = value == null ? string.Empty : value;
      }
    }

    // ----------------------------------------------------------------------------------
    internal bool ListView_OnKeyDown(KeyEventArgs e) {
      // Any exception from a key handler is swallowed here, and keys not listed pass through
      // without effect.
      try {
        switch (e.KeyCode) {
          case Keys.Down:
          ListView_OnKeyDownDown(e);
          break;

          case Keys.Up:
          ListView_OnKeyDownUp(e);
          break;

          case Keys.PageDown:
          ListView_OnKeyDownPageDown(e);
          break;

          case Keys.PageUp:
          ListView_OnKeyDownPageUp(e);
          break;

          case Keys.Home:
          ListView_OnKeyDownHome(e);
          break;

          case Keys.End:
          ListView_OnKeyDownEnd(e);
          break;

          case Keys.Space:
          ListView_OnKeyDownSpace(e);
          break;

          case Keys.Right:
          ListView_OnKeyDownRight(e);
          break;

          case Keys.Left:
          ListView_OnKeyDownLeft(e);
          break;
        }
      }
      catch (Exception) { }

      // Returns false in every case, whether a key was handled, ignored or threw.
      return false;
    }

    // ----------------------------------------------------------------------------------
    private void ListView_OnKeyDownDown(KeyEventArgs e) {
      // With nothing loaded there is no row to move to.
      if (m_LoadedEntries.Count == 0) {
        return;
      }

      bool isControl = (e.Modifiers & Keys.Control) != Keys.None;
      bool isShift = (e.Modifiers & Keys.Shift) != Keys.None;

      // Selected message no longer loaded, make sure the current selection is full loaded.
      if (!m_LoadedEntries.ContainsKey(m_focusedMessage)
        || (isShift && !m_LoadedEntries.ContainsKey(m_anchoredItem))) {
        // A focus outside the loaded window is first sought by bookmark, so the forced load below
        // has a region to extend around.
        if (!m_LoadedEntries.ContainsKey(m_focusedMessage)) {
          try {
            ScrollSeekBookmark(m_focusedMessage);
          }
          catch (Exception) { }
        }

        // Requests the focus and one entry after it (the move target), plus the anchor under
        // Shift. If the wait fails, the key press is dropped.
        using (ForceRangeLoad l = new ForceRangeLoad(
                                        this,
                                        new SpecialLogMessageRelativeLoaded(m_focusedMessage, 0),
                                        new SpecialLogMessageRelativeLoaded(m_focusedMessage, 1),
                                        isShift ? new SpecialLogMessageRelativeLoaded(m_anchoredItem, 0) : null)) {
          if (!l.WaitForRangeToLoad()) {
            return;
          }
        }
      }

      // Scrolls the focus into view first, so the row-distance test below compares positions on
      // the visible page.
      EnsureItemVisible(m_focusedMessage);

      // We are already at the end of the current list, so we are going to just move down one.
      if (m_LoadedEntries.distance(m_firstVisibleMsg, m_focusedMessage) == m_iNumberOfVisibleRows - 1) {
        LogMessage rowZero = m_firstVisibleMsg;

        // The first MoveNext lands on the start entry itself, and the second reaches its
        // neighbour. If there is no neighbour, rowZero stays unchanged.
        var rowZeroIter = m_LoadedEntries.GetEnumeratorAt(rowZero, FilteredReader.EScanDirection.eScanDirection_Forward);
        if (rowZeroIter.MoveNext()) {
          if (rowZeroIter.MoveNext()) {
            rowZero = rowZeroIter.Current;
          }
        }

        // no change?
        if (rowZero.equals(m_firstVisibleMsg)) {
          // No entry after the top row is loaded, so the trailing loading row is requested
          // instead. The list is repainted only if that row actually becomes shown.
          if (!IsShowingTrailingLoadingItem()) {
            m_bShowTrailingLoadingRow = true;

            if (IsShowingTrailingLoadingItem()) {
              InvalidateAllItems();
            }
          }
        }
        else {
          // The top row moves down one, and the trailing loading row is cleared because real
          // entries now fill the page.
          m_firstVisibleMsg = rowZero;
          m_bShowTrailingLoadingRow = false;

          try {
            ScrollSeekTopIndex();
          }
          catch (Exception) { }

          InvalidateAllItems();
        }
      }

      LogMessage current = m_focusedMessage;

      // Same two-step pattern: current becomes the next entry, or stays the focus when the focus
      // is the last loaded entry.
      var currentIter = m_LoadedEntries.GetEnumeratorAt(current, FilteredReader.EScanDirection.eScanDirection_Forward);
      if (currentIter.MoveNext()) {
        if (currentIter.MoveNext()) {
          current = currentIter.Current;
        }
      }

      // Do not change the selection status of the anchored item... that gets percussive maintenance from
      // ctrl+shift+space.
      bool dirtyFlag = false;
      bool doAnchor = true;
      if (isShift) {
        // A negative distance from anchor to focus means the focus lies above the anchor. Moving
        // down then shrinks the range, so the row being left is deselected.
        if (m_LoadedEntries.distance(m_anchoredItem, m_focusedMessage) < 0) {
          InternalClearSelectedItem(m_focusedMessage, InvalidateFlags.FLAG_INVALIDATE);
        }

        // Under Shift the anchor is kept, so the range grows or shrinks around it.
        InternalSelectItem(current, InvalidateFlags.FLAG_INVALIDATE);
        dirtyFlag = true;
        doAnchor = false;
      }
      else if (!isControl) {
        // Without modifiers the selection collapses to the new row. With Ctrl alone the selection
        // is left as it is and only the focus moves.
        InternalClearSelectedItemsWithInvalidate();
        InternalSelectItem(current, InvalidateFlags.FLAG_INVALIDATE);
        dirtyFlag = true;
      }

      // At the end of the list current equals the focus, so no focus notification is raised,
      // though the selection may still have changed.
      if (!current.equals(m_focusedMessage)) {
        InvalidateItem(m_focusedMessage);
        m_focusedMessage = current;
        if (doAnchor) {
          m_anchoredItem = m_focusedMessage;
        }

        InvalidateItem(m_focusedMessage);
        InternalFocusedItemChanged();
      }

      if (dirtyFlag) {
        InternalSelectedItemsChanged();
      }
    }
    
    // ----------------------------------------------------------------------------------
    private void ListView_OnKeyDownUp(KeyEventArgs e) {
      // Mirror of the Down handler, moving toward earlier entries.
      if (m_LoadedEntries.Count == 0) {
        return;
      }

      bool isControl = (e.Modifiers & Keys.Control) != Keys.None;
      bool isShift = (e.Modifiers & Keys.Shift) != Keys.None;

      // Selected message no longer loaded, make sure the current selection is full loaded.
      if (!m_LoadedEntries.ContainsKey(m_focusedMessage)
        || (isShift && !m_LoadedEntries.ContainsKey(m_anchoredItem))) {
        if (!m_LoadedEntries.ContainsKey(m_focusedMessage)) {
          try {
            ScrollSeekBookmark(m_focusedMessage);
          }
          catch (Exception) { }
        }

        // Loads the entry before the focus (the move target) through the focus, plus the anchor
        // under Shift.
        using (ForceRangeLoad l = new ForceRangeLoad(
                                        this,
                                        new SpecialLogMessageRelativeLoaded(m_focusedMessage, -1),
                                        new SpecialLogMessageRelativeLoaded(m_focusedMessage, 0),
                                        isShift ? new SpecialLogMessageRelativeLoaded(m_anchoredItem, 0) : null)) {
          if (!l.WaitForRangeToLoad()) {
            return;
          }
        }
      }

      EnsureItemVisible(m_focusedMessage);

      // The focus is on the top row, so moving up needs the page to scroll back one entry first.
      if (m_focusedMessage.equals(m_firstVisibleMsg)) {
        LogMessage rowZero = m_firstVisibleMsg;

        var rowZeroIter = m_LoadedEntries.GetEnumeratorAt(rowZero, FilteredReader.EScanDirection.eScanDirection_Backward);
        if (rowZeroIter.MoveNext()) {
          if (rowZeroIter.MoveNext()) {
            rowZero = rowZeroIter.Current;
          }
        }

        // no change?
        if (rowZero.equals(m_firstVisibleMsg)) {
          // No earlier entry is loaded, so the leading loading row is requested. The list is
          // repainted only when it becomes shown.
          if (!IsShowingLeadingLoadingItem()) {
            m_bShowLeadingLoadingRow = true;

            if (IsShowingLeadingLoadingItem()) {
              InvalidateAllItems();
            }
          }
        }
        else {
          m_firstVisibleMsg = rowZero;
          m_bShowTrailingLoadingRow = false;

          try {
            ScrollSeekTopIndex();
          }
          catch (Exception) { }

          InvalidateAllItems();
        }
      }

      LogMessage current = m_focusedMessage;

      // A backward enumerator is used, so the second MoveNext yields the previous entry.
      var currentIter = m_LoadedEntries.GetEnumeratorAt(current, FilteredReader.EScanDirection.eScanDirection_Backward);
      if (currentIter.MoveNext()) {
        if (currentIter.MoveNext()) {
          current = currentIter.Current;
        }
      }

      // Do not change the selection status of the anchored item... that gets percussive maintenance from
      // ctrl+shift+space.
      bool dirtyFlag = false;
      bool doAnchor = true;
      if (isShift) {
        // The arguments are swapped relative to Down. A negative value means the focus is below
        // the anchor, so moving up deselects the row being left.
        if (m_LoadedEntries.distance(m_focusedMessage, m_anchoredItem) < 0) {
          InternalClearSelectedItem(m_focusedMessage, InvalidateFlags.FLAG_INVALIDATE);
        }

        InternalSelectItem(current, InvalidateFlags.FLAG_INVALIDATE);
        dirtyFlag = true;
        doAnchor = false;
      }
      else if (!isControl) {
        InternalClearSelectedItemsWithInvalidate();
        InternalSelectItem(current, InvalidateFlags.FLAG_INVALIDATE);
        dirtyFlag = true;
      }

      if (!current.equals(m_focusedMessage)) {
        InvalidateItem(m_focusedMessage);
        m_focusedMessage = current;
        if (doAnchor) {
          m_anchoredItem = m_focusedMessage;
        }

        InvalidateItem(m_focusedMessage);
        InternalFocusedItemChanged();
      }

      if (dirtyFlag) {
        InternalSelectedItemsChanged();
      }
    }

    private void ListView_OnKeyDownRight(KeyEventArgs e) {
      // Steps right by SmallChange but never past Maximum. At the limit nothing changes and no
      // event is raised.
      int val = Math.Min(
                          listView1.m_hScroll.Value + listView1.m_hScroll.SmallChange,
                          listView1.m_hScroll.Maximum
                        );

      if (val != listView1.m_hScroll.Value) {
        listView1.m_hScroll.Value = val;

        // The handler is called directly so the view follows the new scroll value, just as it does
        // for a scroll-bar event.
        ListView_HandleOnHScroll(listView1,
          new ScrollEventArgs(ScrollEventType.SmallIncrement, listView1.m_hScroll.Value)
        );
      }
    }

    private void ListView_OnKeyDownLeft(KeyEventArgs e) {
      // Steps left by SmallChange, clamped at Minimum.
      int val = Math.Max(
                          listView1.m_hScroll.Value - listView1.m_hScroll.SmallChange,
                          listView1.m_hScroll.Minimum
                        );

      if (val != listView1.m_hScroll.Value) {
        listView1.m_hScroll.Value = val;

        ListView_HandleOnHScroll(listView1,
          new ScrollEventArgs(ScrollEventType.SmallIncrement, listView1.m_hScroll.Value)
        );
      }
    }

    // ----------------------------------------------------------------------------------
    private void ListView_OnKeyDownPageDown(KeyEventArgs e) {
      if (m_LoadedEntries.Count == 0) {
        return;
      }

      bool isControl = (e.Modifiers & Keys.Control) != Keys.None;
      bool isShift = (e.Modifiers & Keys.Shift) != Keys.None;

      // Selected message no longer loaded, make sure the current selection is full loaded.
      if (!m_LoadedEntries.ContainsKey(m_focusedMessage)
        || (isShift && !m_LoadedEntries.ContainsKey(m_anchoredItem))) {
        if (!m_LoadedEntries.ContainsKey(m_focusedMessage)) {
          try {
            ScrollSeekBookmark(m_focusedMessage);
          }
          catch (Exception) { }
        }

        // Only one entry past the focus is forced to load. The page walk below stops at whatever
        // is loaded, so the jump can be shorter than a page.
        using (ForceRangeLoad l = new ForceRangeLoad(
                                        this,
                                        new SpecialLogMessageRelativeLoaded(m_focusedMessage, 0),
                                        new SpecialLogMessageRelativeLoaded(m_focusedMessage, 1),
                                        isShift ? new SpecialLogMessageRelativeLoaded(m_anchoredItem, 0) : null)) {
          if (!l.WaitForRangeToLoad()) {
            return;
          }
        }
      }

      EnsureItemVisible(m_focusedMessage);

      LogMessage rowCurrent = m_focusedMessage;
      LogMessage rowZero = m_firstVisibleMsg;

      // After the first MoveNext consumes the top entry, each further step moves one entry. The
      // top advances up to m_iNumberOfVisibleRows entries and stops early at the end of the loaded
      // window.
      var rowZeroIter = m_LoadedEntries.GetEnumeratorAt(rowZero, FilteredReader.EScanDirection.eScanDirection_Forward);
      rowZeroIter.MoveNext();

      for (int x = 0; x < m_iNumberOfVisibleRows; x++) {
        if (!rowZeroIter.MoveNext()) {
          break;
        }
        rowZero = rowZeroIter.Current;
      }

      var rowCurrentIter = m_LoadedEntries.GetEnumeratorAt(rowCurrent, FilteredReader.EScanDirection.eScanDirection_Forward);
      rowCurrentIter.MoveNext();

      // The focus advances by the same count. For example, with 20 rows, top 100 and focus 105, it
      // becomes top 120 and focus 125.
      for (int x = 0; x < m_iNumberOfVisibleRows; x++) {
        if (!rowCurrentIter.MoveNext()) {
          break;
        }
        rowCurrent = rowCurrentIter.Current;
      }

      // Do not change the selection status of the anchored item... that gets percussive maintenance from
      // ctrl+shift+space.
      bool dirtyFlag = false;
      bool doAnchor = true;

      if (isShift) {
        // Walks from the old focus to the new one. Entries above the anchor are deselected and the
        // rest selected. For example, with the anchor at 100, focus 95 and page 20, entries 95 to
        // 99 are cleared and 100 to 115 are selected.
        var iter = m_LoadedEntries.GetEnumeratorAt(m_focusedMessage, FilteredReader.EScanDirection.eScanDirection_Forward);

        while (iter.MoveNext()) {
          LogMessage pos = iter.Current;

          if ((m_LoadedEntries.distance(m_anchoredItem, pos) < 0) && !pos.equals(rowCurrent)) {
            // Per-entry repaint is skipped because InvalidateAllItems runs once at the end.
            InternalClearSelectedItem(pos, InvalidateFlags.FLAG_NO_INVALIDATE);
          }
          else {
            InternalSelectItem(pos, InvalidateFlags.FLAG_NO_INVALIDATE);
          }
          dirtyFlag = true;

          if (pos.equals(rowCurrent)) {
            break;
          }
        }
        doAnchor = false;
      }
      else if (!isControl) {
        // The set is cleared directly without per-item repaint, which the final full repaint
        // covers.
        m_SelectedItems.Clear();
        InternalSelectItem(rowCurrent, InvalidateFlags.FLAG_NO_INVALIDATE);
        dirtyFlag = true;
      }

      if (!m_firstVisibleMsg.equals(rowZero)) {
        m_firstVisibleMsg = rowZero;

        try {
          ScrollSeekTopIndex();
        }
        catch (Exception) { }
      }
      else {
        // The top could not move, so the page has reached the loaded end and the trailing loading
        // row is shown.
        m_bShowTrailingLoadingRow = true;
      }

      if (!m_focusedMessage.equals(rowCurrent)) {
        m_focusedMessage = rowCurrent;
        if (doAnchor) {
          m_anchoredItem = m_focusedMessage;
        }

        InternalFocusedItemChanged();
      }

      if (dirtyFlag) {
        InternalSelectedItemsChanged();
      }
      // A single full repaint covers every selection and scroll change made above.
      InvalidateAllItems();
    }

    // ----------------------------------------------------------------------------------
    private void ListView_OnKeyDownPageUp(KeyEventArgs e) {
      if (m_LoadedEntries.Count == 0) {
        return;
      }

      bool isControl = (e.Modifiers & Keys.Control) != Keys.None;
      bool isShift = (e.Modifiers & Keys.Shift) != Keys.None;

      // Selected message no longer loaded, make sure the current selection is full loaded.
      if (!m_LoadedEntries.ContainsKey(m_focusedMessage)
        || (isShift && !m_LoadedEntries.ContainsKey(m_anchoredItem))) {
        if (!m_LoadedEntries.ContainsKey(m_focusedMessage)) {
          try {
            ScrollSeekBookmark(m_focusedMessage);
          }
          catch (Exception) { }
        }

        // Loads a page before the focus, minus one, through the focus, plus the anchor under
        // Shift.
        using (ForceRangeLoad l = new ForceRangeLoad(
                                        this,
                                        new SpecialLogMessageRelativeLoaded(m_focusedMessage, -(m_iNumberOfVisibleRows - 1)),
                                        new SpecialLogMessageRelativeLoaded(m_focusedMessage, 0),
                                        isShift ? new SpecialLogMessageRelativeLoaded(m_anchoredItem, 0) : null)) {
          if (!l.WaitForRangeToLoad()) {
            return;
          }
        }
      }

      EnsureItemVisible(m_focusedMessage);

      LogMessage rowCurrent = m_focusedMessage;
      LogMessage rowZero = m_firstVisibleMsg;

      // Moves the top row back by up to m_iNumberOfVisibleRows entries, stopping at the start of
      // the loaded window.
      var rowZeroIter = m_LoadedEntries.GetEnumeratorAt(rowZero, FilteredReader.EScanDirection.eScanDirection_Backward);
      rowZeroIter.MoveNext();

      for (int x = 0; x < m_iNumberOfVisibleRows; x++) {
        if (!rowZeroIter.MoveNext()) {
          break;
        }
        rowZero = rowZeroIter.Current;
      }

      var rowCurrentIter = m_LoadedEntries.GetEnumeratorAt(rowCurrent, FilteredReader.EScanDirection.eScanDirection_Backward);
      rowCurrentIter.MoveNext();

      // The focus moves back by the same count, stopping at the first loaded entry.
      for (int x = 0; x < m_iNumberOfVisibleRows; x++) {
        if (!rowCurrentIter.MoveNext()) {
          break;
        }
        rowCurrent = rowCurrentIter.Current;
      }
      // Do not change the selection status of the anchored item... that gets percussive maintenance from
      // ctrl+shift+space.
      bool dirtyFlag = false;
      bool doAnchor = true;
      if (isShift) {
        var iter = m_LoadedEntries.GetEnumeratorAt(m_focusedMessage, FilteredReader.EScanDirection.eScanDirection_Backward);

        while (iter.MoveNext()) {
          LogMessage pos = iter.Current;

          // A negative distance from pos to the anchor means pos lies below the anchor. Those
          // entries leave the range, except the new focus.
          if ((m_LoadedEntries.distance(pos, m_anchoredItem) < 0) && !pos.equals(rowCurrent)) {
            InternalClearSelectedItem(pos, InvalidateFlags.FLAG_NO_INVALIDATE);
          }
          else {
            InternalSelectItem(pos, InvalidateFlags.FLAG_NO_INVALIDATE);
          }
          dirtyFlag = true;

          if (pos.equals(rowCurrent)) {
            break;
          }
        }

        doAnchor = false;
      }
      else if (!isControl) {
        m_SelectedItems.Clear();
        InternalSelectItem(rowCurrent, InvalidateFlags.FLAG_NO_INVALIDATE);
        dirtyFlag = true;
      }

      if (!m_firstVisibleMsg.equals(rowZero)) {
        m_firstVisibleMsg = rowZero;
        try {
          ScrollSeekTopIndex();
        }
        catch (Exception) { }
      }
      else {
        // The top could not move back, so the leading loading row is shown.
        m_bShowLeadingLoadingRow = true;
      }

      if (!m_focusedMessage.equals(rowCurrent)) {
        m_focusedMessage = rowCurrent;
        if (doAnchor) {
          m_anchoredItem = m_focusedMessage;
        }

        InternalFocusedItemChanged();
      }
      
      if (dirtyFlag) {
        InternalSelectedItemsChanged();
      }

      InvalidateAllItems();
    }

    // ----------------------------------------------------------------------------------
    private void ListView_OnKeyDownEnd(KeyEventArgs e) {
      if (m_LoadedEntries.Count == 0) {
        return;
      }

      bool isControl = (e.Modifiers & Keys.Control) != Keys.None;
      bool isShift = (e.Modifiers & Keys.Shift) != Keys.None;

      // Ctrl+Shift+End extends the selection from the anchor to the last entry. This needs the end
      // of the data loaded, not only the focus and anchor.
      if (isControl && isShift) {
        // Selected message no longer loaded, make sure the current selection is full loaded.
        if (!m_LoadedEntries.ContainsKey(m_focusedMessage)
          || ((isShift && !m_LoadedEntries.ContainsKey(m_anchoredItem))
          || !m_LoadedEntries.IsLoadedEOD)) {
          if (!m_LoadedEntries.ContainsKey(m_focusedMessage)) {
            try {
              ScrollSeekBookmark(m_focusedMessage);
            }
            catch (Exception) { }
          }

          // Forces loading from the focus through the end of the data. If the wait fails, nothing
          // changes.
          using (ForceRangeLoad l = new ForceRangeLoad(
                                          this,
                                          new SpecialLogMessageRelativeLoaded(m_focusedMessage, 0),
                                          new SpecialLogMessageEndLoaded(),
                                          isShift ? new SpecialLogMessageRelativeLoaded(m_anchoredItem, 0) : null)) {
            if (!l.WaitForRangeToLoad()) {
              return;
            }
          }
        }

        EnsureItemVisible(m_LoadedEntries.back());
        // The focus is already on the last entry, so there is nothing to extend.
        if (m_LoadedEntries.back().equals(m_focusedMessage)) {
          return;
        }

        var iter = m_LoadedEntries.GetEnumeratorAt(m_focusedMessage, FilteredReader.EScanDirection.eScanDirection_Forward);
        // The loop runs to the end of the loaded window, whose last entry is the new focus.
        // Entries above the anchor are cleared and the rest selected.
        while (iter.MoveNext()) {
          LogMessage pos = iter.Current;

          if ((m_LoadedEntries.distance(m_anchoredItem, pos) < 0)
            && !pos.equals(m_LoadedEntries.back())) {
            InternalClearSelectedItem(pos, InvalidateFlags.FLAG_INVALIDATE);
          }
          else {
            InternalSelectItem(pos, InvalidateFlags.FLAG_INVALIDATE);
          }
        }
        InternalSelectedItemsChanged();
        InvalidateItem(m_focusedMessage);
        // The anchor is kept, so a later Shift move continues from the same range start.
        m_focusedMessage = m_LoadedEntries.back();
        InvalidateItem(m_focusedMessage);

        InternalFocusedItemChanged();
      }
      else {
        if (isControl) {
          // Fast scroll
          if (m_LoadedEntries.IsLoadedEOD) {
            if (!IsItemVisible(m_LoadedEntries.back())) {
              LogMessage index = m_LoadedEntries.back();

              var iter = m_LoadedEntries.GetEnumeratorAt(index, FilteredReader.EScanDirection.eScanDirection_Backward);
              // The first MoveNext returns the last entry, so after the loop the top is
              // m_iNumberOfVisibleRows-1 entries before it. For example, with 20 rows and the last
              // entry at 999, the top becomes 980 and the last entry sits on the bottom row.
              for (int x = m_iNumberOfVisibleRows - 1; iter.MoveNext() && x >= 0; x--) {
                index = iter.Current;
              }

              m_firstVisibleMsg = index;

              try {
                ScrollSeekTopIndex();
              }
              catch (Exception) { }

              m_focusedMessage = m_LoadedEntries.back();
              m_anchoredItem = m_focusedMessage;
              InvalidateAllItems();
            }
            else {
              // The last entry is already visible, so only the old and new focus rows need
              // repainting.
              InvalidateItem(m_focusedMessage);

              m_focusedMessage = m_LoadedEntries.back();
              m_anchoredItem = m_focusedMessage;

              InvalidateItem(m_focusedMessage);
            }

            InternalFocusedItemChanged();
            InvalidateAllItems();
          }
          else {
            // The end of the data is not loaded yet. All three cursors are cleared and positioning
            // is left to ScrollSeekBounds(false).
            m_firstVisibleMsg = null;
            m_focusedMessage = null;
            m_anchoredItem = null;

            try {
              ScrollSeekBounds(false);
            }
            catch (Exception) { }

            InternalFocusedItemChanged();
            InvalidateAllItems();
          }
        }
        else {
          // Selected message no longer loaded, make sure the current selection is full loaded.
          if (!m_LoadedEntries.ContainsKey(m_focusedMessage)
            || (isShift && !m_LoadedEntries.ContainsKey(m_anchoredItem))) {
            if (!m_LoadedEntries.ContainsKey(m_focusedMessage)) {
              try {
                ScrollSeekBookmark(m_focusedMessage);
              }
              catch (Exception) { }
            }

            // Plain End or Shift+End moves to the bottom row of the current page, so the focus and
            // a page below it are loaded.
            using (ForceRangeLoad l = new ForceRangeLoad(
                                            this,
                                            new SpecialLogMessageRelativeLoaded(m_focusedMessage, 0),
                                            new SpecialLogMessageRelativeLoaded(m_focusedMessage,
                                              m_iNumberOfVisibleRows - 1),
                                            isShift ? new SpecialLogMessageRelativeLoaded(m_anchoredItem, 0) : null)) {
              if (!l.WaitForRangeToLoad()) {
                return;
              }
            }
          }

          EnsureItemVisible(m_focusedMessage);

          LogMessage message = m_focusedMessage;

          // The focus's row offset from the top is reduced by one when the leading loading row
          // takes the first row, then clamped to 0 through rows-1.
          int reached = m_LoadedEntries.distance(m_firstVisibleMsg, message);
          if (IsShowingLeadingLoadingItem()) {
            reached--;
          }
          reached = Math.Max(reached, 0);
          reached = Math.Min(reached, m_iNumberOfVisibleRows - 1);

          var iterShown = m_LoadedEntries.GetEnumeratorAt(message, FilteredReader.EScanDirection.eScanDirection_Forward);
          iterShown.MoveNext();

          // Steps forward so the target lands on the last visible row. For example, with 20 rows,
          // top 100 and focus 105, reached is 5 and 14 steps give entry 119. The walk stops early
          // at the end of the loaded window.
          for (int x = 0; x < m_iNumberOfVisibleRows - reached - 1; x++) {
            if (!iterShown.MoveNext()) {
              break;
            }
            message = iterShown.Current;
          }

          // Do not change the selection status of the anchored item... that gets percussive maintenance from
          // ctrl+shift+space.
          bool doAnchor = true;
          if (isShift) {
            var iter = m_LoadedEntries.GetEnumeratorAt(m_focusedMessage, FilteredReader.EScanDirection.eScanDirection_Forward);

            while (iter.MoveNext()) {
              LogMessage pos = iter.Current;

              // Same range rule as Shift+PageDown: entries above the anchor are cleared, except
              // the target.
              if ((m_LoadedEntries.distance(m_anchoredItem, pos) < 0) && !pos.equals(message)) {
                InternalClearSelectedItem(pos, InvalidateFlags.FLAG_INVALIDATE);
              }
              else {
                InternalSelectItem(pos, InvalidateFlags.FLAG_INVALIDATE);
              }

              if (pos.equals(message)) {
                break;
              }
            }
            doAnchor = false;
          }
          else {
            // Only plain End reaches here, since Ctrl was handled above, so the selection
            // collapses to the target row.
            InternalClearSelectedItemsWithInvalidate();
            InternalSelectItem(message, InvalidateFlags.FLAG_INVALIDATE);
          }

          // Raised even when the target equals the focus, before the early return below.
          InternalSelectedItemsChanged();

          if (message.equals(m_focusedMessage)) {
            return;
          }

          InvalidateItem(m_focusedMessage);
          m_focusedMessage = message;
          if (doAnchor) {
            m_anchoredItem = m_focusedMessage;
          }

          InvalidateItem(m_focusedMessage);
          InternalFocusedItemChanged();
        }
      }
    }
  }
}
