/*
 * Handles the log window's list-view interaction: menu items that toggle labelled filter groups,
 * scrolling by wheel and scrollbar, per-cell tooltips, adding a criterion to the ad-hoc filter,
 * global time clamps, selection bookkeeping and jumps to a timestamp. Changing the filter and
 * changing the time clamps use the same reset sequence: cancel the worker operation, bump
 * m_uCurrentNumberingSchema, clear loaded entries and selection, pick a seek task, invalidate the
 * view, then hand the filter to the worker thread and wake it. Row scrolling moves
 * m_firstVisibleMsg through m_LoadedEntries. The vertical scrollbar value is milliseconds from
 * m_timestampBegin divided by m_vscrollFactor, and the converters below must stay inverse to each
 * other.
 */
using System;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

namespace PELMEDEX.LogViewer {
	public partial class LogWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Fills tsmi with one item per labelled group directly under the named root and then under
		/// the ad-hoc root, unwrapping a single Not level. Checked shows the group's current state,
		/// and Tag holds the whole filter pair serialized with only that group flipped, so the
		/// click handler can apply it as is. Groups with an empty label are skipped. Any exception
		/// is swallowed, which can leave the menu partly built.
		/// </summary>
		private void append_toggled_saved_filters(ToolStripMenuItem tsmi) {
			try {
				// First pass: the Tag pair is (toggled named XML, unchanged ad-hoc XML).
				ILogFilterContainer lfc = ILogFilter.create_from_xml(this.m_filterStringStack1.CurrentNamedXml) as ILogFilterContainer; 

				if(lfc != null) {
					System.Collections.Generic.List<ILogFilter> group_subs = new System.Collections.Generic.List<ILogFilter>();
					lfc.get_sub_operations(group_subs);

					for(int i=0; i<group_subs.Count; i++) {
						ILogFilter group_sub = group_subs[i];
						if(group_sub != null) {
							if(group_sub is ILogFilterContainer) {
								string label = (group_sub as ILogFilterContainer).label;
								bool bWasEnabled = (group_sub as ILogFilterContainer).is_enabled();
								if(!string.IsNullOrEmpty(label)) {
									// The flip comes before lfc.to_xml() because that call
									// serializes the whole tree, this child included. For example,
									// with A enabled and B disabled, A's item is checked and its
									// Tag has both disabled, while B's item is unchecked and its
									// Tag has both enabled.
									group_sub.set_enabled(!bWasEnabled);

									ToolStripMenuItem tsmi1 = new ToolStripMenuItem(label, null, new System.EventHandler(this.filterApplySavedFilterCommonToolStripMenuItem_Click));
									tsmi1.Checked = bWasEnabled;
									tsmi1.Tag = new Helpers.StringPair(lfc.to_xml(), this.m_filterStringStack1.CurrentAdHocXml);

									tsmi.DropDownItems.Add(tsmi1);

									// Restores the flag so that each Tag differs from the current
									// filter in exactly one group.
									group_sub.set_enabled(bWasEnabled);
								}
							} else if(group_sub is LogFilterOperatorNot) {
								// Only the container inside the Not is toggled; the Not node
								// itself keeps its state.
								ILogFilter nested_group = (group_sub as LogFilterOperatorNot).sub_operation;
								if(nested_group is ILogFilterContainer) {
									string label = (nested_group as ILogFilterContainer).label;
									bool bWasEnabled = (nested_group as ILogFilterContainer).is_enabled();
									if(!string.IsNullOrEmpty(label)) {
										nested_group.set_enabled(!bWasEnabled);

										ToolStripMenuItem tsmi1 = new ToolStripMenuItem(label, null, new System.EventHandler(this.filterApplySavedFilterCommonToolStripMenuItem_Click));
										tsmi1.Checked = bWasEnabled;
										tsmi1.Tag = new Helpers.StringPair(lfc.to_xml(), this.m_filterStringStack1.CurrentAdHocXml);

										tsmi.DropDownItems.Add(tsmi1);

										nested_group.set_enabled(bWasEnabled);
									}
								}
							}
						}
					}
				}


				// Second pass over the ad-hoc filter: the pair order is kept, but here the named
				// XML is unchanged and the ad-hoc XML is toggled.
				lfc = ILogFilter.create_from_xml(this.m_filterStringStack1.CurrentAdHocXml) as ILogFilterContainer;;

				if(lfc != null) {
					System.Collections.Generic.List<ILogFilter> group_subs = new System.Collections.Generic.List<ILogFilter>();
					lfc.get_sub_operations(group_subs);

					for(int i=0; i<group_subs.Count; i++) {
						ILogFilter group_sub = group_subs[i];
						if(group_sub != null) {
							if(group_sub is ILogFilterContainer) {
								string label = (group_sub as ILogFilterContainer).label;
								bool bWasEnabled = (group_sub as ILogFilterContainer).is_enabled();
								if(!string.IsNullOrEmpty(label)) {
									group_sub.set_enabled(!bWasEnabled);

									ToolStripMenuItem tsmi1 = new ToolStripMenuItem(label, null, new System.EventHandler(this.filterApplySavedFilterCommonToolStripMenuItem_Click));
									tsmi1.Checked = bWasEnabled;
									tsmi1.Tag = new Helpers.StringPair(this.m_filterStringStack1.CurrentNamedXml, lfc.to_xml());

									tsmi.DropDownItems.Add(tsmi1);

									group_sub.set_enabled(bWasEnabled);
								}
							} else if(group_sub is LogFilterOperatorNot) {
								ILogFilter nested_group = (group_sub as LogFilterOperatorNot).sub_operation;
								if(nested_group is ILogFilterContainer) {
									string label = (nested_group as ILogFilterContainer).label;
									bool bWasEnabled = (nested_group as ILogFilterContainer).is_enabled();
									if(!string.IsNullOrEmpty(label)) {
										nested_group.set_enabled(!bWasEnabled);

										ToolStripMenuItem tsmi1 = new ToolStripMenuItem(label, null, new System.EventHandler(this.filterApplySavedFilterCommonToolStripMenuItem_Click));
										tsmi1.Checked = bWasEnabled;
										tsmi1.Tag = new Helpers.StringPair(this.m_filterStringStack1.CurrentNamedXml, lfc.to_xml());

										tsmi.DropDownItems.Add(tsmi1);

										nested_group.set_enabled(bWasEnabled);
									}
								}
							}
						}
					}
				}
			} catch(Exception) {}
		}


