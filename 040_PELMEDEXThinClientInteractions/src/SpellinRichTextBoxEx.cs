/*
 * Spell-checks the text of a rich text box while the user edits it and draws a red zigzag under
 * words found to be wrong. Edits and selection moves grow a "dirty range" of unchecked characters.
 * That range is scanned word by word when the caret leaves it, when focus is lost, or when a typed
 * change contains a non-word character. Each word goes into the queue m_vecToCheck, paired by id
 * with a pending MISSPELLING entry in m_vecMisspellings. A worker thread started by StartChecking
 * drains the queue under a lock, asks the engine for suggestions, and posts each result back with
 * BeginInvoke. The result handler updates the entry and invalidates the area under the word, and
 * WM_PAINT then redraws the zigzags.
 */
using System; using PELMEDEX.Interop.Windows;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Drawing.Drawing2D;
using PELMEDEX.Windows.Forms;
using PELMEDEX.Windows.Forms.SpellCheck;
using PELMEDEX.Windows.Forms.SpellCheck.Dictionary;

namespace PELMEDEX.ThinClient.Interactions
{
	internal class SpellinRichTextBoxEx : RichTextBoxEx
	{
        /// <summary>
        /// Half-width of the text window getWordAt fetches around a position; the backward scan for
        /// a word start covers at most this many characters.
        /// </summary>
        private const int	SSCE_MAX_WORD_LEN = 400;

        /// <summary>
        /// Last selection handled by richTextEvent_SelectionChanged2, kept with cpMin &lt;= cpMax;
        /// TextChanged treats its width as the number of characters the edit replaced.
        /// </summary>
        Win32.CHARRANGE m_crOld = new Win32.CHARRANGE(0,0);
        /// <summary>
        /// Characters edited but not yet queued for checking; when cpMin equals cpMax nothing is
        /// pending and the value only marks a caret position.
        /// </summary>
        Win32.CHARRANGE m_crDirtyRange  = new Win32.CHARRANGE(0,0);

        /// <summary>
        /// When true, both the selection-change and text-change handlers return without doing
        /// anything.
        /// </summary>
        private bool m_bIgnoreSelectionChanges = false;
        /// <summary>
        /// True before StartChecking and again after StopChecking; while true, squiggle painting
        /// and the LostFocus check are skipped.
        /// </summary>
        private bool m_bTerminated = true;

        /// <summary>
        /// Text length recorded at the end of the previous TextChanged, used to work out how many
        /// characters the next edit inserted.
        /// </summary>
        private int m_nOldTextLength = 0;
        private bool m_bOverwriteMode = false;

        private System.Threading.Thread spellThread;
        /// <summary>
        /// Set by StopChecking; the worker waits on it with a 700 ms timeout, so it is both the
        /// stop signal and the polling interval.
        /// </summary>
        private ManualResetEvent m_StopCheckThread = new ManualResetEvent(false);

        /// <summary>
        /// One queued check request; it goes to the worker, is filled in there and comes back to
        /// the UI thread inside SpellResultArgs, where iSpellId matches it to its MISSPELLING.
        /// </summary>
        private class SPELLING_CHECK
        {
            public SPELLING_CHECK()
            {
                strWord = "";
                iSpellId = -1;
                bWordOk = false;
                vecSuggestions = null;
            }
            public string strWord;

            public int iSpellId;

            public bool bWordOk;

            public string[] vecSuggestions;
        };
        private void Swap(ref int a, ref int b) {int foo; foo = a; a = b; b = foo;}
        /// <summary>
        /// Returns an empty string for a null or empty array, and a null separator joins with
        /// nothing; {"a","b"} with "," gives "a,b".
        /// </summary>
        private string Join(string[] vec, string strJoinWith)
        {
            if (vec == null || vec.Length == 0)
            {
                return string.Empty;
            }

            string strRet = vec[0];
            for (int i = 1; i < vec.Length; i++)
            {
                if (strJoinWith != null)
                {
                    strRet += strJoinWith;
                }
                strRet += vec[i];
            }
            return strRet;
        }

        private static Win32.CHARRANGE make_range(int i, int j)
        {
            return new Win32.CHARRANGE(i,j);
        }
        /// <summary>
        /// Both ends count as inside, so ranges that only touch intersect: 0-5 and 5-9 do, 0-5 and
        /// 6-9 do not; both ranges are expected to have cpMin &lt;= cpMax.
        /// </summary>
        private static bool RangesIntersect(Win32.CHARRANGE cr1, Win32.CHARRANGE cr2)
        {
            if( (cr2.cpMin > cr1.cpMax ) )
            {
                return false;
            }
            if( (cr2.cpMax < cr1.cpMin ))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Base handling runs first, so the zigzags are drawn over text the control has already
        /// painted; exceptions are logged and not rethrown, so message processing continues.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            try
            {
                base.WndProc (ref m);
                switch ((uint)m.Msg)
                {
                    case Win32.WM_PAINT:
                        OnSquigglyPostPaint();
                        break;
                    case Win32.WM_KEYUP:
                        richTextEvent_KeyUp((int)m.WParam);
                        break;
                }
            }
            catch (Exception e)
            {
                TraceTopics.Interactions.error("Catching exception in WndProc with Message({},{},{}: {}", m.Msg, m.WParam, m.LParam, e.ToString());
            }
        }

