/*
 * Displays one FAQ question-and-answer result as a row that can be selected and expanded inside a
 * QueryResultsControl. Constructing with an entry, or setting FAQEntry, fills the question and
 * answer labels. Clicks and double-clicks on the control or its labels either select the row or
 * toggle its answer. ResultsExpanded drives UpdateResults, which shows or hides the answer, swaps
 * the arrow image and calls CalcSize to set the row's height from its labels. Selection is shared
 * with the owning results control through its ActiveQAResult, so selecting one row clears the
 * previous one. Methods that touch controls re-post themselves to the UI thread with BeginInvoke
 * when called from another thread.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using PELMEDEX.IceLib.Interactions;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.eFAQ
{
	public partial class QAResult : UserControl
	{
        /// <summary>
        /// Pixel paddings used by CalcSize: 10 around the labels inside the background panel, 4
        /// between the question and the answer, and 2 below the answer.
        /// </summary>
        private const int CALCSIZE_PANELBKGD_PADDING = 10;
        private const int CALCSIZE_QUESTIONY_PADDING = 4;
        private const int CALCSIZE_GROWLABELY_PADDING = 2;
        private const int RESIZE_PANELBKGD_XMARGIN = 6;

        private eFAQInteractionFormType _interactionType;
        #region Properties
        public eFAQInteractionFormType InteractionType
        {
            get { return this._interactionType; }
            set { this._interactionType = value; }
        }

        /// <summary>
        /// Set while CalcSize runs, so the Resize it raises by changing Height doesn't call
        /// CalcSize again.
        /// </summary>
        private bool _calculatingSize;
        private bool _resultsExpanded;
        public bool ResultsExpanded
        {
            get { return this._resultsExpanded; }
            set 
            {
                // Only a real change calls UpdateResults. Because the field starts false, setting
                // false on a new row does nothing until Load calls UpdateResults.
                if (this._resultsExpanded != value)
                {
                    this._resultsExpanded = value; 
                    this.UpdateResults(); 
                }
            }
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return this._isSelected; }
            set
            {
                // The highlight is refreshed on every set, even when the value is unchanged.
                this._isSelected = value;
                this.SelectResult();
            }
        }

        private eFAQObject _FAQEntry;
        private QueryResultsControl _resultsControl;
        public QueryResultsControl ResultsControl
        {
            get { return this._resultsControl; }
            set { this._resultsControl = value; }
        }

        public eFAQObject FAQEntry
        {
            get { return this._FAQEntry; }
            set 
            {
                // Every assignment refreshes the labels, including assigning null, which switches
                // the row to the no-entries text.
                this._FAQEntry = value;
                this.UpdateEntry();
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Used for the no-entries placeholder row. With no FAQEntry, UpdateEntry shows the
        /// no-entries text and hides the answer and the arrow.
        /// </summary>
        public QAResult()
        {
            this.InitializeComponent();
            this._interactionType = eFAQInteractionFormType.Generic;

            this._labelSelectBkGd.Visible = false;
            this.UpdateEntry();
        }

        public QAResult(eFAQObject entry, eFAQInteractionFormType type)
        {
            this.InitializeComponent();
            this.SuspendLayout();

            this._interactionType = type;
            // Assigns the field rather than the FAQEntry property; the explicit UpdateEntry call
            // below does the refresh that the setter would have done.
            this._FAQEntry = entry;
            this.UpdateEntry();


            this._labelSelectBkGd.Visible = false;

            this.ResumeLayout(false);
        }
        #endregion

        #region UI Interaction
        /// <summary>
        /// Shows the highlight label only on rows that have an entry, so a placeholder row is never
        /// highlighted whatever IsSelected holds.
        /// </summary>
        private void SelectResult()
        {
            if (this.InvokeRequired)
            {
                TraceTopics.eFAQ.always("InvokeRequired - invoking QAResult.SelectResult()");
                // BeginInvoke re-runs this method on the UI thread and returns at once, so the
                // caller doesn't wait for the change.
                this.BeginInvoke(new MethodInvoker(this.SelectResult));
                return;
            }

            if (this._FAQEntry == null)
            {
                if (this._labelSelectBkGd.Visible == true)
                {
                    this._labelSelectBkGd.Visible = false;
                }
                return;
            }
            this._labelSelectBkGd.Visible = this._isSelected;
        }


        /// <summary>
        /// When FAQEntry and its inner Entry are both present, the answer always starts hidden and
        /// UpdateResults later decides its visibility. If FAQEntry is set but Entry is null, the
        /// labels keep their previous text.
        /// </summary>
        private void UpdateEntry()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    TraceTopics.eFAQ.always("InvokeRequired - invoking QAResult.UpdateEntry()");
                    this.BeginInvoke(new MethodInvoker(this.UpdateEntry));
                    return;
                }

                if (this._FAQEntry == null)
                {
                    TraceTopics.eFAQ.note("QAResult.UpdateEntry - _FAQEntry is null; set QUERY_NO_ENTRIES text");
                    this._growLabelQuestion.Text = eFAQStrings.QUERY_NO_ENTRIES;
                    this._growLabelAnswer.Visible = false;
                    this._lbExpand.Visible = false;
                    return;
                }
                if (_FAQEntry.Entry != null)
                {
                    this._growLabelQuestion.Text = this._FAQEntry.Entry.QuestionAsPlainText;
                    this._growLabelQuestion.IsQuestion = true;
                    // Gives each label a reference back to this row.
                    this._growLabelQuestion.QAResult = this;

                    this._growLabelAnswer.Text = this._FAQEntry.Entry.AnswerAsPlainText;
                    this._growLabelAnswer.IsQuestion = false;
                    this._growLabelAnswer.QAResult = this;
                    this._growLabelAnswer.Visible = false;

                    this._lbExpand.Visible = true;

                }
            }
            catch (Exception e)
            {
                TraceTopics.eFAQ.exception(e, "QAResult.UpdateEntry() threw an exception");
            }

        }

        private void QAResult_Click(object sender, EventArgs e)
        {
            this.UpdateActiveResult();
        }

        /// <summary>
        /// Makes this row the owner's ActiveQAResult, deselecting the previously active row first
        /// and then selecting this one. Nothing happens for the placeholder row, or before
        /// ResultsControl has been set.
        /// </summary>
        private void UpdateActiveResult()
        {
            try
            {
                if (InvokeRequired)
                {
                    TraceTopics.eFAQ.always("InvokeRequired - invoking QAResult.UpdateActiveResult()");
                    MethodInvoker mi = UpdateActiveResult;
                    BeginInvoke(mi);
                    return;
                }

                if (this._resultsControl != null && this._IsNoResult == false)
                {
                    if (this._resultsControl.ActiveQAResult != null)
                    {
                        this._resultsControl.ActiveQAResult.IsSelected = false;
                    }

                    this._resultsControl.ActiveQAResult = this;
                    this._resultsControl.ActiveQAResult.IsSelected = true;
                }
            }
            catch (Exception e)
            {
                TraceTopics.eFAQ.exception(e, "QAResult.UpdateActiveResult() threw an exception");
            }
        }
        #endregion

        #region Resize
        private void QAResult_Resize(object sender, EventArgs e)
        {
            try
            {
                // Widths follow the control first, so that CalcSize measures the labels against
                // the new panel width. Heights are set afterwards, because CalcSize changes
                // this.Height. The highlight label always spans the whole control, while the panel
                // is kept 6 pixels smaller in each direction.
                this._panelBackground.Width = (this.Width - 6);
                this._labelSelectBkGd.Width = this.Width;

                if (!this._calculatingSize) { this.CalcSize(); }

                // set back, select the entire control (when selected) as it looks better than just one 
                this._panelBackground.Height = this.Height - 6;
                this._labelSelectBkGd.Height = this.Height;
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "QAResult.QAResult_Resize() threw an exception");
            }


        }

        /// <summary>
        /// Example: with the question at Y=5 and 20 high, the height is 5+20+10 = 35. With a
        /// visible answer 40 high, the answer moves to Y = 5+20+4 = 29 and the height becomes
        /// 35+40+2 = 77.
        /// </summary>
        private void CalcSize()
        {
            this._calculatingSize = true;
            try
            {
                int newHeight;
                // The question gets the width from the panel's left edge plus 10 up to the expand
                // arrow's left edge.
                this._growLabelQuestion.LabelWidth = this._lbExpand.Left - (this._panelBackground.Left + CALCSIZE_PANELBKGD_PADDING);

                newHeight = _growLabelQuestion.Location.Y + this._growLabelQuestion.Height + CALCSIZE_PANELBKGD_PADDING;

                if (this._growLabelAnswer.Visible)
                {
                    // The answer's width is the panel width less the panel's left edge, the
                    // answer's own left edge and 10.
                    this._growLabelAnswer.LabelWidth = this._panelBackground.Width - (this._panelBackground.Left + this._growLabelAnswer.Left + CALCSIZE_PANELBKGD_PADDING);
                    int yLoc = _growLabelQuestion.Location.Y + this._growLabelQuestion.Height + CALCSIZE_QUESTIONY_PADDING;
                    this._growLabelAnswer.Location = new Point(this._growLabelAnswer.Location.X, yLoc);

                    newHeight += this._growLabelAnswer.Height + CALCSIZE_GROWLABELY_PADDING;
                }
                // Setting Height raises Resize; the flag set above stops that from re-entering
                // this method.
                this.Height = newHeight;
            }
            finally
            {
                this._calculatingSize = false;
            }
        }

        private void QAResult_Load(object sender, EventArgs e)
        {
            // Applies the current expanded state and computes the height when the row is first
            // loaded.
            this.UpdateResults();
            this.CalcSize();
        }

        #endregion

        #region Utility
        /// <summary>
        /// A typed delegate is needed so that the menu argument can be passed through BeginInvoke.
        /// </summary>
        private delegate void SetContextMenuDel(ContextMenuStrip menuContext);
        public void SetContextMenu(ContextMenuStrip menuContext)
        {
            if (this.InvokeRequired)
            {
                TraceTopics.eFAQ.always("InvokeRequired - invoking QAResult.SetContextMenu()");
                this.BeginInvoke(new SetContextMenuDel(SetContextMenu), menuContext);
                return;
            }
            this.ContextMenuStrip = menuContext;
            // The labels get the same menu as the row itself, so right-clicking on either label
            // shows it.
            this._growLabelQuestion.ContextMenuStrip = menuContext;
            this._growLabelAnswer.ContextMenuStrip = menuContext;
        }
        #endregion

        private void QAResult_MouseDown(object sender, MouseEventArgs e)
        {
            // A mouse press selects the row as well, in addition to Click.
            this.UpdateActiveResult();
        }

        private void UpdateResults()
        {
            
            if (InvokeRequired)
            {
                TraceTopics.eFAQ.always("InvokeRequired - Invoking QAResults.UpdateResults()...");
                MethodInvoker refreshResults = UpdateResults;
                BeginInvoke(refreshResults);
                return;
            }

            try
            {
                this._growLabelAnswer.Visible = this._resultsExpanded;

                if (this._resultsExpanded)
                {
                    // In the designer's image list, index 0 is keyed up_arrow.bmp (shown when
                    // expanded) and index 1 down_arrow.bmp (shown when collapsed).
                    this._lbExpand.ImageIndex = 0;
                }
                else
                {
                    this._lbExpand.ImageIndex = 1;
                }

                this.CalcSize();
            }
            catch (Exception e)
            {
                TraceTopics.eFAQ.exception(e, "QAResult.UpdateResults");
            }
        }

        private void lbExpand_Click(object sender, EventArgs e)
        {
            this.ExpandResults();
        }

        private void QAResult_DoubleClick(object sender, EventArgs e)
        {
            this.ExpandResults();
        }

        /// <summary>
        /// Toggles the field directly, bypassing the ResultsExpanded setter, then calls
        /// UpdateResults itself and makes this row the active one. The placeholder row can't be
        /// expanded.
        /// </summary>
        private void ExpandResults()
        {
            try
            {
                if (this._IsNoResult) {return;}

                this._resultsExpanded = !this._resultsExpanded;

                //We are going to focus on the text control so that when you just do the mouse click
                //the selection disappears like it would with all the normal controls.  
                if (this._resultsExpanded == false && this._growLabelAnswer.SelectedText != null)
                {
                    this._lbExpand.Focus();
                }

                this.UpdateResults();
                this.UpdateActiveResult();
            }
            catch (Exception exc)
            {
                TraceTopics.eFAQ.exception(exc, "QAResult.ExpandResults");
            }
        }
        /// <summary>
        /// Marks the no-entries placeholder row; such a row ignores both expanding and selection.
        /// </summary>
        private bool _IsNoResult = false;
        public bool IsNoResult
        {
            get { return this._IsNoResult; }
            set { this._IsNoResult = value; }
        }
	}
}