		// Misc user-interaction-related handlers

		private void ListView_MouseWheel(object sender, MouseEventArgs e)
		{
			try
			{
				// Button 0 is MouseButtons.None, so the wheel scrolls only while no button is
				// held.
				if(e.Button == 0 && e.Delta != 0)
				{
					// Only the sign of Delta is used, so each wheel event moves exactly 3 rows:
					// toward later entries when rolling down, earlier when rolling up.
					int iDelta = e.Delta < 0 ? +3 : -3;
					ListView_HandleOnVScrollSequential(iDelta);
				}
			}
			catch(Exception exc)
			{
				exc=exc;
			}
		}

		private void ListView_DoubleClick(object sender, EventArgs e)
		{
			listView1.Focus();
		}

		void ListView_MouseMove(object sender, MouseEventArgs e)
		{
			try
			{
				SetToolTipIfNeeded();
			}
			catch(Exception exc)
			{
				exc=exc;
			}
		}

		/// <summary>
		/// Maps the mouse to a (row, column) cell and sets the tooltip text for it. The popup
		/// handler later decides whether the tip is actually shown.
		/// </summary>
		void SetToolTipIfNeeded()
		{
			if(m_LoadedEntries.Count == 0)
				return;

			Point mouse = listView1.PointToClient(Control.MousePosition);
			// Rows are m_iFontHeight+1 pixels tall below the header. For example, header 20 and
			// font 12 give 13-pixel rows, and Y=60 gives (60-20)/13 = row 3.
			int iViewRow = (mouse.Y - listView1.m_headerCtrl.Height) / (m_iFontHeight + 1);
			if(IsShowingLeadingLoadingItem())
				iViewRow--;
			if(iViewRow < 0)
				return;
			// Clamped so that a pointer below the last full row maps to the last visible row.
			iViewRow = Math.Min(iViewRow, m_iNumberOfVisibleRows - 1);


			LogMessage logMsg = null;
			// Walks forward from the top row. If the entries run out before iViewRow, no tooltip
			// is set. If the iterator yields nothing at all, logMsg stays null.
			IEnumerator<LogMessage> iter = m_LoadedEntries.GetEnumeratorAt(m_firstVisibleMsg, FilteredReader.EScanDirection.eScanDirection_Forward);
			if(iter.MoveNext())
			{
				// for now a stupid loop approach works fine
				int index = 0;
				LogMessage cur = iter.Current;
				for(index=0; index<iViewRow; index++)
				{
					if(!iter.MoveNext())
						break;
					cur = iter.Current;
				}
				if(index != iViewRow)
					return;
				logMsg = cur;
			}

			int colIndex = -1;
			int posCur=0;
			foreach(ColumnHeader colHead in listView1.m_headerCtrl.Columns)
			{
				// Hit-tests columns in header order, using right edges shifted by the horizontal
				// scroll. With widths 100 and 200 and a scroll of 50, column 0 ends at 50 and
				// column 1 at 250, so X=120 picks column 1.
				if((posCur + colHead.Width - listView1.m_hScroll.Value) >= mouse.X)
				{
					colIndex = colHead.Index;
					break;
				}
				posCur += colHead.Width;
			}
			if(colIndex == -1)
				return;


			Point cell = new Point(iViewRow, colIndex);
			// Only a change of cell rebuilds the tip; moving within the same cell leaves it alone.
			if(!m_messageTipCell.HasValue || cell.X != m_messageTipCell.Value.X || cell.Y != m_messageTipCell.Value.Y)
			{
				m_messageTipCell = cell;

				// suppress "flickering" of tooltip while hovering over a column that can be widened to right
				this.m_messageTip.Hide(listView1);
				
				string text = string.Empty;
				string textTranslated = string.Empty;
				int iAssumedColIndex = -1;
                // Header column indices are matched to column definitions by counting only those
                // with m_usedInCurrentLog, so the two lists must stay in the same order.
                foreach (ColumnDef column in m_colInfo.col_definitions())
				{
					if(!column.m_usedInCurrentLog)
						continue;

					iAssumedColIndex++;
					if(iAssumedColIndex == colIndex)
					{
						// The tooltip shows the trimmed raw text. The translated text, with line
						// breaks flattened to spaces, is kept only for the width test in
						// m_messageTip_Popup.
						text = RenderLogColumnText(column, logMsg, false).Trim();
						textTranslated = RenderLogColumnText(column, logMsg, true).Replace("\r\n", " ").Replace('\n',' ');
						break;
					}
				}

				// Cell width in pixels, compared against the measured text width when the tip pops
				// up.
				m_messageTipSpace = listView1.m_headerCtrl.Columns[colIndex].Width;

				this.m_messageTip.SetToolTip(listView1, text);
				m_messageTipTextTranslated = textTranslated;
			}
		}