        /// <summary>
        /// A word position tracked on the UI thread: it starts Pending, is removed once found Ok,
        /// and is painted while Misspelled.
        /// </summary>
        private class MISSPELLING
        {
            public MISSPELLING()
            {
                iSpellId = -1;
                iWordStart = -1;
                iWordLen = -1;
                eStatus = SpellStatus.eSpellStatusPending;
            }

            public enum SpellStatus
            {
                eSpellStatusPending,
                eSpellStatusOk,
                eSpellStatusMisspelled,
            }

            public int iSpellId;
            public int iWordStart;
            public int iWordLen;

            public SpellStatus eStatus;

            public string[] vecSuggestions;
        }

        /// <summary>
        /// ArrayList whose Add rejects null and anything that is not a MISSPELLING; Item returns
        /// the element cast, or null if the cast fails.
        /// </summary>
        private class MisspellingList : ArrayList
        {
            public override int Add(object value)
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "Items in a MisspellingList list cannot be null");
                }
                else if(!(value is MISSPELLING))
                {
                    throw new ArgumentException("Items in a MisspellingList array must be of type MISSPELLING");
                }
                return base.Add(value);
            }

            public MISSPELLING Item(int index)
            {
                return this[index] as MISSPELLING;
            }
        }

        private class SpellingCheckList : ArrayList
        {
            public override int Add(object value)
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "Items in a SpellingCheckList list cannot be null");
                }
                else if(!(value is SPELLING_CHECK))
                {
                    throw new ArgumentException("Items in a SpellingCheckList array must be of type SPELLING_CHECK");
                }
                return base.Add(value);
            }

            public SPELLING_CHECK Item(int index)
            {
                return this[index] as SPELLING_CHECK;
            }
        }

        /// <summary>
        /// Words queued and neither found correct nor edited away yet; searched by position for
        /// suggestions and for painting.
        /// </summary>
        MisspellingList m_vecMisspellings = new MisspellingList();

        /// <summary>
        /// Id for the next check request; ids are only compared for equality between a request and
        /// its entry.
        /// </summary>
        int m_dwNextCheckId = 1;

        /// <summary>
        /// Queue shared with the worker thread; every access in this class, from either thread,
        /// takes lock(m_vecToCheck).
        /// </summary>
        SpellingCheckList m_vecToCheck = new SpellingCheckList();

        public SpellinRichTextBoxEx()
        {
        }

		/// <summary>
		/// Hooks the selection, text and focus events and starts the worker thread that owns the
		/// spelling engine; until this runs, checkWordAt cannot queue words.
		/// </summary>
		public void StartChecking()
        {
			using (TraceTopics.Interactions.scope("SpellinRichTextBoxEx::StartChecking()"))
			{
				try
				{
					// initialize the spell check engine
					m_bTerminated = false;
					this.SelectionChanged += new System.EventHandler(richTextEvent_SelectionChanged);
					this.TextChanged += new System.EventHandler(richTextEvent_TextChanged);
					this.LostFocus += new System.EventHandler(richTextEvent_LostFocus);

                    this.SetTextMode(1);

					// set up the threads
                    spellThread = new System.Threading.Thread(new ThreadStart(CheckingThreadStart));
                    try
                    {
                        // The worker's culture is copied from the document settings before Start;
                        // if that fails it is logged and the thread still starts with its default
                        // culture.
                        spellThread.CurrentCulture = PELMEDEX.ThinClient.Desktop.ConnManager.DocSettings.Culture;
                        spellThread.CurrentUICulture = PELMEDEX.ThinClient.Desktop.ConnManager.DocSettings.UICulture;
                    }
                    catch (Exception e)
                    {
                        TraceTopics.Interactions.exception(e, "Failed trying to set the culture");
                    }
					spellThread.Start();
				}
				catch (Exception e)
				{
					TraceTopics.Interactions.exception(e, "Catching exception in Initialize of the spell check control");
				}
			}
		}

		/// <summary>
		/// Signals the worker to end on its next wait and drops every request still queued; results
		/// already posted with BeginInvoke still arrive.
		/// </summary>
		public void StopChecking()
        {
			using (TraceTopics.Interactions.scope("SpellinRichTextBoxEx::StopChecking()"))
			{
				try
				{
					m_bTerminated = true;

					// signal the thread to terminate
					m_StopCheckThread.Set();

                    // clear out the list of stuff to check
                    lock (m_vecToCheck)
                    {
                        m_vecToCheck.Clear();
                    }

                    // The thread reference is dropped without waiting for the worker, which ends
                    // and terminates the engine on its own.
                    spellThread = null;
				}
				catch (Exception e)
				{
					TraceTopics.Interactions.exception(e, "Catching exception in Terminate of the spell check control");
				}
			}
		}

		/// <summary>
		/// Returns the suggestions of the first entry whose span contains iPos, ends included; a
		/// word at 10 with length 4 matches positions 10 to 14. The result is null for a pending
		/// entry, a misspelling with no suggestions, no match, or an exception.
		/// </summary>
		public string[] GetCorrectionsAtPosition(int iPos)
        {
			using (TraceTopics.Interactions.scope("SpellinRichTextBoxEx::GetCorrectionsAtPosition()"))
			{
				try
				{
					TraceTopics.Interactions.note("Looking for corrections at char position {}", iPos);

					// search for the position
					foreach (MISSPELLING  misspell in m_vecMisspellings)
					{
						if (misspell.iWordStart <= iPos 
                            && misspell.iWordStart + misspell.iWordLen >= iPos)
						{
							TraceTopics.Interactions.verbose("I did find corrections for the word at {}-{} as {}", 
                                misspell.iWordStart, misspell.iWordStart + misspell.iWordLen, Join(misspell.vecSuggestions, ","));
							return misspell.vecSuggestions;
						}
					}

					TraceTopics.Interactions.verbose("Sorry, I didn't find any suggestions for the word at {}", iPos);
				}
				catch (Exception e)
				{
					TraceTopics.Interactions.exception(e, "Catching exception while getting corrections");
				}
			}

			return null;
		}


		/// <summary>
		/// Finds the whole word around iPos with getWordAt, selects it and replaces it through
		/// ReplaceSel, which raises the usual change events so the dirty range and entries are
		/// updated; a negative position or null word does nothing.
		/// </summary>
		public void ReplaceWord(int iPos, string strWord)
        {
			using (TraceTopics.Interactions.scope("SpellinRichTextBoxEx::ReplaceWord()"))
			{
				try
				{
					if (iPos < 0 || strWord == null)
					{
						return;
					}

					string strOldWord = string.Empty;
					int nPos = -1;
					int nOldLen = getWordAt(iPos, ref strOldWord, ref nPos);

					if (nOldLen > 0)
					{
						TraceTopics.Interactions.note("Replacing word '{}' at pos {}-{} with new word '{}'", strOldWord, nPos, nPos+nOldLen, strWord);

						this.SelectionStart = nPos;
						this.SelectionLength = nOldLen;
						this.ReplaceSel(strWord);
					}
					else
					{
						TraceTopics.Interactions.warning("You asked me to replace the word at pos {} with '{}', but there didn't appear to be a word there!", iPos, strWord);
					}
				}
				catch (Exception e)
				{
					TraceTopics.Interactions.exception(e, "Catching exception while replacing word");
				}
			}
		}

		public override string Text
		{
			get
			{
				return base.Text;
			}
			// Clearing first and then inserting through ReplaceSel makes the new text go in as an
			// edit at the selection, so the change handlers see it.
			set
			{
				base.Text = "";
				ReplaceSel(value);
			}
		}
        /// <summary>
        /// Queues the word around iPos and records a Pending entry with the same id. It does
        /// nothing when there is no word there or the worker has ended, for example because the
        /// engine did not initialize.
        /// </summary>
        private void checkWordAt(int iPos)
        {
            if (!spellThread.IsAlive)
            {
                TraceTopics.Interactions.note("Sorry, I'm not going to check the word because the spell thread isn't alive");
                return;
            }
            string strWord = string.Empty;
            int iStartPos = 0;
            int iLength = getWordAt(iPos, ref strWord, ref iStartPos);

            if (iLength > 0)
            {
				TraceTopics.Interactions.verbose("CHECK WORD '{}' AT {}-{}", strWord, iStartPos, iStartPos + iLength);

                SPELLING_CHECK spellingCheck = new SPELLING_CHECK();
                spellingCheck.iSpellId = m_dwNextCheckId++;
                // After the counter passes the threshold it restarts at 1, so ids stay positive.
                if (m_dwNextCheckId > (0x7FFFFF00))
                {
                    m_dwNextCheckId = 1;
                }
                spellingCheck.strWord = strWord;

                MISSPELLING misspell = new MISSPELLING();
                misspell.iSpellId = spellingCheck.iSpellId;
                misspell.iWordStart = iStartPos;
                misspell.iWordLen = iLength;
                misspell.eStatus = MISSPELLING.SpellStatus.eSpellStatusPending;
                lock (m_vecToCheck)
                {
                    m_vecToCheck.Add(spellingCheck);
                }
                // Adding after queueing is safe because the result is delivered with BeginInvoke
                // on this same thread, so it cannot be handled before this method returns.
                m_vecMisspellings.Add(misspell);
            }
        }

        /// <summary>
        /// Worker thread body: it creates and initializes the engine, then, while the engine is
        /// initialized, waits for the stop signal or the timeout and drains the queue. Each word is
        /// checked outside the lock and its result is posted to the UI thread.
        /// </summary>
        private void CheckingThreadStart()
        {
			TraceTopics.Interactions.verbose("Starting up spell checking thread!!");

            ISpellChecker spellChecker = null;

            try
            {
                System.Threading.Thread.CurrentThread.Name = "SpellCheckThread";
                System.Threading.Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;

                spellChecker = SpellcheckEngineFactory.Create(ServiceLocator.Current.GetInstance<IApplicationConfiguration>().InstallDirectory);
                if (spellChecker.IsAvailable)
                {
                    if (spellChecker.Initialize())
                    {
                        TraceTopics.Interactions.note("The spelling engine {} was initialized properly, good.", spellChecker.ToString());
                    }
                    else
                    {
                        TraceTopics.Interactions.warning("Failed to initialize the spell checking engine {}", spellChecker.ToString());
                    }
                }

                // If the engine is unavailable or fails to initialize, the loop body never runs
                // and the thread ends.
                while (spellChecker.IsInitialized)
                {
                    // A signaled event ends the loop; a timeout means words queued since the last
                    // pass are checked now, up to 700 ms after they were queued.
                    if (m_StopCheckThread.WaitOne(700, false))
                    {
						TraceTopics.Interactions.verbose("The stop event was signaled, exit the spelling thread now");
                        break;
                    }

                    bool bStillWords;
                    do
                    {
                        bStillWords = false;
                        SPELLING_CHECK check = null;
                        // Only the dequeue is locked, so a slow engine call does not block the UI
                        // thread when it queues or cancels requests.
                        lock (m_vecToCheck)
                        {
                            if (m_vecToCheck.Count > 0)
                            {
                                check = m_vecToCheck.Item(0);
                                m_vecToCheck.RemoveAt(0);
                                bStillWords = true;
                            }
                        }

                        if (check != null)
                        {
                            TraceTopics.Interactions.note("Spelling thread is ready to check word '{}' [id={}]", check.strWord, check.iSpellId);
                            check.bWordOk = false;
                            try
                            {
                                ISpellingSuggestion[] suggest;
                                // True means the word is correct. Suggestions are copied only for
                                // a wrong word with at least one suggestion; otherwise
                                // vecSuggestions stays null. An exception leaves bWordOk false, so
                                // that word is reported as misspelled with no suggestions.
                                bool bOk = spellChecker.GetSpellingSuggestions(check.strWord, out suggest);
                                check.bWordOk = bOk;
                                if (!bOk && suggest != null &&
                                    suggest.Length > 0)
                                {
                                    check.vecSuggestions = new String[suggest.Length];
                                    for (int i = 0; i < suggest.Length; i++)
                                    {
                                        check.vecSuggestions[i] = suggest[i].Result;
                                    }
                                }
                                else
                                {
									TraceTopics.Interactions.verbose("Word '{}' [id={}] is correct", check.strWord, check.iSpellId);
                                }
                            }
                            catch (Exception e)
                            {
                                TraceTopics.Interactions.warning("Catching exception while checking word '{}' [id={}] so we don't have any suggestions for it: {}", 
									check.strWord, check.iSpellId, e.ToString());
                            }

							// schedule a call back
							OnSpellResultDelegate onSpellResult = new OnSpellResultDelegate(richTextEvent_OnSpellResult);

							SpellResultArgs res = new SpellResultArgs();
                            res.ToCheck = check;

                            // Posting to a disposed control is skipped; the handler checks
                            // IsDisposed again because disposal can happen after the post.
                            if (!this.IsDisposed)
                            {
                                this.BeginInvoke(onSpellResult, new Object[] { res });
                            }
                        }
                    } while (bStillWords);
                }

                TraceTopics.Interactions.status("Getting ready to stop the spell checking thread.  Shut down the engine now");

                // Terminates the engine on a normal stop; the finally block calls Terminate again
                // only if the engine still reports being initialized.
                spellChecker.Terminate();
            }
            catch (Exception e)
            {
                TraceTopics.Interactions.exception(e, "Catching exception in the spell checking thread");
            }
            finally
            {
                if (spellChecker != null && spellChecker.IsInitialized)
                {
                    spellChecker.Terminate();
                }
            }


			TraceTopics.Interactions.status("Stopping the spell checking thread now");
        }

		private void DEBUG_TRACE(string str)
		{
		}

        class SelectionEventArgs : EventArgs
        {
            public Win32.CHARRANGE chrg = new Win32.CHARRANGE();
        }

        delegate void SelectionChanged2Delegate(SelectionEventArgs e);
        
        /// <summary>
        /// Takes a snapshot of the selection now and handles it later through the message queue,
        /// after the current event has returned.
        /// </summary>
        private void richTextEvent_SelectionChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (!m_bIgnoreSelectionChanges)
                {
					SelectionChanged2Delegate sel = new SelectionChanged2Delegate(richTextEvent_SelectionChanged2);

                    SelectionEventArgs args = new SelectionEventArgs();
                    args.chrg.cpMin = this.SelectionStart;
                    args.chrg.cpMax = this.SelectionStart + this.SelectionLength;

                    this.BeginInvoke(sel, new object[]{args});
                }
            }
            catch (Exception err)
            {
                TraceTopics.Interactions.exception(err, "Catching exception in _SelectionChanged()");
            }
        }

        /// <summary>
        /// Stores the selection in normalized form; only when both ends lie outside the dirty range
        /// does it act. An empty range just moves to the caret. A non-empty one is checked: with
        /// dirty 10-15, moving to 30-30 checks 10-15, while selecting 12-30 does nothing because 12
        /// is inside.
        /// </summary>
        private void richTextEvent_SelectionChanged2(SelectionEventArgs e)
        {
            using (TraceTopics.Interactions.scope("richTextEvent_SelectionChanged2  [{}-{}]", e.chrg.cpMin, e.chrg.cpMax))
			{
				try
				{
					m_crOld = e.chrg;
					if (m_crOld.cpMax < m_crOld.cpMin)
					{
						Swap(ref m_crOld.cpMax, ref m_crOld.cpMin);
					}
					if (m_crOld.cpMin < m_crDirtyRange.cpMin || m_crOld.cpMin > m_crDirtyRange.cpMax)
					{
						if (m_crOld.cpMax < m_crDirtyRange.cpMin || m_crOld.cpMax > m_crDirtyRange.cpMax)
						{
							if (m_crDirtyRange.cpMax - m_crDirtyRange.cpMin == 0)
							{
								// this is just the initial dirtyrange
								m_crDirtyRange.cpMin = m_crDirtyRange.cpMax = m_crOld.cpMax;
							}
							else
							{
								// The selection is out of the dirty area, so check what's in that region with now
								TraceTopics.Interactions.verbose("SELCHANGE: the selection is out of the (non-empty) dirty area, check the words now");
								checkDirtyRange(false);
							}
						}
					}
				}
				catch (Exception err)
				{
					TraceTopics.Interactions.exception(err, "Catching exception in _SelectionChanged2()");
				}
			}

			TraceTopics.Interactions.verbose("DIRTYAREA: dirty area is now {}-{}", m_crDirtyRange.cpMin, m_crDirtyRange.cpMax);
        }

		delegate void OnSpellResultDelegate(SpellResultArgs res);
		class SpellResultArgs
		{
			public SPELLING_CHECK ToCheck;
		}
		/// <summary>
		/// Runs on the UI thread. If no entry has the result's id, the word was edited away and the
		/// result is ignored; otherwise it sets the status and suggestions, removes every Ok entry,
		/// and invalidates under a misspelled word.
		/// </summary>
		private void richTextEvent_OnSpellResult(SpellResultArgs res)
        {
			if (this.IsDisposed)
			{
				// don't bother processing the response since this object was disposed already
				return;
			}

            using(TraceTopics.Interactions.scope("richTextEvent_OnSpellResult()"))
            {
				TraceTopics.Interactions.note("Got spelling result [id={}] for word '{}' as {}", res.ToCheck.iSpellId, res.ToCheck.strWord, res.ToCheck.bWordOk? "OK":"wrong");
                if (!res.ToCheck.bWordOk)
                {
					TraceTopics.Interactions.verbose("Spelling suggestions for word '{}' are '{}'", res.ToCheck.strWord, Join(res.ToCheck.vecSuggestions, ","));
                }

                foreach (MISSPELLING misspell in m_vecMisspellings)
                {
					if (misspell.iSpellId == res.ToCheck.iSpellId)
					{
						DEBUG_TRACE("We are indeed still interested in that word. Good.");

						misspell.eStatus = res.ToCheck.bWordOk ? MISSPELLING.SpellStatus.eSpellStatusOk : MISSPELLING.SpellStatus.eSpellStatusMisspelled;
						misspell.vecSuggestions = res.ToCheck.vecSuggestions;

						// The index advances only when nothing is removed, so no element is
						// skipped; the outer foreach ends with break right after, so the removals
						// do not break its enumeration.
						for (int i = 0; i < m_vecMisspellings.Count;)
						{
							MISSPELLING remove = m_vecMisspellings.Item(i);
							if (remove.eStatus == MISSPELLING.SpellStatus.eSpellStatusOk)
							{
								m_vecMisspellings.RemoveAt(i);
							}
							else
							{
								i++;
							}
						}


						if (misspell.eStatus == MISSPELLING.SpellStatus.eSpellStatusMisspelled)
						{
							// tell the control to invalidate the misspelled region
							Win32.POINTL iWordStart = PosFromChar(misspell.iWordStart);
							Win32.POINTL iWordEnd = PosFromChar(misspell.iWordStart + misspell.iWordLen);

							// A strip 3 pixels high starting one font height below the word's
							// starting point and as wide as the gap between its start and end
							// positions.
							System.Drawing.Rectangle rect = new System.Drawing.Rectangle(iWordStart.x, iWordStart.y+this.Font.Height,
								iWordEnd.x-iWordStart.x, 3);

							this.Invalidate(rect, false);
						}
						break;
					}
                }
            }
        }

        /// <summary>
        /// Updates the dirty range and the stored entries after an edit, then checks finished
        /// words. The inserted count is new length minus old length plus the old selection width:
        /// with length 20, selection 5-8 and "x" typed, the new length is 18, so cchIns = 18 - 20 +
        /// 3 = 1 and the net change is 1 - 3 = -2.
        /// </summary>
        private void richTextEvent_TextChanged(object sender, System.EventArgs e)
        {
            using (TraceTopics.Interactions.scope("richTextEvent_TextChanged()"))
            {
				try
				{
					if (m_bIgnoreSelectionChanges)
					{
						return;
					}

					Win32.CHARRANGE text_range = new Win32.CHARRANGE(0,0);
					GetSel(ref text_range);
					int cchTextLen = this.TextLength;

                    TraceTopics.Interactions.note("EDIT CHANGE: select was {}-{} and is now {}-{} (total {} was {})", 
						m_crOld.cpMin, m_crOld.cpMax, text_range.cpMin, text_range.cpMax, cchTextLen, m_nOldTextLength);

					if (text_range.cpMax < text_range.cpMin)
					{
						Swap(ref text_range.cpMax, ref text_range.cpMin);
					}


					int cchOldSel = m_crOld.cpMax - m_crOld.cpMin;
					int cchIns = cchTextLen - m_nOldTextLength + cchOldSel;

					Win32.CHARRANGE cr = new Win32.CHARRANGE();

					// this is an approximation. The idea here is that the caller may set the selection and then
					// type "foobar" without an interposing selectionchange notification
					cr.cpMax = text_range.cpMax;
					// With the caret at 6 after typing one character at 5, cr becomes 5-6; taking
					// the minimum with the selection start also covers text typed after a
					// selection change that raised no event.
					cr.cpMin = System.Math.Min(text_range.cpMax - cchIns, text_range.cpMin);

					// seems that if you double-click to select text and then type, the range is out of order
					if (cr.cpMax < cr.cpMin)
					{
						Swap(ref cr.cpMax, ref cr.cpMin);
					}

					// Ends of the dirty range that lie after the start of the edit are moved by
					// the net length change, each clamped with Max.
					if (cchIns-cchOldSel != 0)
					{
						if (m_crDirtyRange.cpMax > cr.cpMin)
							m_crDirtyRange.cpMax = System.Math.Max(m_crDirtyRange.cpMin, m_crDirtyRange.cpMax + (cchIns - cchOldSel));
						if (m_crDirtyRange.cpMin > cr.cpMin)
						{
							m_crDirtyRange.cpMin = System.Math.Max(m_crDirtyRange.cpMin, m_crDirtyRange.cpMin + (cchIns - cchOldSel));
						}
					}

					// An empty dirty range takes the edited span as it is; otherwise the range
					// grows to include it.
					if (m_crDirtyRange.cpMin == m_crDirtyRange.cpMax)
					{
						// this is the very first change
						m_crDirtyRange = cr;
					}
					else
					{
						m_crDirtyRange.cpMin = System.Math.Min(m_crDirtyRange.cpMin, cr.cpMin);
						m_crDirtyRange.cpMax = System.Math.Max(m_crDirtyRange.cpMax, cr.cpMax);
					}

					// Snaps the range to whole words. With dirty 5-6 inside a word at 3-8, cpMin
					// becomes 3; cpMax 6 is not past 3+5, so it becomes 8. With no word at cpMin,
					// cpMax collapses onto cpMin.
					string strDummy = string.Empty;
					int iStartPos = 0;
					int iLen = getWordAt(m_crDirtyRange.cpMin, ref strDummy, ref iStartPos);
					if (iLen > 0)
					{
						m_crDirtyRange.cpMin = iStartPos;
					}
					if (m_crDirtyRange.cpMax > m_crDirtyRange.cpMin + iLen)
					{
						iLen = getWordAt(m_crDirtyRange.cpMax, ref strDummy, ref iStartPos);
						if (iLen > 0)
						{
							m_crDirtyRange.cpMax = iStartPos + iLen;
						}
					}
					else if (iStartPos > -1)
					{
						m_crDirtyRange.cpMax = iStartPos+iLen;
					}
					else
					{
						m_crDirtyRange.cpMax = m_crDirtyRange.cpMin;
					}


					// Entries at or after the edit start move by the net change, but never before
					// cr.cpMin.
					if (cchIns != cchOldSel)
					{
						foreach (MISSPELLING misspell in m_vecMisspellings)
						{
							if (misspell.iWordStart >= cr.cpMin)
							{
								misspell.iWordStart = System.Math.Max(cr.cpMin, misspell.iWordStart + (cchIns-cchOldSel));
							}

						}
					}

					// Every entry touching the dirty range is dropped together with its request if
					// still queued, so stale positions are not painted and a late result finds no
					// id.
					for (int i = 0; i < m_vecMisspellings.Count;)
					{
						MISSPELLING misspell = m_vecMisspellings.Item(i);
						if (RangesIntersect(m_crDirtyRange, make_range(misspell.iWordStart, (misspell.iWordStart + misspell.iWordLen))))
						{
							TraceTopics.Interactions.verbose("Deleting potential misspelling at range {}-{}", 
								misspell.iWordStart, (misspell.iWordStart + misspell.iWordLen));

							lock (m_vecToCheck)
							{
                                for (int j = 0; j < m_vecToCheck.Count; j++)
                                {
                                    SPELLING_CHECK check = m_vecToCheck.Item(j);
                                    if (check.iSpellId == misspell.iSpellId)
                                    {
										TraceTopics.Interactions.verbose(" ABORTSPELLING: Word {} '{}' was't checked yet and we don't care about it anymore", check.iSpellId, check.strWord);
                                        m_vecToCheck.RemoveAt(j);
                                        break;
                                    }
                                }
							}

							m_vecMisspellings.RemoveAt(i);
						}
						else
						{
							i++;
						}
					}

					// sometimes we don't want to check the word we're currently editing
                    
					string strTextChanged = string.Empty;
					// A non-word character in the changed text, such as a space, means a word was
					// finished, so the dirty range is checked while the word at the selection is
					// left for later.
					int nCharsGot = GetTextRange(cr.cpMin, cr.cpMax, out strTextChanged);
					TraceTopics.Interactions.verbose("  TEXT CHANGED IS:{}", strTextChanged);

					if (nCharsGot > 0)
					{
						for (int i = 0; i < strTextChanged.Length; i++)
						{
							char ch = strTextChanged[i];
							if(!isWordChar(ch))
							{
									checkDirtyRange(true);
									break;
							}
						}
					}

					// Recorded last, so the next edit's length change is measured from the text as
					// it is now.
					m_nOldTextLength = cchTextLen;
				}
				catch (Exception err)
				{
					TraceTopics.Interactions.exception(err, "Catching exception in _TextChanged()");
				}
			}
        }

        /// <summary>
        /// Leaving the control checks the whole dirty range, including the word at the caret.
        /// </summary>
        private void richTextEvent_LostFocus(object sender, System.EventArgs e)
        {
			// sometimes, the LostFocus event comes in after this.IsDisposed(), so we ignore that LostFocus event
			// thus preventing the "Cannot access a disposed object named controlPane" error
            if (m_bTerminated || this.IsDisposed)
            {
                TraceTopics.Interactions.note("I'm ignoring a LostFocus event after the control terminated.");
                return;
            }

			TraceTopics.Interactions.verbose("Lost focus - check all the dirty ranges now!");
            checkDirtyRange(false);
        }

		/// <summary>
		/// Fetches up to SSCE_MAX_WORD_LEN characters on each side of pos, steps back over word
		/// characters, then reads forward. In "the cat", pos 5 gives start 4 and "cat"; pos 3, just
		/// after "the", gives start 0 and "the". It returns 0 and a start of -1 when no word
		/// character is found there.
		/// </summary>
		private int getWordAt(int pos, ref string strWord, ref int nStartPos)
			{
				strWord = "";

                string strTextFetch = string.Empty;
				Win32.CHARRANGE frange;
				frange = new Win32.CHARRANGE(0,0);
				frange.cpMin = System.Math.Max(0, pos - SSCE_MAX_WORD_LEN);
				frange.cpMax = pos + SSCE_MAX_WORD_LEN;

				int got  = GetTextRange(frange.cpMin, frange.cpMax, out strTextFetch);
				pos = System.Math.Min(pos, frange.cpMin + got);

				// Index of pos within the fetched text: the window starts at pos -
				// SSCE_MAX_WORD_LEN, or at 0 when pos is smaller.
				int i = System.Math.Min(pos, SSCE_MAX_WORD_LEN);
				for(; i > 0 && isWordChar(strTextFetch[i-1]); i--);

				if(i >= strTextFetch.Length || !isWordChar(strTextFetch[i]))
				{
					nStartPos = -1;
					return 0;
				}

				nStartPos = frange.cpMin + i;

				for(; i < strTextFetch.Length; i++)
				{
					if(!isWordChar(strTextFetch[i]))
					{
						break;
					}
					strWord += strTextFetch[i];
				}

				return strWord.Length;
			}

        private bool isWordChar(char c)
        {
            // Letters, digits, the apostrophe and the character written as '\x0092' form words;
            // every other character separates them.
            return Char.IsLetterOrDigit(c) || '\'' == c || '\x0092' == c;
        }

        /// <summary>
        /// Scans the dirty range from both ends inward, queuing each word found and shrinking the
        /// range past it; a side stops at a word touching the selection when bSkipCurrentWord is
        /// set. With "the cat" dirty 0-7 and the caret at 7, "the" is queued, "cat" is skipped and
        /// 4-7 stays dirty.
        /// </summary>
        private void checkDirtyRange(bool bSkipCurrentWord)
        {
			if (m_crDirtyRange.cpMin == m_crDirtyRange.cpMax)
				return;
			
			using(TraceTopics.Interactions.scope("Checking Dirty Range now.  range is {}-{}", m_crDirtyRange.cpMin, m_crDirtyRange.cpMax))
			{
				Win32.CHARRANGE crCurSel = new Win32.CHARRANGE();
				GetSel(ref crCurSel);

				string strToSearch = string.Empty;
				GetTextRange(m_crDirtyRange.cpMin, m_crDirtyRange.cpMax, out strToSearch);
				string strWord = string.Empty;

				int cLeftFinger = m_crDirtyRange.cpMin;
				int cRightFinger = m_crDirtyRange.cpMax;

				// indicates whether we should a) skip checking
				// the word at the caret (m_bSkipCurrentWordLeft)
				// and/or b) skip checking the word to the right
				// of the caret (m_bSkipCurrentWordRight) if we
				// encounter it while scanning
				bool m_bSkipCurrentWordLeft = false;
				bool m_bSkipCurrentWordRight = false;
				bool bStillGoing = true;
				int iStartPos = -1;
				while (bStillGoing == true)
				{
					bStillGoing = false;
					if ((cLeftFinger < cRightFinger) && (! m_bSkipCurrentWordLeft))
					{
						iStartPos = -1;
						int iLen = getWordAt(cLeftFinger, ref strWord, ref iStartPos);
						// No word at the left finger: step one character right and shrink the
						// range by one, unless the range is already empty.
						if (0 == iLen)
						{
							bStillGoing = true;
							cLeftFinger++;
							if (m_crDirtyRange.cpMin < m_crDirtyRange.cpMax) m_crDirtyRange.cpMin++;
						}
						else
						{
							if(bSkipCurrentWord && RangesIntersect(crCurSel, make_range(iStartPos, (iStartPos + iLen))))
							{
								m_bSkipCurrentWordLeft = true;
							}
							else
							{
								checkWordAt(cLeftFinger);
								// The extra 1 steps over one delimiter after the word.
								m_crDirtyRange.cpMin = cLeftFinger + iLen + 1;
								m_crDirtyRange.cpMax = System.Math.Max(m_crDirtyRange.cpMax, m_crDirtyRange.cpMin);
								bStillGoing = true;
							}

							// The left finger also moves past a skipped word, but its flag stops
							// that side from scanning again.
							cLeftFinger += iLen + 1 /* word + delim */;
						}
					}

					if ((cRightFinger > cLeftFinger) && (! m_bSkipCurrentWordRight))
					{
						iStartPos = -1;
						int iLen = getWordAt(cRightFinger, ref strWord, ref iStartPos);
						if (0 == iLen)
						{
							bStillGoing = true;
							cRightFinger--;
							if (m_crDirtyRange.cpMax > m_crDirtyRange.cpMin)
							{
								m_crDirtyRange.cpMax--;
							}
						}
						else
						{
							if(bSkipCurrentWord && RangesIntersect(crCurSel, make_range(iStartPos, (iStartPos + iLen))))
							{
								m_bSkipCurrentWordRight = true;
							}
							else
							{
								bStillGoing = true;
								// The right side queues from the word start, so the range is cut
								// to just before it, with a floor of 0.
								checkWordAt(iStartPos);
								m_crDirtyRange.cpMax = iStartPos - 1;
								if(m_crDirtyRange.cpMax < 0) 
									m_crDirtyRange.cpMax = 0;
								m_crDirtyRange.cpMin = System.Math.Min(m_crDirtyRange.cpMax, m_crDirtyRange.cpMin);
							}

							cRightFinger = iStartPos - 1;
						}
					}
				}

				// A remaining range that does not touch the selection is collapsed to the caret
				// end.
				if(! RangesIntersect(crCurSel, m_crDirtyRange))
				{
					m_crDirtyRange.cpMin = m_crDirtyRange.cpMax = crCurSel.cpMax;
				}
			}

			TraceTopics.Interactions.note("Done Checking Dirty Range, new dirty range is {}-{}", m_crDirtyRange.cpMin, m_crDirtyRange.cpMax);
        }

        /// <summary>
        /// Builds one path from the zigzags of every Misspelled entry and draws it in red onto the
        /// window after the base paint; the zigzag's y comes from the start point's line plus the
        /// font height minus 2.
        /// </summary>
        private void OnSquigglyPostPaint()
        {
            if (m_bTerminated)
            {
                return;
            }

			int cyText = this.Font.Height;

			// go through each result
			GraphicsPath graphicsPath = new GraphicsPath();

			try
			{
				foreach (MISSPELLING misspell in m_vecMisspellings)
				{
					if (misspell.eStatus == MISSPELLING.SpellStatus.eSpellStatusMisspelled)
					{
						Win32.POINTL pt1 = PosFromChar(misspell.iWordStart);
						Win32.POINTL pt2 = PosFromChar(misspell.iWordStart + misspell.iWordLen);
						pt2.y = pt1.y + cyText - 2;

						GraphicsPath path = MakeSquiggly(pt1, pt2);
						if (path.PathData.Points.Length > 0)
						{
							graphicsPath.AddPath(path, false);
						}
					}
				}

				// Paint
				using (Graphics graphics = Graphics.FromHwnd(this.Handle))
				{
					graphics.DrawPath(Pens.Red, graphicsPath);
				}
			}
			catch (Exception e)
			{
				TraceTopics.Interactions.exception(e);
			}
		}

		/// <summary>
		/// Zigzag between the two x positions in 2-pixel steps, alternating between ptEnd.y + 2 and
		/// ptEnd.y. From x 10 to 16 it draws 10 to 12, 12 to 14 and 14 to 16. A span narrower than
		/// 2 pixels gives an empty path, which the caller skips.
		/// </summary>
		private GraphicsPath MakeSquiggly(Win32.POINTL ptStart, Win32.POINTL ptEnd)
		{
			int yStart = 2;

			// Make starting point
			Win32.POINTL ptCur;
			ptCur = new Win32.POINTL();
			ptCur.x = ptStart.x; 
			ptCur.y = ptEnd.y;

			GraphicsPath graphicsPath = new GraphicsPath();

			// Generate render path
			for (int x = ptStart.x + 2; x <= ptEnd.x; x+=2)
			{
				graphicsPath.AddLine((int)ptCur.x, (int)ptCur.y, x, ptEnd.y + yStart);

				ptCur.x = x;
				ptCur.y = ptEnd.y + yStart;
				yStart = yStart == 2 ? 0 : 2;
			}

			return graphicsPath;
		}

        public void richTextEvent_KeyUp(
            int nVirtKey
            )
        {
            // GetKeyState is negative while Shift is held, so only an Insert released without
            // Shift toggles the mode.
            if (Win32.VK_INSERT == nVirtKey && Win32.GetKeyState(Win32.VK_SHIFT) >= 0)
            {
                m_bOverwriteMode = !m_bOverwriteMode;
				TraceTopics.Interactions.verbose("WM_KEYUP: we're now in {} mode", m_bOverwriteMode?"OVERWRITE":"INSERT");
            }
        }
    }
}
