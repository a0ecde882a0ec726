/*
 * Hosts the FAQ result rows in a flow panel and orders them by grade. Callers clear with
 * ResetQAResult, then add entries with AddQAResult, which only builds QAResult rows and files them
 * in a grade-keyed dictionary. ProcessResults then places those rows in the panel, highest grade
 * first. AddNoneQAResult shows a single placeholder row instead. The panel's client width sets
 * every row's width, and ActiveQAResult holds the row that the rows themselves mark as selected.
 * Public methods re-post themselves to the UI thread with BeginInvoke when needed.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

using PELMEDEX.ThinClient.Common;
using PELMEDEX.IceLib.Interactions;

namespace PELMEDEX.ThinClient.eFAQ
{
    public partial class QueryResultsControl : UserControl
    {
        /// <summary>
        /// Rows are made this much narrower than the panel's client width; for example, a client
        /// width of 300 gives rows 294 wide.
        /// </summary>
        private const int FLOWWIDTH_OFFSET = 6;
        private QAResult _qaResultActive;
        public QAResult ActiveQAResult
        {
            get { return this._qaResultActive; }
            set { this._qaResultActive = value; }
        }

        private eFAQInteractionFormType _interactionType;
        public eFAQInteractionFormType InteractionType
        {
            get { return this._interactionType; }
            set { this._interactionType = value; }
        }

        /// <summary>
        /// The last client width that was handled. The value -1 means none has been handled yet, so
        /// the first size change always resizes the rows.
        /// </summary>
        private int _flowlayoutOldClientWidth = -1;
        #region Sorting Members

        /// <summary>
        /// The comparer reverses the usual order, so iteration yields the highest grade first: keys
        /// 0.5, 0.9 and 0.7 come out as 0.9, 0.7, 0.5. Rows with an equal grade share one list,
        /// kept in insertion order.
        /// </summary>
        private SortedDictionary<Double, List<QAResult>> _sortedQAResults
            = new SortedDictionary<Double, List<QAResult>>(Comparer<Double>.Create((a, b) => b.CompareTo(a))); // best grade first

        #endregion
        public QueryResultsControl()
        {
            InitializeComponent();
            
        }

        #region Public Methods

        /// <summary>
        /// Counts only the rows currently in the panel. Rows that were added but not yet processed
        /// aren't counted, and the placeholder row counts as one.
        /// </summary>
        public Int32 NumberQAResults
        {
            get { return this._flowLayoutPanel.Controls.Count; }
        }

        /// <summary>
        /// Removes and disposes every row in the panel, then empties the grade dictionary so that
        /// the next AddQAResult calls start from nothing.
        /// </summary>
        public void ResetQAResult()
        {
            if (this.InvokeRequired)
            {
                TraceTopics.eFAQ.status("InvokeRequired - invoking QueryResultsControl.ResetQAResult()");
                this.BeginInvoke(new MethodInvoker(this.ResetQAResult));
                return;
            }
            try
            {
                using (new ControlRedrawLock(this))
                {
                    // The children are copied first because disposing a control removes it from
                    // its parent's collection, which would change that collection during
                    // enumeration.
                    List<Control> removedControls = new List<Control>();
                    foreach (Control removedControl in this._flowLayoutPanel.Controls)
                    {
                        removedControls.Add(removedControl);
                    }
                    this._flowLayoutPanel.Controls.Clear();
                    foreach (Control removedControl in removedControls)
                    {
                        removedControl.Dispose();
                    }
                }

                this._sortedQAResults.Clear();
            }
            catch (Exception exc)
            {
                TraceTopics.eFAQ.exception(exc, "QueryResultsControl.ResetQAResult()");
            }
        }

        private delegate void AddQAResultDel(eFAQObject qaResult, Boolean expanded);

        public void AddQAResult(eFAQObject eFAQObj, Boolean expanded)
        {
            using (TraceTopics.eFAQ.scope())
            {
                // The null check runs before the thread check, so a null entry is dropped on any
                // thread.
                if (eFAQObj == null)
                {
                    TraceTopics.eFAQ.note("eFAQObj is null; returning");
                    return;
                }
                if (this.InvokeRequired)
                {
                    TraceTopics.eFAQ.status("InvokeRequired - invoking AddQAResult()...");
                    AddQAResultDel addQAResult = new AddQAResultDel(this.AddQAResult);
                    this.BeginInvoke(addQAResult, eFAQObj, expanded);
                    return;
                }

                try
                {
                    QAResult curQAResult = new QAResult(eFAQObj, this._interactionType);

                    // New rows start collapsed. Setting true runs UpdateResults now, while setting
                    // false changes nothing until the row loads.
                    curQAResult.ResultsExpanded = expanded;
                    // add
                    List<QAResult> anyQAResultsWithGrade;
                    // If the entry's Entry is null, reading Grade throws; the catch below logs the
                    // exception and the row is not stored.
                    bool ret = this._sortedQAResults.TryGetValue(curQAResult.FAQEntry.Entry.Grade, out anyQAResultsWithGrade);
                    if (ret == false)
                    {
                        // no such list so create it
                        anyQAResultsWithGrade = new List<QAResult>();
                        this._sortedQAResults.Add(curQAResult.FAQEntry.Entry.Grade, anyQAResultsWithGrade);
                    }
                    TraceTopics.eFAQ.note("Adding result into listResults Server-{} Grade-{} Id-{} Question-{}",
                        curQAResult.FAQEntry.Server.Name,
                        curQAResult.FAQEntry.Entry.Grade,
                        curQAResult.FAQEntry.Entry.Id,
                        curQAResult.FAQEntry.Entry.QuestionAsPlainText);
                    anyQAResultsWithGrade.Add(curQAResult);
                }
                catch (Exception exc)
                {
                    TraceTopics.eFAQ.exception(exc, "QueryResultsControl.AddQAResult()");
                }
            }
        }


        /// <summary>
        /// Adds a QAResult UserControl that shows the no-entries text
        /// </summary>
        public void AddNoneQAResult()
        {
            if (this.InvokeRequired)
            {
                TraceTopics.eFAQ.status("InvokeRequired - invoking QueryResultsControl.AddQAResult()");
                this.BeginInvoke(new MethodInvoker(this.AddNoneQAResult));
                return;
            }


            try
            {
                QAResult noneQAResult = new QAResult();
                noneQAResult.IsNoResult = true;

                // Rows already in the panel are removed from it but remain in the grade
                // dictionary.
                if (this._flowLayoutPanel.Controls.Count > 0)
                {
                    this._flowLayoutPanel.Controls.Clear();
                }

                // The width is at least 1 even when the panel is narrower than the 6-pixel offset;
                // for example, a client width of 4 gives 1.
                noneQAResult.Width = Math.Max(this._flowLayoutPanel.ClientSize.Width - FLOWWIDTH_OFFSET, 1); 
                // Linking the placeholder lets its clicks reach UpdateActiveResult, which then
                // skips it because IsNoResult is set.
                noneQAResult.ResultsControl = this;

                this._flowLayoutPanel.Controls.Add(noneQAResult);
            }
            catch (Exception exc)
            {
                TraceTopics.eFAQ.exception(exc, "QueryResultsControl.AddQAResult()");
            }
        }


        private void flowLayoutPanel_ClientSizeChanged(object sender, EventArgs e)
        {
            
            // Only width changes resize the rows; changes to height alone are ignored.
            if (_flowlayoutOldClientWidth == -1 || _flowlayoutOldClientWidth != this._flowLayoutPanel.ClientSize.Width)
            {
                _flowlayoutOldClientWidth = this._flowLayoutPanel.ClientSize.Width;
            
	            using (new ControlRedrawLock(this))
	            {
                    try
                    {
                        // The cast assumes every child is a QAResult. Any other control would
                        // throw, the exception would be logged, and the later rows would be left
                        // unsized.
                        foreach (QAResult item in this._flowLayoutPanel.Controls)
                        {
                            item.Width = Math.Max(this._flowLayoutPanel.ClientSize.Width - FLOWWIDTH_OFFSET, 1);
                        }
                    }
                    catch (Exception exc)
                    {
                        TraceTopics.eFAQ.exception(exc, "QueryResultsControl._flowLayoutPanel_ClientSizeChanged()");
                    }
	            }
            }
        }

        private delegate void ExpandResultsDel(Boolean expandAll);

        public void ExpandResults(Boolean expandAll)
        {
            if (this.InvokeRequired)
            {
                TraceTopics.eFAQ.status("InvokeRequired - Invoking QueryResultsControl.ExpandResults()...");
                ExpandResultsDel expandU = new ExpandResultsDel(this.ExpandResults);
                this.BeginInvoke(expandU, expandAll);
                return;
            }
            using (new ControlRedrawLock(this))
            {
                try
                {
                    foreach (QAResult item in this._flowLayoutPanel.Controls)
                    {
                        // Each row's setter acts only when that row's expanded state actually
                        // changes.
                        item.ResultsExpanded = expandAll;
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.eFAQ.exception(exc, "QueryResultsControl.ExpandResults threw an exception");
                }
            }
        }


        #endregion

        #region Result Processing

        /// <summary>
        /// Rebuilds the panel from the grade dictionary. It clears the panel, then adds each row
        /// highest grade first, sizing it, passing on this control's context menu and linking it
        /// back here. The dictionary keeps its rows, so calling this again re-adds the same rows.
        /// </summary>
        public void ProcessResults()
        {
            if (this.InvokeRequired)
            {
                TraceTopics.eFAQ.always("InvokeRequired - invoking QueryResultsControl.ProcessResults()...");

                this.BeginInvoke(new MethodInvoker(this.ProcessResults));
                return;
            }
            using (TraceTopics.eFAQ.scope())
            {
                try
                {
                    using (new ControlRedrawLock(this))
                    {
                        if (this._flowLayoutPanel.Controls.Count > 0)
                        {
                            TraceTopics.eFAQ.always("Clearing out previous results in _flowLayoutPanel");
                            this._flowLayoutPanel.Controls.Clear();
                        }

                        foreach (KeyValuePair<Double, List<QAResult>> kvp in this._sortedQAResults)
                        {
                            foreach (QAResult existingResult in kvp.Value)
                            {
                                // Setting Width raises the row's Resize, which recomputes its
                                // height from the new label widths.
                                existingResult.Width = Math.Max(this._flowLayoutPanel.ClientSize.Width - FLOWWIDTH_OFFSET, 0);
                                // Rows take whatever ContextMenuStrip this control has at
                                // processing time; a later change to it isn't passed on.
                                existingResult.SetContextMenu(this.ContextMenuStrip);
                                existingResult.ResultsControl = this;

                                TraceTopics.eFAQ.note("Adding QAResult Server-{} Grade-{} Id-{} Question-{}",
                                    existingResult.FAQEntry.Server.Name,
                                    existingResult.FAQEntry.Entry.Grade,
                                    existingResult.FAQEntry.Entry.Id,
                                    existingResult.FAQEntry.Entry.QuestionAsPlainText);
                                this._flowLayoutPanel.Controls.Add(existingResult);
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.eFAQ.exception(exc, "QueryResultsControl.ProcessResults threw an exception");
                }
            }
        }

        #endregion
    }
}