		/// <summary>
		/// Cancels the popup when there is no translated text, or when that text measured on one
		/// line fits in the column, so tips appear only for cut-off cells.
		/// </summary>
		void m_messageTip_Popup(object sender, PopupEventArgs e)
		{
			try
			{
				if(string.IsNullOrEmpty(m_messageTipTextTranslated))
				{
					e.Cancel = true;
					return;
				}

				using (Graphics g = Graphics.FromHwnd(this.Handle))
				{
					System.Drawing.StringFormat fmt = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap);
					int width__ = (int)(g.MeasureString(m_messageTipTextTranslated, listView1.Font,
						new System.Drawing.Point(0, 0),
						fmt).Width);
					if(width__ <= m_messageTipSpace)
						e.Cancel = true;
				}
			}
			catch(Exception exc)
			{
				exc=exc;
			}
		}

		bool IndexIsInRange(LogMessage query, LogMessage rangeStart, LogMessage rangeStop)
		{
			int iDist1 = m_LoadedEntries.distance(query, rangeStart);
			int iDist2 = m_LoadedEntries.distance(query, rangeStop);

			// True when exactly one of the two distances is negative, i.e. they have different
			// signs; a distance of zero counts as non-negative.
			return !((iDist1 < 0) == (iDist2 < 0));
		}

		private void AddCurrentMessageToFilter(object sender, System.EventArgs e)
		{
			LogWindow.AddFilterMenuItem tsmi = sender as LogWindow.AddFilterMenuItem;
			// Senders of another type, or items with no filterCriteria, are ignored.
			if(tsmi != null && tsmi.filterCriteria != null)
				this.add_current_message_to_filter_common(tsmi.filterCriteria);
		}

		internal void add_current_message_to_filter_common(ILogFilter ifc)
		{
			this.add_current_message_to_filter_common(ifc, false);
		}

		/// <summary>
		/// Finds or builds the group labelled DEFAULT_FILTER_NAME among the ad-hoc root's children,
		/// reshaping it so the new criterion can be combined into it. It then merges or appends
		/// ifc, pushes the result and reloads the view from scratch.
		/// </summary>
		internal void add_current_message_to_filter_common(ILogFilter ifc, bool useAlternateMergeBehavior)
		{
			try
			{
				// The worker is stopped before the filter and loaded entries are replaced under
				// it.
				m_workerThreadReaderControl.cancel_operation();

				ILogFilter lfOld = ILogFilter.create_from_xml(m_filterStringStack1.CurrentAdHocXml);

				// The ad-hoc root must be a container; otherwise the user gets the error message
				// below and nothing changes.
				if(lfOld == null || !(lfOld is ILogFilterContainer))
					throw new System.Exception("Internal filter structure is corrupt");

				ILogFilterContainer lfcOld = lfOld as ILogFilterContainer;
				System.Collections.Generic.List<ILogFilter> subs = new System.Collections.Generic.List<ILogFilter>();
				lfcOld.get_sub_operations(subs);

				ILogFilterContainer lfc = null;

				foreach(ILogFilter lf in subs)
				{
					if(lf != null)
					{
						if(lf is LogFilterOperatorAnd && (lf as LogFilterOperatorAnd).label == DEFAULT_FILTER_NAME)
						{
							lfc = lf as ILogFilterContainer;
							break;
						}
						else if(lf is LogFilterOperatorOr && (lf as LogFilterOperatorOr).label == DEFAULT_FILTER_NAME)
						{
							// An Or labelled as the default is wrapped in a new default-labelled
							// And and loses its own label. The new And is appended, so it moves to
							// the end of subs. Changing the list inside the foreach is harmless
							// only because break follows at once.
							subs.Remove(lf);
							(lf as LogFilterOperatorOr).label = string.Empty;
							LogFilterOperatorAnd lf__ = new LogFilterOperatorAnd(lf);
							lf__.label = DEFAULT_FILTER_NAME;
							subs.Add(lf__);

							lfcOld.set_sub_operations(subs);

							lfc = lf__;
							break;
						}
						else if(lf is LogFilterOperatorNot)
						{
							ILogFilter sub = (lf as LogFilterOperatorNot).sub_operation;
							if(sub != null)
							{
								if(sub is LogFilterOperatorAnd && (sub as LogFilterOperatorAnd).label == DEFAULT_FILTER_NAME)
								{
									// The default And is negated and the new criterion is negated
									// too. The criterion's Not is stripped, and the old And is
									// rebuilt into a default-labelled Or under the existing Not,
									// so f1 joins that Or beneath the same negation.
									if(ifc is LogFilterOperatorNot)
									{
										ILogFilter f1 = (ifc as LogFilterOperatorNot).sub_operation;
										if(f1 == null)
											return;
										ifc = f1;

										LogFilterOperatorOr lf__ = new LogFilterOperatorOr(sub);
										lf__.label = DEFAULT_FILTER_NAME;

										(sub as LogFilterOperatorAnd).label = string.Empty;

										(lf as LogFilterOperatorNot).sub_operation = lf__;
	
										lfc = lf__;
									}
									else
									{
										// The criterion is not negated, so the whole Not node is
										// wrapped in a new default-labelled And. The criterion
										// then sits beside the negated group, and the inner And
										// gives up the label.
										subs.Remove(lf);
				
										LogFilterOperatorAnd lf__ = new LogFilterOperatorAnd(lf);
										lf__.label = DEFAULT_FILTER_NAME;

										(sub as LogFilterOperatorAnd).label = string.Empty;

										subs.Add(lf__);

										lfcOld.set_sub_operations(subs);

										lfc = lf__;
									}
								
									break;
								}
								else if(sub is LogFilterOperatorOr && (sub as LogFilterOperatorOr).label == DEFAULT_FILTER_NAME)
								{
									// A negated default Or with a negated criterion: the
									// criterion's Not is stripped and it goes straight into the
									// existing Or.
									if(ifc is LogFilterOperatorNot)
									{
										ILogFilter f1 = (ifc as LogFilterOperatorNot).sub_operation;
										if(f1 == null)
											return;
										ifc = f1;

										LogFilterOperatorOr lf__ = sub as LogFilterOperatorOr;
	
										lfc = lf__;
										break;
									}
									else
									{
										// A non-negated criterion next to a negated default Or:
										// same wrapping as for a negated And.
										subs.Remove(lf);
				
										LogFilterOperatorAnd lf__ = new LogFilterOperatorAnd(lf);
										lf__.label = DEFAULT_FILTER_NAME;

										(sub as LogFilterOperatorOr).label = string.Empty;

										subs.Add(lf__);

										lfcOld.set_sub_operations(subs);

										lfc = lf__;
									}

									break;
								}
							}
						}
					}
				}

				// No default group exists, so an empty one is created and appended as the last
				// child.
				if(lfc == null)
				{
					lfc = new LogFilterOperatorAnd();
					lfc.label = DEFAULT_FILTER_NAME;
					subs.Add((ILogFilter)lfc);
					lfcOld.set_sub_operations(subs);
				}


				System.Collections.Generic.List<ILogFilter> subs2 = new System.Collections.Generic.List<ILogFilter>();
				lfc.get_sub_operations(subs2);

				// if current user created filter "container" is DISABLED, they probably assume they just need to add this sub-op
				if(!lfc.is_enabled())
				{
					// Every existing child is turned off before the container is enabled, so only
					// the criterion added below, or the child it merges into, is active.
					foreach(ILogFilter subHate in subs2)
						subHate.set_enabled(false);
					
					lfc.set_enabled(true);
				}

				// The first child that accepts ifc through Helpers.merge_into is re-enabled and
				// stops the search. Only when no child accepts it is ifc appended as a new child.
				bool bHadDupe = false;
				foreach(ILogFilter fi in subs2)
				{
					if(Helpers.merge_into(fi, ifc, useAlternateMergeBehavior))
					{
						fi.set_enabled(true);
						bHadDupe = true;
						break;
					}
				}

				if(!bHadDupe)
				{
					subs2.Add(ifc);
					lfc.set_sub_operations(subs2);
				}

				// lfOld was edited in place through lfcOld, so this pushes the updated ad-hoc
				// filter together with the unchanged named filter. The combined XML is parsed only
				// after the push.
				this.PushThisFilterOntoUndoStack(
					this.m_filterStringStack1.CurrentNamedXml,
					lfOld.to_xml());

				ILogFilter lfTotal = ILogFilter.create_from_xml(this.m_filterStringStack1.CurrentCombinedXml);


				// Start of the reset sequence that SetGlobalTimeRangeLimits repeats step for step.
				m_uCurrentNumberingSchema++;

				m_bLogHasNoRows = false;
				m_bShowLeadingLoadingRow = false;
				m_bShowTrailingLoadingRow = false;
				m_LoadedEntries.Clear();
				m_SelectedItems.Clear();
				m_LoadedEntries.knownBOD = null;
				m_LoadedEntries.knownEOD = null;
				// Reloading resumes at the last focused message's time if there is one, otherwise
				// at the log's beginning.
				if(m_LastFocusedTimestamp == null)
				{
					m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskSeekBegin;
					m_InterfaceReadThreadTime = null;
				}
				else
				{
					m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskSeekTime;
					m_InterfaceReadThreadTime = new MessageTimestamp(m_LastFocusedTimestamp);
				}

				m_firstVisibleMsg = null;
				m_focusedMessage = null;
				// Focus and anchor both become null.
				m_anchoredItem = m_focusedMessage;

				UpdateLogTimestampRange(m_tmWholeLogStart, m_tmWholeLogEnd);
				InvalidateAllItems();
				InternalFocusedItemChanged();
				InternalSelectedItemsChanged();

				// The new combined filter goes to the interface reader before the time range is
				// recalculated and the worker is given the filter and woken.
				m_interfaceLogReader.filter = lfTotal;
				this.recalc_time_range_reader();
				
				marshal_new_filter_to_worker_thread();
				m_workerThreadWakeUp.Set();
			}
			catch(Exception exc)
			{
				ShowStandardException(exc, "An exception occured while modifying the current filter.");
			}
		}


		/// <summary>
		/// Tag holds "lo|hi" as decimal UInt64 time values, and an empty side leaves that clamp as
		/// it was. For example, "|5000" sets only the high clamp. With no '|', IndexOf returns -1
		/// and Substring throws, which reaches the error message. "|" alone skips the reload and
		/// only updates the button.
		/// </summary>
		private void SetGlobalTimeRangeLimits(object sender, System.EventArgs e)
		{
			try
			{
				System.Windows.Forms.ToolStripMenuItem tsmi = sender as System.Windows.Forms.ToolStripMenuItem;
				string str = tsmi.Tag as string;
				int dd = str.IndexOf('|');
				string s1 = str.Substring(0, dd);
				string s2 = str.Substring(dd + 1);

				if(s1 != string.Empty || s2 != string.Empty)
				{
					if(s1 != string.Empty)
					{
						UInt64 u = System.Convert.ToUInt64(s1);
						m_tmGlobalTimeClampLo.m_TimeValue = u;
					}

					if(s2 != string.Empty)
					{
						UInt64 u = System.Convert.ToUInt64(s2);
						m_tmGlobalTimeClampHi.m_TimeValue = u;
					}

					m_workerThreadReaderControl.cancel_operation();

					m_uCurrentNumberingSchema++;

					m_bLogHasNoRows = false;
					m_bShowLeadingLoadingRow = false;
					m_bShowTrailingLoadingRow = false;
					m_LoadedEntries.Clear();
					m_SelectedItems.Clear();
					m_LoadedEntries.knownBOD = null;
					m_LoadedEntries.knownEOD = null;
					if(m_LastFocusedTimestamp == null)
					{
						m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskSeekBegin;
						m_InterfaceReadThreadTime = null;
					}
					else
					{
						m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskSeekTime;
						m_InterfaceReadThreadTime = new MessageTimestamp(m_LastFocusedTimestamp);
					}

					m_firstVisibleMsg = null;
					m_focusedMessage = null;
					m_anchoredItem = m_focusedMessage;

					UpdateLogTimestampRange(m_tmWholeLogStart, m_tmWholeLogEnd);
					InvalidateAllItems();
					InternalFocusedItemChanged();
					InternalSelectedItemsChanged();

					this.recalc_time_range_reader();

					marshal_new_filter_to_worker_thread();
					m_workerThreadWakeUp.Set();
				}

				// The unset button is enabled while the low clamp differs from the whole log's
				// start or the high clamp differs from REALLY_HIGH_TIME_VALUE.
				bool bWereLimitsUnset = m_tmGlobalTimeClampLo.m_TimeValue == m_tmWholeLogStart.m_time.m_TimeValue;
				this.buttonGlobalRimeRangeUnset.Enabled = !bWereLimitsUnset || !(m_tmGlobalTimeClampHi.m_TimeValue == REALLY_HIGH_TIME_VALUE);
			}
			catch(System.Exception exc)
			{
				ShowStandardException(exc, "An error occured while modifying the global time range.");
			}
		}


		// Internal utility functions

		internal bool InternalSelectItem(LogMessage item, InvalidateFlags flags)
		{
			// Returns true only when the item was newly added. Invalidation is requested through
			// flags and happens before the set changes.
			bool bChanged = false;
			if(item != null && !m_SelectedItems.Contains(item))
			{
				if((flags & InvalidateFlags.FLAG_INVALIDATE) > 0)
					InvalidateItem(item);
				m_SelectedItems.Add(item);
				bChanged = true;
			}
			return bChanged;
		}

		internal bool InternalClearSelectedItem(LogMessage item, InvalidateFlags flags)
		{
			// Mirror of InternalSelectItem: returns true only when a selected item was removed.
			bool bChanged = false;
			if(item != null && m_SelectedItems.Contains(item))
			{
				if((flags & InvalidateFlags.FLAG_INVALIDATE) > 0)
					InvalidateItem(item);
				m_SelectedItems.Remove(item);
				bChanged = true;
			}
			return bChanged;
		}

		internal void InternalClearSelectedItemsWithInvalidate()
		{
			if(!m_SelectedItems.is_empty())
			{
				// Visible row indices are shifted by one while a leading loading row takes the top
				// slot.
				int iLoadingMessageOffset = IsShowingLeadingLoadingItem() ? 1 : 0;

				IEnumerator<LogMessage> iter = m_LoadedEntries.GetEnumeratorAt(m_firstVisibleMsg, FilteredReader.EScanDirection.eScanDirection_Forward);
				if(iter.MoveNext())
				{
					// Runs to m_iNumberOfVisibleRows inclusive so that a partly visible extra row
					// is repainted too. Selected items off screen need no repaint but are still
					// cleared below.
					for(int i=0; i<=m_iNumberOfVisibleRows; i++)
					{
						LogMessage lm = iter.Current;
						if(m_SelectedItems.Contains(lm))
							InvalidateItem(i + iLoadingMessageOffset);

						if(!iter.MoveNext())
							break;
					}
				}

				m_SelectedItems.Clear();
			}
		}

		internal void UpdateScrollThumb()
		{
			// Prefers the top visible message and falls back to the first loaded one. With
			// neither, the thumb is left as it is.
			if(m_firstVisibleMsg != null)
			{
				UpdateScrollThumb(m_firstVisibleMsg.timestamp());
			}
			else if(m_LoadedEntries.Count > 0)
			{
				UpdateScrollThumb(m_LoadedEntries.front().timestamp());
			}
		}

		void UpdateScrollThumb(MessageTimestamp timestamp)
		{
			// GOTCHA if modifying this, also modify "HandleOnVScrollThumbTrack"
			int iNewScrollerValue = (int)((timestamp.m_time.m_TimeValue - m_timestampBegin.m_time.m_TimeValue) / NS_IN_ONE_MS / (UInt64)m_vscrollFactor);
			iNewScrollerValue = Math.Min(iNewScrollerValue, listView1.m_vScroll.Maximum);
			iNewScrollerValue = Math.Max(iNewScrollerValue, listView1.m_vScroll.Minimum);

			// Assigned only when changed, so an unchanged thumb position is not written again.
			if(iNewScrollerValue != listView1.m_vScroll.Value)
				listView1.m_vScroll.Value = iNewScrollerValue;
		}

		/// <summary>
		/// Lays out the header and both scrollbars by hand, recomputes the row count, and refills
		/// or repaints. Any exception is swallowed.
		/// </summary>
		internal void ListView_OnResize(EventArgs e)
		{
			try
			{
				int iOldRowCount = m_iNumberOfVisibleRows;

				Rectangle clientRect = listView1.ClientRectangle;
				listView1.m_headerCtrl.Width = clientRect.Width + HorzScrollHackValue(listView1.m_hScroll.Value, listView1.m_hScroll);
				listView1.m_vScroll.Left = clientRect.Right - listView1.m_vScroll.Width;
				listView1.m_vScroll.Top = clientRect.Top + listView1.m_headerCtrl.Height;
				listView1.m_vScroll.Height = clientRect.Bottom - clientRect.Top - listView1.m_headerCtrl.Bottom - listView1.m_hScroll.Height;
				listView1.m_hScroll.Left = 0;
				listView1.m_hScroll.Top = clientRect.Bottom - listView1.m_hScroll.Height;
				listView1.m_hScroll.Width = clientRect.Width - listView1.m_vScroll.Width;
				// For example, a client height of 400 with a 20-pixel header, a 17-pixel
				// horizontal bar and 13-pixel rows gives 363/13 = 27 rows; at least one row is
				// always kept.
				m_iNumberOfVisibleRows = (clientRect.Height - listView1.m_headerCtrl.Height - listView1.m_hScroll.Height) / (m_iFontHeight + 1);
				m_iNumberOfVisibleRows = Math.Max(m_iNumberOfVisibleRows, 1);

				// Only growth triggers a refill, because more rows now need data. Before
				// initialization completes, or when rows shrink, a repaint is enough.
				if(m_iNumberOfVisibleRows > iOldRowCount)
				{
					if(m_bInitializeComplete == true)
					{
						try
						{
						ScrollSeekTopIndex();
						}
						catch(Exception exc2) { exc2=exc2; }
					}
				}

				InvalidateAllItems();

				if(m_colInfo != null)
				{
					// The horizontal range counts only columns used in the current log.
					int iTotalColWidth = 0;
					foreach(ColumnDef colinfo in m_colInfo.col_definitions())
						if(colinfo.m_usedInCurrentLog)
							iTotalColWidth += (int)colinfo.m_width;

					int iHsbMax = HorzScrollMax(iTotalColWidth);
					if(iHsbMax != listView1.m_hScroll.Maximum)
					{
						listView1.m_hScroll.Maximum = iHsbMax;

						// When the maximum changes, the value is clamped to it, and the HScroll
						// handler is called directly so the header moves to match.
						listView1.m_hScroll.Value = Math.Min(listView1.m_hScroll.Value, listView1.m_hScroll.Maximum);
						ListView_HandleOnHScroll(listView1, new ScrollEventArgs(ScrollEventType.SmallIncrement, listView1.m_hScroll.Value));
					}
				}
			}
			catch(Exception exc)
			{
				exc=exc;
			}
		}

		internal void ListView_HandleOnHScroll(object sender, ScrollEventArgs e)
		{
			try
			{
				// The header is shifted left by the scroll offset and widened so its right edge
				// still reaches the client edge.
				listView1.m_headerCtrl.Left = -HorzScrollHackValue(listView1.m_hScroll.Value, listView1.m_hScroll);
				listView1.m_headerCtrl.Width = listView1.ClientRectangle.Width - listView1.m_headerCtrl.Left;
				listView1.m_headerCtrl.Update();

				InvalidateAllItems();
				listView1.Update();
			}
			catch(Exception exc)
			{
				exc=exc;
			}
		}

		private void ListView_HandleOnVScroll(object sender, ScrollEventArgs e)
		{
			try
			{
				// While the thumb is dragged, only a time tip is shown. On release, if that tip
				// exists, the view jumps to the time under the thumb, and other scroll events are
				// ignored while a tip is open.
				if(e.Type == ScrollEventType.ThumbTrack)
				{
					ListView_HandleOnVScrollThumbTrack(e);
					return;
				}
				else if(e.Type == ScrollEventType.EndScroll && m_scrollTip != null)
				{
					m_scrollTip.Hide(listView1.m_vScroll);
					m_scrollTip = null;

					ListView_HandleOnVScrollEndScroll(e);

					return;
				}

				if(m_scrollTip != null)
					return;

				int iRowsToDelta;
				switch(e.Type)	// System.Windows.Forms.ScrollEventType
                {
					case ScrollEventType.First:
					case ScrollEventType.Last:
					ListView_HandleOnVScrollFirstLast(e);
					break;

					case ScrollEventType.LargeDecrement:
					case ScrollEventType.LargeIncrement:
					// A page moves one row less than the visible count, at least one row, so one
					// row stays on screen. For example, 27 rows page by 26.
					iRowsToDelta = (e.Type == ScrollEventType.LargeIncrement ? 1 : -1) * Math.Max(m_iNumberOfVisibleRows - 1, 1);
					ListView_HandleOnVScrollSequential(iRowsToDelta);
					// The raw scrollbar value is replaced with the thumb position as it stands
					// after the row scroll, so the bar shows the data's time and not the clicked
					// step.
					e.NewValue = listView1.m_vScroll.Value;
					break;

					case ScrollEventType.SmallDecrement:
					case ScrollEventType.SmallIncrement:
					iRowsToDelta = (e.Type == ScrollEventType.SmallIncrement ? 1 : -1);
					ListView_HandleOnVScrollSequential(iRowsToDelta);
					e.NewValue = listView1.m_vScroll.Value;
					break;

					case ScrollEventType.EndScroll:
					break;
				}
			}
			catch(Exception exc)
			{
				exc=exc;
			}
		}

		private void ListView_HandleOnVScrollThumbTrack(ScrollEventArgs e)
		{
			if(m_scrollTip == null)
			{
				// The tip is placed once per drag: beside the scrollbar, at the thumb's relative
				// height when the drag starts.
				m_scrollTip = new ToolTip();
				m_scrollTipPos.X = listView1.m_vScroll.Width;
				m_scrollTipPos.Y = listView1.m_vScroll.Top +
					(int)((float)listView1.m_vScroll.Value / (float)(listView1.m_vScroll.Maximum - listView1.m_vScroll.Minimum) * listView1.m_vScroll.Height);
			}

			// Days are shown once the whole range spans more than 25 hours.
			bool bUseDayPrefix = (m_timestampEnd.m_time.m_TimeValue - m_timestampBegin.m_time.m_TimeValue) / NS_IN_ONE_HR > 25;

			// Inverse of UpdateScrollThumb(MessageTimestamp): begin + value ms × factor; value 500
			// with factor 10 gives begin + 5 s.
			UInt64 iTargetTime = m_timestampBegin.m_time.m_TimeValue + ((UInt64)e.NewValue * NS_IN_ONE_MS * (UInt64)m_vscrollFactor);
			string template1 = Helpers.timestamp_as_string(iTargetTime, m_EffectiveZoneOffset, bUseDayPrefix);

			string zone_char;
			switch(this.TimeZoneOption)
			{
				case TimeZoneViewOption.eTimeZoneMyLocal:
				zone_char = "L";
				break;

				case TimeZoneViewOption.eTimeZoneLogLocal:
				zone_char = "C";
				break;

				case TimeZoneViewOption.eTimeZoneUTC:
				zone_char = "U";
				break;

				default:
				zone_char = "?";
				break;
			}

			string template2 = string.Format("{0} ({1})", template1, zone_char);
			m_scrollTip.Show(template2, listView1.m_vScroll, m_scrollTipPos);
		}

		private void ListView_HandleOnVScrollFirstLast(ScrollEventArgs e)
		{
			
		}

		// iScrollAmount is relative to current item list start

		internal void ListView_HandleOnVScrollSequential(int iScrollAmount)
		{
			// Moves the top row by up to |iScrollAmount| loaded entries in either direction,
			// stopping early at the edge of what is loaded.
			if(iScrollAmount == 0)
				return;
			if(m_LoadedEntries.Count == 0)
				return;

			LogMessage lastCurrentItem = m_firstVisibleMsg;
			IEnumerator<LogMessage> iter = m_LoadedEntries.GetEnumeratorAt(
				lastCurrentItem,
				iScrollAmount < 0 ? FilteredReader.EScanDirection.eScanDirection_Backward : FilteredReader.EScanDirection.eScanDirection_Forward);

			// This first step lands on the current top message, so the loop below counts only the
			// rows moved past it.
			iter.MoveNext();

			bool bScrollingDown = iScrollAmount > 0;
			iScrollAmount = Math.Abs(iScrollAmount);
			for(int i=0; i<iScrollAmount; i++)
			{
				if(!iter.MoveNext())
					break;

				LogMessage lm = iter.Current;
				lastCurrentItem = lm;
			}

			// If the top row did not move, the edge of the loaded data in the scroll direction was
			// reached and a loading row is shown there so more entries can be fetched.
			if(lastCurrentItem.equals(m_firstVisibleMsg))
			{
				// The top row did not move in the scroll direction, so a loading row is shown
				// there to ask for more entries.
				if(bScrollingDown)
				{
					if(!m_bShowTrailingLoadingRow)
					{
						m_bShowTrailingLoadingRow = true;
						InvalidateAllItems();
					}
				}
				else if(!IsShowingLeadingLoadingItem())
				{
					m_bShowLeadingLoadingRow = true;
					// Checked again because this method may consider more than the flag just set;
					// a repaint happens only if the row actually shows.
					if(IsShowingLeadingLoadingItem())
						InvalidateAllItems();
				}
				return;
			}

			m_firstVisibleMsg = lastCurrentItem;

			try
			{
			// A failed seek is ignored, and the new top row is repainted anyway.
			ScrollSeekTopIndex();
			}
			catch(Exception exc2) { exc2=exc2; }


			InvalidateAllItems();
		}

		private void ListView_HandleOnVScrollEndScroll(ScrollEventArgs e)
		{
			// An empty log has no time to jump to.
			if(m_bLogHasNoRows)
				return;

			// Same conversion from scrollbar value to time as the thumb-track tip. Selection is
			// not moved.
			UInt64 iTargetTime = m_timestampBegin.m_time.m_TimeValue + ((UInt64)e.NewValue * NS_IN_ONE_MS * (UInt64)m_vscrollFactor);
			MessageTimestamp timestampTarget = new MessageTimestamp(iTargetTime, 0);
			JumpToTimestamp(timestampTarget, false);
		}

		/// <summary>
		/// Clamps the target into the log's range, time and sequence id. If it lies between the
		/// first and last loaded entries, it scrolls to the first loaded entry at or after the
		/// target. Otherwise it seeks the reader there. When moveSelectionThere is set, focus,
		/// anchor and selection follow.
		/// </summary>
		internal void JumpToTimestamp(MessageTimestamp timestampTarget, bool moveSelectionThere)
		{
			MessageTimestamp jumpTarget = new MessageTimestamp(timestampTarget);
			try
			{
				if(jumpTarget.is_less_than(m_timestampBegin))
				{
					jumpTarget.m_time.m_TimeValue = m_timestampBegin.m_time.m_TimeValue;
					jumpTarget.m_sequenceId = m_timestampBegin.m_sequenceId;
				}

				if(jumpTarget.is_greater_than(m_timestampEnd))
				{
					jumpTarget.m_time.m_TimeValue = m_timestampEnd.m_time.m_TimeValue;
					jumpTarget.m_sequenceId = m_timestampEnd.m_sequenceId;
				}

				bool bInKnownRange = false;
				if(m_LoadedEntries.Count > 0)
				{
					MessageTimestamp _firstMsgTs = m_LoadedEntries.front().timestamp();
					MessageTimestamp _lastMsgTs = m_LoadedEntries.back().timestamp();
					if(!jumpTarget.is_less_than(_firstMsgTs) && !jumpTarget.is_greater_than(_lastMsgTs))
						bInKnownRange = true;
				}

				if(bInKnownRange)
				{
					// the easy way to handle this is also not so computationally intensive
					// take the first item in sequence after j

					LogMessage lastLeftover = null;
					// Stops at the first entry not earlier than the target. Because the target is
					// within front and back, such an entry exists.
					foreach(LogMessage entry in m_LoadedEntries)
					{
						lastLeftover = entry;

						MessageTimestamp ts1 = entry.timestamp();
						if(!ts1.is_less_than(jumpTarget))
							break;
					}

					EnsureItemVisible(lastLeftover);
					if(moveSelectionThere)
					{
						m_focusedMessage = lastLeftover;

						m_anchoredItem = m_focusedMessage;
						InternalClearSelectedItemsWithInvalidate();
						InternalSelectItem(lastLeftover, InvalidateFlags.FLAG_INVALIDATE);
						InternalFocusedItemChanged();
						InternalSelectedItemsChanged();
					}
				}
				else
				{
					// The target message is not loaded yet, so the selection is emptied rather
					// than pointed at a stale entry.
					if(moveSelectionThere)
					{
						m_focusedMessage = null;
						m_anchoredItem = m_focusedMessage;
						m_SelectedItems.Clear();
					}

					try
					{
					ScrollSeekTimestamp(jumpTarget);
					}
					catch(Exception exc) { exc=exc; }


					InvalidateAllItems();
					if(moveSelectionThere)
					{
						InternalFocusedItemChanged();
						InternalSelectedItemsChanged();
					}
				}
			}
			catch(Exception exc)
			{
				ShowStandardException(exc, "An error occurred while finding the jump target.");
			}
		}
	}
}
