/*
 * A window that counts a log's errors, warnings and notes per fixed time slice (a virtual bucket)
 * on a background thread and shows them through the nested BarGraph, with several buckets per bar.
 * Assigning settings normalizes the time range to bucket boundaries, sizes and zeroes
 * m_virtualBuckets, increments the schema number and starts LogWorkerThread. That thread posts
 * batches of finished buckets back with BeginInvoke, and the handlers drop any batch with an old
 * schema number. Split/join, zoom and scroll only regroup or reposition the loaded counts, while a
 * new time range or bucket size reloads. Graph selections can be sent to the owning LogWindow as
 * time-range filters.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace PELMEDEX.LogViewer
{
    public partial class histogram_window : System.Windows.Forms.Form
    {
        /// <summary>
        /// Current settings. The settings setter and the settings dialog replace the whole object,
        /// while zoom, split/join and the show toggles change it in place.
        /// </summary>
        HistogramSettings m_settings;    //this histogram's settyings
        /// <summary>
        /// The 30 y-axis labels made by CreateVertialAxisLabels, ordered from the bottom;
        /// RelabelVerticalAxis rewrites their text.
        /// </summary>
        List<System.Windows.Forms.Control> m_verticalAxisLabels = new List<System.Windows.Forms.Control>();
        /// <summary>
        /// One entry per bucket from startTimeBar to stopTimeBar. It is written only on the UI
        /// thread, by CalculateNumberOfBuckets, this_OnHistUpdateCounts and
        /// this_OnHistLoadingFinished, and BarGraph reads it on every paint.
        /// </summary>
        List<BucketData> m_virtualBuckets = new List<BucketData>();
        /// <summary>
        /// Number of buckets summed into one bar. CalculateNumberOfBuckets, split/join and the
        /// settings dialog recompute it as millisecondsPerBar / virtualBucketTimeInMs, with a
        /// minimum of 1.
        /// </summary>
        uint m_numberOfBucketsPerBar = 0xFFFFFFFE;
        Thread m_WorkThread;
        WorkerThreadParams m_WorkThreadParams = new WorkerThreadParams();
        /// <summary>
        /// Left plot margin in BarGraph pixels; every bar-to-pixel conversion adds it, and the tick
        /// marks and left scroll arrow live in it.
        /// </summary>
        private const int LEFT_PIXEL_BOUNDRY = 11;
        /// <summary>
        /// Right plot margin, holding the right scroll arrow; the plot width is the client width
        /// minus both margins.
        /// </summary>
        private const int RIGHT_PIXEL_BOUNDRY = 8;
        /// <summary>
        /// Virtual plot width as a multiple of the visible plot width; 1.0 means the whole range
        /// fits and the scroll bar is disabled.
        /// </summary>
        private double m_zoomFactor = 1.0;
        /// <summary>
        /// Pixels of the virtual plot scrolled off the left edge; it follows the scroll bar's
        /// value.
        /// </summary>
        private int m_zoomPixelOffset = 0;
        /// <summary>
        /// Set through OwnerLogWindow; used for navigation, filters and unlinking when the window
        /// closes.
        /// </summary>
        private LogWindow m_OwnerLogWindow;
        /// <summary>
        /// Time-zone offsets copied from the owning log window when it is attached;
        /// NewTimeZoneSetting chooses between them and UTC.
        /// </summary>
        private int m_MyTimeZoneOffset;
        private int m_LogTimeZoneOffset;
        /// <summary>
        /// Timestamps and the normalized bounds are in nanoseconds, while bucket and bar sizes are
        /// in milliseconds.
        /// </summary>
        private const ulong NS_IN_ONE_MS = 1000000;    //10^6
        private const ulong NS_IN_ONE_HR = 3600000000000;   //10^9 * 60 *60

        private IContainer components;
        private HScrollBar hScrollBar1;
        private Panel panelMain;
        private BarGraph barGraph;
        private VerticalLabel labelYAxis;
        private Button buttonVertZoomIn;
        private Button buttonVertZoomOut;
        private Label labelTime1;
        private Label labelTime0;
        private Button buttonHorzZoomIn;
        private Button buttonHorzZoomOut;
        private Label label1;
        private PictureBox loadingSpinner;
        private Button buttonSplitBars;
        private Button buttonJoinBars;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripSeparator viewTypeSeparator;
        private ToolStripMenuItem viewNotesToolStripMenuItem;
        private ToolStripMenuItem viewErrorsToolStripMenuItem;
        private ToolStripMenuItem viewWarningsToolStripMenuItem;
        private ToolStripSeparator viewSplitSeparator;
        private ToolStripMenuItem viewSplitBarsToolStripMenuItem;
        private ToolStripMenuItem viewJoinBarsToolStripMenuItem;
        private ToolStripMenuItem histogramToolStripMenuItem;
        private ToolStripMenuItem histogramSettingsToolStripMenuItem;
        private ToolStripMenuItem histogramFitVertAxisToolStripMenuItem;
        private ToolStripSeparator beforeRangeSetSeparator;
        private ToolStripMenuItem histogramAddTimeRangeFilter;
        private ToolStripMenuItem histogramAddTimeRangeTypeFilter;
        private ToolStripSeparator beforeCancelSeparator;
        private ToolStripMenuItem histogramCancelProcessing;
        private ToolStripMenuItem histogramRestartProcessing;

        /// <summary>
        /// Builds the designer controls, attaches the graph to this window, creates the axis labels
        /// and the context menu, and wires the handlers. The loader does not start here: that waits
        /// until settings are assigned and the window handle exists.
        /// </summary>
        public histogram_window()
        {
            InitializeComponent();

            // The graph needs its owner before anything paints.
            barGraph.OwnerHistogram = this;
            m_settings = null;
            CreateVertialAxisLabels();
            CreateContextMenu();
            this.panelMain.Resize += new EventHandler(this_Resize);
            this.FormClosed += new FormClosedEventHandler(histogram_window_FormClosed);
            // ContextMenuStrip is created by CreateContextMenu above, so its Opening event can be
            // hooked only after that call.
            this.ContextMenuStrip.Opening += new CancelEventHandler(ContextMenu_Opening);
            this.HandleCreated += new EventHandler(histogram_window_HandleCreated);
            // Events raised by the worker through BeginInvoke, so these handlers run on the UI
            // thread.
            m_HistUpdateCounts2 += new HistUpdateCounts2Handler(this_OnHistUpdateCounts2);
            m_HistDisplayString += new HistDisplayStringHandler(this_OnHistDisplayString);
            m_HistLoadingFinished += new HistLoadingFinishedHandler(this_OnHistLoadingFinished);

            this.buttonVertZoomIn.Click += new EventHandler(buttonVertZoomIn_Click);
            this.buttonVertZoomOut.Click += new EventHandler(buttonVertZoomOut_Click);
            this.buttonHorzZoomIn.Click += new EventHandler(buttonHorzZoomIn_Click);
            this.buttonHorzZoomOut.Click += new EventHandler(buttonHorzZoomOut_Click);
            this.buttonSplitBars.Click += new EventHandler(buttonSplitBars_Click);
            this.buttonJoinBars.Click += new EventHandler(buttonJoinBars_Click);
            this.hScrollBar1.Scroll += new ScrollEventHandler(hScrollBar1_Scroll);

            // Scrolling stays disabled until the first horizontal zoom.
            this.hScrollBar1.Enabled = false;
            this.loadingSpinner.Visible = false;

            this.viewToolStripMenuItem.DropDownOpening += new EventHandler(viewToolStripMenuItem_DropDownOpening);

            this.viewNotesToolStripMenuItem.Click += new EventHandler(contextMenu_OnToggleShowNotes);
            this.viewErrorsToolStripMenuItem.Click += new EventHandler(contextMenu_OnToggleShowErrors);
            this.viewWarningsToolStripMenuItem.Click += new EventHandler(contextMenu_OnToggleShowWarnings);
            this.histogramSettingsToolStripMenuItem.Click += new EventHandler(contextMenu_OnHistogramSettings);
            this.histogramFitVertAxisToolStripMenuItem.Click += new EventHandler(contextMenu_OnRecalibrateVerticalAxis);
            this.viewSplitBarsToolStripMenuItem.Click += new EventHandler(buttonSplitBars_Click);
            this.viewJoinBarsToolStripMenuItem.Click += new EventHandler(buttonJoinBars_Click);
            this.histogramAddTimeRangeFilter.Click += new EventHandler(histogramAddTimeRangeFilter_Click);
            this.histogramAddTimeRangeTypeFilter.Click += new EventHandler(histogramAddTimeRangeTypeFilter_Click);
            this.histogramCancelProcessing.Click += new EventHandler(histogramCancelProcessing_Click);
            this.histogramRestartProcessing.Click += new EventHandler(histogramRestartProcessing_Click);
        }

        /// <summary>
        /// Assigning settings titles the window, normalizes the times, resets zoom, cancels any
        /// running load, resizes and zeroes the buckets and starts a new loader thread. Errors,
        /// including a null value, are reported through LogWindow.ShowStandardException.
        /// </summary>
        public HistogramSettings settings
        {
            get
            {
                return m_settings;
            }
            set
            {
                try
                {
                    m_settings = value;
                    // Without its own window title, the window shows a fixed prefix with the log
                    // title.
                    if (m_settings.windowTitle == null || m_settings.windowTitle == string.Empty)
                    {
                        this.Text = string.Format("PELMEDEX Histogram - {0}", m_settings.logTitle);
                    }
                    else
                    {
                        this.Text = string.Format("{1} - {0}", m_settings.logTitle, m_settings.windowTitle);
                    }

                    // The start is floored and the stop ceiled to whole buckets, so every bucket
                    // covers a full slice.
                    NormalizeTimeSettingsToResolutionOfVirtualBucketSize (m_settings);
                    // Bar length is at least one bucket, then rounded up to a whole number of
                    // buckets: with 100 ms buckets, 50 becomes 100 and 250 becomes 300.
                    m_settings.millisecondsPerBar = Math.Max (m_settings.millisecondsPerBar, (long)m_settings.virtualBucketTimeInMs);
                    m_settings.millisecondsPerBar = (long)(Math.Ceiling (m_settings.millisecondsPerBar / (double)(m_settings.virtualBucketTimeInMs)) * m_settings.virtualBucketTimeInMs);

                    m_zoomFactor = 1.0;
                    m_zoomPixelOffset = 0;
                    this.hScrollBar1.Enabled = false;
                    RelabelVerticalAxis();
                    this.barGraph.offsetFromUTC = m_settings.offsetFromUTC;
                    this.barGraph.Invalidate();
                    // Update paints immediately instead of waiting for the message loop, ahead of
                    // the cancel below, which can block the UI thread for seconds.
                    this.barGraph.Update();

                    // The old loader is stopped before the cancel flag is cleared, because both
                    // runs use the same ReaderControl.
                    cancel_histogram_loading_thread();
                    m_WorkThreadParams.readerControl.reset_cancel_operation();
                    CalculateNumberOfBuckets();
                    RelabelHorizontalAxis();

                    // New schema number: batches and the finish notice already queued by the
                    // previous thread carry the old number and are ignored.
                    m_WorkThreadParams.schemaNum++;
                    m_WorkThreadParams.logReader = m_settings.logReader;
                    m_WorkThreadParams.logFilterSpec = m_settings.filterSpec;
                    m_WorkThreadParams.normalizedStartTime = m_settings.startTimeBar;
                    m_WorkThreadParams.millisecondsPerVirtualBucket = m_settings.virtualBucketTimeInMs;

                    // The worker posts through BeginInvoke, which needs a window handle. Without
                    // one, the thread stays unstarted and histogram_window_HandleCreated starts
                    // it.
                    m_WorkThread = new Thread(LogWorkerThread);
                    if (this.IsHandleCreated)
                    {
                        m_WorkThread.Start();
                        // Sleep(0) gives up the rest of the time slice so the new thread can
                        // begin.
                        Thread.Sleep(0);
                    }

                    // The spinner stays visible until this_OnHistLoadingFinished runs for the
                    // current schema.
                    this.loadingSpinner.Visible = true;
                }
                catch (Exception ex)
                {
                    LogWindow.ShowStandardException(ex, "An error occurred while setting the histogram dimensions");
                }
            }
        }

        /// <summary>
        /// Attaching the log window also captures its time-zone offsets for later
        /// NewTimeZoneSetting calls.
        /// </summary>
        public LogWindow OwnerLogWindow
        { 
            get
            {
                return m_OwnerLogWindow;
            }
            set
            {
                m_OwnerLogWindow = value;
                if (m_OwnerLogWindow != null)
                {
                    m_MyTimeZoneOffset = m_OwnerLogWindow.MyTimeZoneOffset;
                    m_LogTimeZoneOffset = m_OwnerLogWindow.LogTimeZoneOffset;
                }
            }
        }

        /// <summary>
        /// Current graph height, or 277 when the graph does not exist.
        /// </summary>
        public int defaultGraphHeight
        {
            get
            {
                if (barGraph == null)
                {
                    return 277;
                }
                return this.barGraph.Height;
            }
        }

        /// <summary>
        /// Applies one bucket result from the worker on the UI thread. Results from another schema
        /// are dropped. A bucket number equal to the count is written to the last bucket, and
        /// larger ones are dropped. Values are copied field by field into the existing BucketData,
        /// so BarGraph's view of the list stays the same objects.
        /// </summary>
        private void this_OnHistUpdateCounts(object sender, int schemaNum, int BucketNum, BucketData data)
        {
            try
            {
                if (schemaNum != m_WorkThreadParams.schemaNum)
                {
                    return;
                }

                if (BucketNum >= m_virtualBuckets.Count)
                {
                    if (BucketNum == m_virtualBuckets.Count)
                    {
                        BucketNum = m_virtualBuckets.Count - 1;
                    }
                    else
                    {
                        return;
                    }
                }

                m_virtualBuckets[BucketNum].numErrors = data.numErrors;
                m_virtualBuckets[BucketNum].numWarnings = data.numWarnings;
                m_virtualBuckets[BucketNum].numNotes = data.numNotes;
                m_virtualBuckets[BucketNum].finalized = data.finalized;

                // A null sender stores the data without requesting a repaint.
                if (sender != null)
                {
                    this.barGraph.Invalidate();
                }
            }
            catch (Exception ex)
            {
                LogWindow.ShowStandardException(ex, "An error occurred while processing histogram data.");
            }
            return;
        }

        /// <summary>
        /// Applies a batch posted by the worker, refits the y-axis when auto-scaling is on, then
        /// repaints once.
        /// </summary>
        private void this_OnHistUpdateCounts2(object sender, List<NumberedBucketData> dataList)
        {
            foreach (NumberedBucketData nData in dataList)
            {
                this_OnHistUpdateCounts(sender, nData.schemaNum, nData.bucketNum, nData.data);
            }

            if (m_settings != null && m_settings.YAxisAutoScale)
            {
                contextMenu_OnRecalibrateVerticalAxis (null, new EventArgs());
            }

            barGraph.Invalidate(); 
            return;
        }

        /// <summary>
        /// Shows, on the UI thread, the message boxes the worker asks for.
        /// </summary>
        private void this_OnHistDisplayString(object sender, string message, MessageBoxIcon icon, MessageBoxButtons buttons)
        {
            System.Windows.Forms.MessageBox.Show(this, message, "PELMEDEX Log Histogram", buttons, icon);
        }

        /// <summary>
        /// Ends a load on the UI thread by hiding the spinner and marking trailing buckets
        /// finalized. It walks back from the end until it meets a bucket that is already finalized.
        /// The worker never sends buckets after its last message, so without this they would stay
        /// in the loading state. Notices from a replaced run are ignored by schema number.
        /// </summary>
        private void this_OnHistLoadingFinished(object sender, int schemaNum)
        {
            // This gets called when the LogWorkerThread is finished
            try
            {
                if (schemaNum != m_WorkThreadParams.schemaNum)
                {
                    return;
                }

                this.loadingSpinner.Visible = false;

                for (int iBucket = m_virtualBuckets.Count - 1; iBucket >= 0; iBucket--)
                {
                    BucketData data = m_virtualBuckets[iBucket];
                    if (data.finalized)
                    {
                        break;
                    }
                    data.finalized = true;
                }

                this.barGraph.Invalidate();
            }
            catch (Exception)
            {
                //swallow
            }
        }

        /// <summary>
        /// Syncs the View menu's check marks with the current show flags as the menu opens.
        /// </summary>
        internal void viewToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                if (m_settings != null)
                {
                    this.viewNotesToolStripMenuItem.Checked = m_settings.showNotes;
                    this.viewErrorsToolStripMenuItem.Checked = m_settings.showErrors;
                    this.viewWarningsToolStripMenuItem.Checked = m_settings.showWarnings;
                }
            }
            catch (Exception)
            {
                //swallow
            }
        }

        private void buttonVertZoomIn_Click(object sender, EventArgs e)
        {
            try
            {
                // Bars display about 40 bars in window, we'll do 40
                double maxValuePerBar = m_settings.YAxisMessagesPerPixel * 40.0;
                // Zooms in by a quarter on the count shown per 40-pixel label step, then rounds
                // down to a tidy step: hundreds above 1000, tens above 100, fives above 10,
                // otherwise ones. At 2.5 messages per pixel, 40 pixels show 100; 75% of that is
                // 75, already a multiple of 5, so the new scale is 75 / 40 = 1.875.
                double newMaxValuePerBar = maxValuePerBar * 0.75;
                if (newMaxValuePerBar > 1000)
                {
                    //hundreds
                    newMaxValuePerBar = ((int)(newMaxValuePerBar / 100)) * 100;
                }
                else if (newMaxValuePerBar > 100)
                {
                    //tens
                    newMaxValuePerBar = ((int)(newMaxValuePerBar / 10)) * 10;
                }
                else if (newMaxValuePerBar > 10)
                {
                    //fives
                    newMaxValuePerBar = ((int)(newMaxValuePerBar / 5)) * 5;
                }
                else
                {
                    //ones
                    newMaxValuePerBar = ((int)(newMaxValuePerBar / 1)) * 1;
                }
                
                // At least one message per 40 pixels, so the scale never reaches zero.
                newMaxValuePerBar = Math.Max (newMaxValuePerBar, 1);
                m_settings.YAxisMessagesPerPixel = newMaxValuePerBar / 40.0;
                RelabelVerticalAxis();
                this.barGraph.Invalidate();
            }
            catch (Exception ex)
            {
                LogWindow.ShowStandardException(ex, "An error occurred while zooming the vertical axis.");
            }
        }

        /// <summary>
        /// Inverse of zooming in, rounding up instead: 100 per 40 pixels becomes 133.3, rounded up
        /// to the next ten, 140, which is 3.5 messages per pixel.
        /// </summary>
        private void buttonVertZoomOut_Click(object sender, EventArgs e)
        {
            try
            {
                // Bars display about 40 bars in window, we'll do 40
                double maxValuePerBar = m_settings.YAxisMessagesPerPixel * 40.0;
                double newMaxValuePerBar = maxValuePerBar / 0.75;
                if (newMaxValuePerBar > 1000)
                {
                    //hundreds
                    newMaxValuePerBar = Math.Ceiling(newMaxValuePerBar / 100) * 100;
                }
                else if (newMaxValuePerBar > 100)
                {
                    //tens
                    newMaxValuePerBar = Math.Ceiling(newMaxValuePerBar / 10) * 10;
                }
                else if (newMaxValuePerBar > 10)
                {
                    //fives
                    newMaxValuePerBar = Math.Ceiling(newMaxValuePerBar / 5) * 5;
                }
                else
                {
                    //ones
                    newMaxValuePerBar = Math.Ceiling(newMaxValuePerBar / 1) * 1;
                }
                
                newMaxValuePerBar = Math.Max (newMaxValuePerBar, 1);
                m_settings.YAxisMessagesPerPixel = newMaxValuePerBar / 40.0;
                RelabelVerticalAxis();
                this.barGraph.Invalidate();
            }
            catch (Exception ex)
            {
                LogWindow.ShowStandardException(ex, "An error occurred while zooming the vertical axis.");
            }
        }

        /// <summary>
        /// Each click widens the virtual plot by one more visible width (zoom 1, 2, 3, ...), sets
        /// the scroll bar up in pixels of that virtual plot, then recomputes bar widths.
        /// </summary>
        private void buttonHorzZoomIn_Click(object sender, EventArgs e)
        {
            try
            {
                // Zoom in so many pixels are show for every pixel onscreen
                m_zoomFactor += 1.0;
                RelabelHorizontalAxis();
                this.hScrollBar1.Enabled = true;
                this.hScrollBar1.SmallChange = 10;
                this.hScrollBar1.LargeChange = 50;
                this.hScrollBar1.Minimum = 0;
                // At plot width 544, client width 563 and zoom 2, Maximum is 1088 - 563 + 50 =
                // 575, and the highest value a user can scroll to is Maximum - LargeChange + 1 =
                // 526.
                this.hScrollBar1.Maximum = (int)((barGraph.ClientSize.Width - LEFT_PIXEL_BOUNDRY - RIGHT_PIXEL_BOUNDRY) * m_zoomFactor) - barGraph.ClientSize.Width + hScrollBar1.LargeChange;
                this.barGraph.OnUpdateNumberOfBuckets();
                this.barGraph.Invalidate();
            }
            catch (Exception ex)
            {
                LogWindow.ShowStandardException(ex, "An error occurred while zooming the horizontal axis.");
            }
        }

        /// <summary>
        /// Steps the zoom back by one, or beeps when already at 1.
        /// </summary>
        private void buttonHorzZoomOut_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_zoomFactor <= 1.0)
                {
                    System.Media.SystemSounds.Beep.Play();
                    return;
                }
                m_zoomFactor = Math.Max(m_zoomFactor - 1.0, 1.0);
                RelabelHorizontalAxis();
                this.hScrollBar1.Enabled = true;
                this.hScrollBar1.SmallChange = 10;
                this.hScrollBar1.LargeChange = 50;
                this.hScrollBar1.Minimum = 0;
                this.hScrollBar1.Maximum = (int)((barGraph.ClientSize.Width - LEFT_PIXEL_BOUNDRY - RIGHT_PIXEL_BOUNDRY) * m_zoomFactor) - barGraph.ClientSize.Width + hScrollBar1.LargeChange;
                // The range shrinks, so the value is clamped to the highest reachable position,
                // Maximum - LargeChange + 1, and never below Minimum.
                int reachableMaximum = Math.Max(hScrollBar1.Maximum - hScrollBar1.LargeChange + 1, hScrollBar1.Minimum);
                if (hScrollBar1.Value > reachableMaximum)
                {
                    this.hScrollBar1.Value = reachableMaximum;
                }
                // Back at zoom 1 the offset resets and scrolling is disabled; otherwise the offset
                // follows the clamped value if it now lies past it.
                if (m_zoomFactor <= 1.0)
                {
                    m_zoomPixelOffset = 0;
                    this.hScrollBar1.Enabled = false;
                }
                else if (hScrollBar1.Value < m_zoomPixelOffset)
                {
                    m_zoomPixelOffset = hScrollBar1.Value;
                }
                this.barGraph.OnUpdateNumberOfBuckets();
                this.barGraph.Invalidate();
            }
            catch (Exception ex)
            {
                LogWindow.ShowStandardException(ex, "An error occurred while zooming the horizontal axis.");
            }
        }

        /// <summary>
        /// Halves the bar length, keeping it at least one bucket and a whole number of buckets,
        /// then recomputes buckets per bar. With 100 ms buckets, 300 ms becomes 150, which rounds
        /// up to 200, so 2 buckets per bar. The loaded counts are reused; only the grouping
        /// changes. The selection is cleared because its bar indices would now point at other
        /// times.
        /// </summary>
        private void buttonSplitBars_Click(object sender, EventArgs e)
        {
            try
            {
                // Split bars in half
                m_settings.millisecondsPerBar /= 2;
                m_settings.millisecondsPerBar = Math.Max (m_settings.millisecondsPerBar, (long)m_settings.virtualBucketTimeInMs);
                m_settings.millisecondsPerBar = (long)(Math.Ceiling (m_settings.millisecondsPerBar / (double)(m_settings.virtualBucketTimeInMs)) * m_settings.virtualBucketTimeInMs);
                // Buckets per bar follows from the new bar length, at least 1; bar widths are then
                // recomputed from it.
                m_numberOfBucketsPerBar = (uint)Math.Ceiling (m_settings.millisecondsPerBar / (double)(m_settings.virtualBucketTimeInMs));
                m_numberOfBucketsPerBar = Math.Max (m_numberOfBucketsPerBar, 1);

                this.barGraph.OnUpdateNumberOfBuckets();
                this.barGraph.ClearSelection();
                if (m_settings != null && m_settings.YAxisAutoScale)
                {
                    contextMenu_OnRecalibrateVerticalAxis (this, new EventArgs());
                }
                this.barGraph.Invalidate();
            }
            catch (Exception ex)
            {
                LogWindow.ShowStandardException(ex, "An error occurred while adjusting the histogram settings.");
            }
        }

        /// <summary>
        /// Doubles the bar length, with the same clamping as splitting: 300 ms with 100 ms buckets
        /// becomes 600, so 6 buckets per bar.
        /// </summary>
        private void buttonJoinBars_Click(object sender, EventArgs e)
        {
            try
            {
                // Join bars together
                m_settings.millisecondsPerBar *= 2;
                m_settings.millisecondsPerBar = Math.Max (m_settings.millisecondsPerBar, (int)m_settings.virtualBucketTimeInMs);
                m_settings.millisecondsPerBar = (int)(Math.Ceiling (m_settings.millisecondsPerBar / (double)(m_settings.virtualBucketTimeInMs)) * m_settings.virtualBucketTimeInMs);
                m_numberOfBucketsPerBar = (uint)Math.Ceiling (m_settings.millisecondsPerBar / (double)(m_settings.virtualBucketTimeInMs));
                m_numberOfBucketsPerBar = Math.Max (m_numberOfBucketsPerBar, 1);

                this.barGraph.OnUpdateNumberOfBuckets();
                this.barGraph.ClearSelection();
                if (m_settings != null && m_settings.YAxisAutoScale)
                {
                    contextMenu_OnRecalibrateVerticalAxis (this, new EventArgs());
                }
                this.barGraph.Invalidate();
            }
            catch (Exception ex)
            {
                LogWindow.ShowStandardException(ex, "An error occurred while adjusting the histogram settings.");
            }
        }

        /// <summary>
        /// The scroll value is the view's pixel offset into the virtual plot. An unchanged value
        /// returns early; otherwise bars and time labels are recomputed.
        /// </summary>
        private void hScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                if (e.NewValue == this.m_zoomPixelOffset)
                {
                    return;
                }
                m_zoomPixelOffset = e.NewValue;

                this.barGraph.OnUpdateNumberOfBuckets();

                this.RelabelHorizontalAxis();
                this.barGraph.Invalidate();
            }
            catch (Exception)
            {
                //swallow
            }
        }

        /// <summary>
        /// Rebuilds the dynamic part of the context menu each time it opens. Items are always
        /// inserted at index 1, right after "Histogram Settings...", and each later Insert(1) lands
        /// above the earlier ones, so "Zoom In Horizontal Axis" ends up at the top.
        /// </summary>
        private void ContextMenu_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                ToolStrip strip = (sender as ToolStrip);
                if (strip == null)
                {
                    return;
                }
                // Removes what the previous opening inserted: everything between index 0 and the
                // first separator.
                while (strip.Items.Count > 1 && !(strip.Items[1] is ToolStripSeparator))
                {
                    // remove the items inserted the last time the menu was opened
                    strip.Items.RemoveAt(1);
                }

                if (m_settings != null)
                {
                    // The graph's tooltip is hidden as the menu opens.
                    barGraph.hideToolTip();

                    foreach (ToolStripItem item in strip.Items)
                    {
                        // The fixed items are matched by their text, so renaming one in
                        // CreateContextMenu means renaming it here too.
                        switch (item.Text)
                        {
                            case "Show Errors":
                                (item as ToolStripMenuItem).Checked = m_settings.showErrors;
                                break;
                            case "Show Warnings":
                                (item as ToolStripMenuItem).Checked = m_settings.showWarnings;
                                break;
                            case "Show Notes":
                                (item as ToolStripMenuItem).Checked = m_settings.showNotes;
                                break;
                        }
                    }
                }
                // "Fit Vertical Axis Now" is offered only when auto-scaling is off.
                if (!(m_settings != null && m_settings.YAxisAutoScale))
                {
                    strip.Items.Insert(1, new ToolStripMenuItem("Fit Vertical Axis Now", null, new EventHandler (contextMenu_OnRecalibrateVerticalAxis)));
                }

                int StartBar = -1;
                int EndBar = -1;
                // Selection commands are offered only while a selection exists.
                if (barGraph.GetSelectionRangeBars (ref StartBar, ref EndBar))
                {

                    strip.Items.Insert(1, new ToolStripMenuItem("Zoom Horizontal Axis to Selection", null, new EventHandler(contextMenu_OnZoomToSelection)));

                    strip.Items.Insert(1, new ToolStripMenuItem("Add Time Range Filter to Log Window", null, new EventHandler(histogramAddTimeRangeFilter_Click)));

                    strip.Items.Insert(1, new ToolStripMenuItem("Add Time Range / Message Type Filter on Log Window", null, new EventHandler(histogramAddTimeRangeTypeFilter_Click)));
                }

                if (m_zoomFactor > 1.0)
                {
                    strip.Items.Insert(1, new ToolStripMenuItem("Zoom Out Horizontal Axis", null, new EventHandler(buttonHorzZoomOut_Click)));
                }
                strip.Items.Insert(1, new ToolStripMenuItem("Zoom In Horizontal Axis", null, new EventHandler(buttonHorzZoomIn_Click)));
            }
            catch (Exception)
            {
                //swallow
            }
        }

        /// <summary>
        /// The panel has resized and labels anchored to the bottom have moved with it, so their
        /// visibility is re-checked; auto-scaling then refits to the new height.
        /// </summary>
        private void this_Resize(object sender, EventArgs e)
        {
            try
            {
                // Move vertical axis labels, show/hide as needed
                AdjustVisibilityVertialAxisLabels();
                if (m_settings != null && m_settings.YAxisAutoScale)
                {
                    contextMenu_OnRecalibrateVerticalAxis (this, new EventArgs());
                }
            }
            catch (Exception)
            {
                //swallow
            }
        }

        /// <summary>
        /// Detaches from the log window and stops the loader; the stop can block the UI thread for
        /// up to about ten seconds.
        /// </summary>
        private void histogram_window_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                if (m_OwnerLogWindow != null)
                {
                    m_OwnerLogWindow.UnlinkHistogramWindow (this);
                }

                cancel_histogram_loading_thread();
            }
            catch (Exception)
            {
                //swallow
            }
        }

        /// <summary>
        /// Starts a loader that the settings setter created before the handle existed, now that
        /// BeginInvoke can deliver.
        /// </summary>
        private void histogram_window_HandleCreated(object sender, EventArgs e)
        {
            try
            {
                if (m_WorkThread != null && m_WorkThread.ThreadState == ThreadState.Unstarted)
                {
                    m_WorkThread.Start();
                    Thread.Sleep(0);
                }
            }
            catch (Exception ex)
            {
                LogWindow.ShowStandardException(ex, "Error while creating histogram window");
            }
        }

        /// <summary>
        /// Fixed part of the context menu. Index 0 and the separator at index 1 frame the slot that
        /// ContextMenu_Opening fills, and the three show items are found there by their text.
        /// </summary>
        private void CreateContextMenu()
        {
            // Create context menu
            this.ContextMenuStrip = new ContextMenuStrip();
            this.ContextMenuStrip.Items.Add("Histogram Settings...", null, new EventHandler (contextMenu_OnHistogramSettings));
            this.ContextMenuStrip.Items.Add(new ToolStripSeparator());
            this.ContextMenuStrip.Items.Add("Split Bars", null, new EventHandler(buttonSplitBars_Click));
            this.ContextMenuStrip.Items.Add("Join Bars", null, new EventHandler(buttonJoinBars_Click));
            this.ContextMenuStrip.Items.Add(new ToolStripSeparator());
            this.ContextMenuStrip.Items.Add("Show Notes", null, new EventHandler (contextMenu_OnToggleShowNotes));
            this.ContextMenuStrip.Items.Add("Show Errors", null, new EventHandler (contextMenu_OnToggleShowErrors));
            this.ContextMenuStrip.Items.Add("Show Warnings", null, new EventHandler (contextMenu_OnToggleShowWarnings));
        }

        /// <summary>
        /// Creates 30 labels 40 pixels apart, label i centred on barGraph.Bottom - 40*i and
        /// anchored left and bottom so they move with the graph's bottom edge. Labels whose top is
        /// above the graph are hidden: with bottom 364 and height 15, label 9 sits at 364 - 360 - 7
        /// = -3, above the graph's top of 6.
        /// </summary>
        private void CreateVertialAxisLabels()
        {
            for (int i = 0; i < 30; i++)
            {
                Label tempLabel = new Label();
                tempLabel.Name = "YAxisLabel_" + i;
                tempLabel.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
                tempLabel.Size = new Size(45, 15);
                tempLabel.Location = new Point(this.barGraph.Left - 2 - tempLabel.Width, barGraph.Bottom - i * 40 - tempLabel.Height / 2);
                tempLabel.TabStop = false;
                tempLabel.Text = i.ToString();
                tempLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                tempLabel.Visible = true;
                if (tempLabel.Top < barGraph.Top)
                {
                    tempLabel.Visible = false;
                }

                m_verticalAxisLabels.Add(tempLabel);
                this.panelMain.Controls.Add(tempLabel);
            }
        }

        /// <summary>
        /// Re-applies the hide-above-the-graph rule after a resize; labels are never moved here.
        /// </summary>
        private void AdjustVisibilityVertialAxisLabels()
        {
            foreach (System.Windows.Forms.Control label in m_verticalAxisLabels)
            {
                label.Visible = true;
                if (label.Top < barGraph.Top)
                {
                    label.Visible = false;
                }
            }
        }

        /// <summary>
        /// Unzoomed, the labels show startTimeBar and stopTimeBar. Zoomed, they show the times at
        /// the view's edges as fractions of the virtual plot: plot 544, zoom 2 and offset 272 give
        /// 272 / 1088 = 0.25 and 816 / 1088 = 0.75 of the range.
        /// </summary>
        private void RelabelHorizontalAxis()
        {
            try
            {
                if (this.m_zoomFactor <= 1.0)
                {
                    labelTime0.Text = Helpers.timestamp_as_string(m_settings.startTimeBar, m_settings.offsetFromUTC, false);
                    labelTime1.Text = Helpers.timestamp_as_string(m_settings.stopTimeBar, m_settings.offsetFromUTC, false);
                }
                else
                {
                    int barGraphWidth = (barGraph.ClientSize.Width - LEFT_PIXEL_BOUNDRY - RIGHT_PIXEL_BOUNDRY);
                    double wholeViewStartsAt = m_zoomPixelOffset / (double)(barGraphWidth * m_zoomFactor);
                    ulong wholeViewStartsAtTime = m_settings.startTimeBar + (ulong)((m_settings.stopTimeBar - m_settings.startTimeBar) * wholeViewStartsAt);
                    labelTime0.Text = Helpers.timestamp_as_string(wholeViewStartsAtTime, m_settings.offsetFromUTC, false);

                    double wholeViewStopsAt = (m_zoomPixelOffset + barGraphWidth) / (double)(barGraphWidth * m_zoomFactor);
                    ulong wholeViewStopsAtTime = m_settings.startTimeBar + (ulong)((m_settings.stopTimeBar - m_settings.startTimeBar) * wholeViewStopsAt);
                    labelTime1.Text = Helpers.timestamp_as_string(wholeViewStopsAtTime, m_settings.offsetFromUTC, false);
                }
            }
            catch (Exception ex)
            {
                LogWindow.ShowStandardException(ex, "An error occurred while labling the horizontal axis.");
            }
        }

        /// <summary>
        /// Label i shows the count at 40*i pixels, truncated to a whole number: at 2.5 messages per
        /// pixel that is 0, 100, 200 and so on.
        /// </summary>
        private void RelabelVerticalAxis()
        {
            try
            {
                double msgPerPixel = m_settings.YAxisMessagesPerPixel;
                for (int i = 0; i < m_verticalAxisLabels.Count; i++)
                {
                     int value = (int)(i * 40 * msgPerPixel);
                     this.m_verticalAxisLabels[i].Text = value.ToString();
                }
            }
            catch (Exception ex)
            {
                LogWindow.ShowStandardException(ex, "An error occurred while labling the vertical axis.");
            }
        }

        /// <summary>
        /// Sizes m_virtualBuckets to ceil(range / bucket size), at least 1, zeroes every entry and
        /// recomputes buckets per bar. A 10 s range with 100 ms buckets gives 100 buckets, and 500
        /// ms bars then hold 5 each. Every bar shows as loading until the worker reports.
        /// </summary>
        private void CalculateNumberOfBuckets()
        {
            try
            {
                // The range is in nanoseconds; dividing gives whole milliseconds, exactly once the
                // bounds are normalized to bucket multiples.
                ulong totalMilliseconds = (m_settings.stopTimeBar - m_settings.startTimeBar) / NS_IN_ONE_MS;

                int numberOfBuckets = (int)System.Math.Ceiling (totalMilliseconds / (double)(m_settings.virtualBucketTimeInMs));
                numberOfBuckets = Math.Max (numberOfBuckets, 1);
                // Existing BucketData objects are kept and only the count is adjusted; all are
                // reset below, so no counts survive from a previous load.
                if (m_virtualBuckets.Count < numberOfBuckets)
                {
                    for (int i = m_virtualBuckets.Count; i < numberOfBuckets; i++)
                    {
                        m_virtualBuckets.Add(new BucketData());
                    }
                }
                else if (m_virtualBuckets.Count > numberOfBuckets)
                {
                    int removeMe = m_virtualBuckets.Count - numberOfBuckets;
                    m_virtualBuckets.RemoveRange((m_virtualBuckets.Count - removeMe - 1), removeMe);
                }

                for (int i = 0; i < m_virtualBuckets.Count; i++)
                {
                    BucketData data = m_virtualBuckets[i];
                    data.reset();
                }
                m_numberOfBucketsPerBar = (uint)System.Math.Ceiling (m_settings.millisecondsPerBar / (double)(m_settings.virtualBucketTimeInMs));
                m_numberOfBucketsPerBar = Math.Max (m_numberOfBucketsPerBar, 1);
                barGraph.OnUpdateNumberOfBuckets();
            }
            catch (Exception ex)
            {
                LogWindow.ShowStandardException(ex, "An error occurred while computing histogram dimensions.");
            }
        }

        // will be called by another LogWindow in the event of a time zone change
        public void NewTimeZoneSetting()
        {
            try
            {
                // Reads the application-wide option from the MDI parent's configuration; any
                // option other than local or UTC falls back to the log's own zone.
                TimeZoneViewOption tzoption = (this.MdiParent as MDIMainForm).Config.mainConfig.TimeZoneOption;
                switch (tzoption)
                {
                    case TimeZoneViewOption.eTimeZoneMyLocal:
                        m_settings.offsetFromUTC = m_MyTimeZoneOffset;
                        break;
                    case TimeZoneViewOption.eTimeZoneUTC:
                        m_settings.offsetFromUTC = 0;
                        break;
                    case TimeZoneViewOption.eTimeZoneLogLocal:
                    default:
                        m_settings.offsetFromUTC = m_LogTimeZoneOffset;
                        break;
                }
                // Axis labels and tooltip times both pick up the new offset; the bars themselves
                // do not change.
                this.RelabelHorizontalAxis();
                barGraph.offsetFromUTC = m_settings.offsetFromUTC;
            }
            catch (Exception)
            {
                //swallow
            }
        }

        /// <summary>
        /// Toggling a type changes stack heights, so auto-scaling refits before the repaint.
        /// </summary>
        private void contextMenu_OnToggleShowWarnings (object sender, EventArgs e)
        {
            m_settings.showWarnings = !m_settings.showWarnings;
            if (m_settings != null && m_settings.YAxisAutoScale)
            {
                contextMenu_OnRecalibrateVerticalAxis (this, new EventArgs());
            }
            barGraph.Invalidate();
        }

        /// <summary>
        /// Same as the warnings toggle, for errors.
        /// </summary>
        private void contextMenu_OnToggleShowErrors (object sender, EventArgs e)
        {
            m_settings.showErrors = !m_settings.showErrors;
            if (m_settings != null && m_settings.YAxisAutoScale)
            {
                contextMenu_OnRecalibrateVerticalAxis (this, new EventArgs());
            }
            barGraph.Invalidate();
        }

        /// <summary>
        /// Same as the warnings toggle, for notes.
        /// </summary>
        private void contextMenu_OnToggleShowNotes (object sender, EventArgs e)
        {
            m_settings.showNotes = !m_settings.showNotes;
            if (m_settings != null && m_settings.YAxisAutoScale)
            {
                contextMenu_OnRecalibrateVerticalAxis (this, new EventArgs());
            }
            barGraph.Invalidate();
        }

        /// <summary>
        /// Zooms so the selected bars fill the plot and scrolls them to the left edge. Pixels per
        /// bar is the plot width over the selected bar count, and the zoom is that times all bars
        /// over the plot width, at least 1. With plot 544, 4 selected bars and 50 bars in total:
        /// 136 pixels per bar, 6800 virtual pixels, zoom 12.5.
        /// </summary>
        private void contextMenu_OnZoomToSelection (object sender, EventArgs e)
        {
            try
            {
                int StartBar = -1;
                int EndBar = -1;
                if (!(barGraph.GetSelectionRangeBars (ref StartBar, ref EndBar)))
                {
                    return;
                }

                // to make the selection fit nicely and fairly exact to the selection size, we have to fiddle around a bit
                int numberOfBarsinSelection = (EndBar - StartBar) + 1;
                int barGraphWidth = barGraph.ClientSize.Width - LEFT_PIXEL_BOUNDRY - RIGHT_PIXEL_BOUNDRY;
                double pixelsPerBar = barGraphWidth / (double)numberOfBarsinSelection;

                ulong totalMilliseconds = (m_settings.stopTimeBar - m_settings.startTimeBar) / NS_IN_ONE_MS;
                int totalVisibleEntireBars = (int)Math.Ceiling (totalMilliseconds / (double)m_settings.millisecondsPerBar);
                totalVisibleEntireBars = Math.Max (totalVisibleEntireBars, 1);

                // Figure out the number of pixels in the display (barGraphWidth) and the number of pixels the full period of bars would take
                // combine those to find our zoom factor.
                int numberOfPixels = (int)(pixelsPerBar * totalVisibleEntireBars);
                this.m_zoomFactor = Math.Max (numberOfPixels / (double)barGraphWidth, 1.0);
                // The offset is zeroed before bar widths are recomputed, so the position computed
                // next is the bar's distance from the start of the virtual plot.
                this.m_zoomPixelOffset = 0;
                this.barGraph.OnUpdateNumberOfBuckets();

                // Figure out where the offet should be so that the selection is left aligned in the display.
                int amountToScootRight = LEFT_PIXEL_BOUNDRY + (int)(StartBar * barGraph.m_logicalBarWidth) - m_zoomPixelOffset;
                // The offset becomes the first selected bar's position in the virtual plot: bar 10
                // at 136 pixels per bar gives 1360.
                m_zoomPixelOffset = amountToScootRight - LEFT_PIXEL_BOUNDRY;
                this.hScrollBar1.Enabled = true;
                this.hScrollBar1.SmallChange = 10;
                this.hScrollBar1.LargeChange = 50;
                this.hScrollBar1.Minimum = 0;
                this.hScrollBar1.Maximum = (int)((barGraph.ClientSize.Width - LEFT_PIXEL_BOUNDRY - RIGHT_PIXEL_BOUNDRY) * m_zoomFactor) - barGraph.ClientSize.Width + hScrollBar1.LargeChange;
                // The scroll bar is set to match, so later scrolling continues from this view.
                this.hScrollBar1.Value = this.m_zoomPixelOffset;

                RelabelHorizontalAxis();
                barGraph.ClearSelection();
                this.barGraph.Invalidate();
            }
            catch (Exception ex)
            {
                LogWindow.ShowStandardException(ex, "An error occurred while adjusting the settings.");
            }
        }

        /// <summary>
        /// Shows the settings dialog and works on a clone, so Cancel changes nothing. On OK the
        /// clone gets the same normalization as the settings setter and replaces m_settings. A
        /// changed bucket size or time range reloads the log, while a changed bar length only
        /// regroups the loaded buckets. Zoom is reset either way.
        /// </summary>
        private void contextMenu_OnHistogramSettings(object sender, EventArgs e)
        {
            try
            {
                // Display a dialog letting the user set the histogram settings that are available
                // Only adjust the settings if the user hits OK
                int barGraphWidth = (barGraph.Height / 40) * 40;
                histogram_settings settingsDlg = new histogram_settings();
                settingsDlg.loadSettings(m_settings, barGraphWidth);
                if (settingsDlg.ShowDialog(this) == DialogResult.OK)
                {
                    HistogramSettings settings = m_settings.Clone();
                    settingsDlg.saveSettings(settings);

                    NormalizeTimeSettingsToResolutionOfVirtualBucketSize (settings);
                    settings.millisecondsPerBar = Math.Max( settings.millisecondsPerBar, (long)settings.virtualBucketTimeInMs );
                    settings.millisecondsPerBar = (long)(Math.Ceiling (settings.millisecondsPerBar / (double)(settings.virtualBucketTimeInMs)) * settings.virtualBucketTimeInMs);

                    // Bucket size and time range decide what the worker counts, so only these
                    // force a reload.
                    bool reloadData = (m_settings.virtualBucketTimeInMs != settings.virtualBucketTimeInMs ||
                        m_settings.startTimeBar != settings.startTimeBar ||
                        m_settings.stopTimeBar != settings.stopTimeBar);
                    
                    bool pixelSizeChanged = (m_settings.millisecondsPerBar != settings.millisecondsPerBar);

                    m_settings = settings;
                    RelabelVerticalAxis();

                    m_zoomPixelOffset = 0;
                    m_zoomFactor = 1.0;
                    this.hScrollBar1.Enabled = false;

                    // The refit is skipped when reloading, because the reload zeroes the counts
                    // and each arriving batch refits anyway.
                    if (!reloadData && m_settings != null && m_settings.YAxisAutoScale)
                    {
                        contextMenu_OnRecalibrateVerticalAxis (this, new EventArgs());
                    }

                    // Same restart sequence as the settings setter. The window is already shown
                    // here, so the thread starts at once without the handle check.
                    if (reloadData)
                    {
                        cancel_histogram_loading_thread();
                        m_WorkThreadParams.readerControl.reset_cancel_operation();
                        CalculateNumberOfBuckets();
                        RelabelHorizontalAxis();

                        m_WorkThreadParams.schemaNum++;     // always need to do this
                        m_WorkThreadParams.logReader = m_settings.logReader;
                        m_WorkThreadParams.logFilterSpec = m_settings.filterSpec;
                        m_WorkThreadParams.normalizedStartTime = m_settings.startTimeBar;
                        m_WorkThreadParams.millisecondsPerVirtualBucket = m_settings.virtualBucketTimeInMs;

                        m_WorkThread = new Thread(LogWorkerThread);
                        m_WorkThread.Start();
                        Thread.Sleep(0);
                        this.loadingSpinner.Visible = true;
                    }
                    else if (pixelSizeChanged)
                    {
                        // Only the grouping changes; the bucket counts are reused.
                        m_numberOfBucketsPerBar = (uint)System.Math.Ceiling (m_settings.millisecondsPerBar / (double)(m_settings.virtualBucketTimeInMs));
                        m_numberOfBucketsPerBar = Math.Max (m_numberOfBucketsPerBar, 1);
                        barGraph.OnUpdateNumberOfBuckets();
                    }

                    this.barGraph.ClearSelection();
                    this.barGraph.Invalidate();
                }
            }
            catch (Exception ex)
            {
                LogWindow.ShowStandardException(ex, "An error occurred while adjusting the settings.");
            }
        }

        /// <summary>
        /// Fits the y-axis to the tallest bar, counting only the shown types. Buckets are summed
        /// per bar in order, as in OnPaint. The maximum gets 10% headroom and a floor of 9 and is
        /// divided by the graph height. The count per 40 pixels is then rounded up to tens, or to
        /// hundreds above 100. Example: a maximum of 500 becomes 550, which over 358 pixels is
        /// about 1.536 per pixel or 61.4 per 40 pixels; that rounds to 70, so 1.75 per pixel.
        /// </summary>
        private void contextMenu_OnRecalibrateVerticalAxis(object sender, EventArgs e)
        {
            try
            {
                int bothPixelBoundries = RIGHT_PIXEL_BOUNDRY + LEFT_PIXEL_BOUNDRY;
                int barPixels = barGraph.ClientSize.Width - bothPixelBoundries;  // full width of the bar display
                double msgPerPixel = 1.0;
                int maxTotal = 0;
                BucketData currentBarData = new BucketData();
                // Starts at -1 so the first bucket flushes an empty accumulator, which adds 0 to
                // the maximum.
                int currentBarNum = -1;
                for (int i = 0; i < m_virtualBuckets.Count; i++)
                {
                    int curBarNum = (int)(i / m_numberOfBucketsPerBar);
                    int barStarts = LEFT_PIXEL_BOUNDRY + (int)(curBarNum * barGraph.m_logicalBarWidth) - m_zoomPixelOffset;
                    int barStops = LEFT_PIXEL_BOUNDRY + (int)((curBarNum + 1) * barGraph.m_logicalBarWidth) - 1 - m_zoomPixelOffset;
                    // With auto-scaling on, every bar is measured; otherwise only bars whose pixel
                    // span overlaps LEFT_PIXEL_BOUNDRY through the plot width are.
                    if (!(m_settings == null || !m_settings.YAxisAutoScale) || (barStops >= LEFT_PIXEL_BOUNDRY && barStarts <= barPixels))
                    {
                        if (curBarNum > currentBarNum)
                        {
                            int currentTotal = 0;
                            if (m_settings.showErrors)
                            {
                                currentTotal += currentBarData.numErrors;
                            }
                            if (m_settings.showWarnings)
                            {
                                currentTotal += currentBarData.numWarnings;
                            }
                            if (m_settings.showNotes)
                            {
                                currentTotal += currentBarData.numNotes;
                            }
                            maxTotal = Math.Max (maxTotal, currentTotal);
                            currentBarData.reset();
                            currentBarNum = curBarNum;
                        }
                        BucketData Data = m_virtualBuckets[i];
                        currentBarData.numNotes += Data.numNotes;
                        currentBarData.numErrors += Data.numErrors;
                        currentBarData.numWarnings += Data.numWarnings;
                        currentBarData.finalized = Data.finalized;
                    }
                }
                // The last bar is never flushed inside the loop, so it is measured here.
                int totalInCurrentBar = 0;
                if (m_settings.showErrors)
                {
                    totalInCurrentBar += currentBarData.numErrors;
                }
                if (m_settings.showWarnings)
                {
                    totalInCurrentBar += currentBarData.numWarnings;
                }
                if (m_settings.showNotes)
                {
                    totalInCurrentBar += currentBarData.numNotes;
                }
                maxTotal = Math.Max (maxTotal, totalInCurrentBar);
                // Multiplying by 1.10 leaves headroom above the tallest bar; the floor of 9 keeps
                // an almost empty log from giving a zero scale.
                maxTotal = (int)(maxTotal * 1.10);
                maxTotal = Math.Max (maxTotal, 9);
                msgPerPixel = maxTotal / (double)(barGraph.ClientRectangle.Height);
                // fudge a bit
                if (msgPerPixel * 40 > 100)
                {
                    msgPerPixel = Math.Ceiling (msgPerPixel * 40 / 100) * 100 / 40;
                }
                else
                {
                    msgPerPixel = Math.Ceiling (msgPerPixel * 40 / 10) * 10 / 40;
                }

                // Relabels and repaints only when the scale actually changes; batches call this
                // repeatedly while loading.
                if (msgPerPixel != m_settings.YAxisMessagesPerPixel)
                {
                    m_settings.YAxisMessagesPerPixel = msgPerPixel;
                    RelabelVerticalAxis();
                    barGraph.Invalidate(); 
                }
            }
            catch (Exception ex)
            {
                LogWindow.ShowStandardException(ex, "An error occurred while adjusting the settings.");
            }
        }

        /// <summary>
        /// Sends the selected time range to the log window, combined with AND and a message-type
        /// clause when some types are hidden, so the log shows the same messages the histogram
        /// counts.
        /// </summary>
        private void histogramAddTimeRangeTypeFilter_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_OwnerLogWindow == null)
                {
                    MessageBox.Show(this, "The owning log window appears to be closed, so the time range filter can't be set there.", "Error setting filter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                int StartBar = -1;
                int EndBar = -1;
                if (!(barGraph.GetSelectionRangeBars (ref StartBar, ref EndBar)))
                {
                    MessageBox.Show(this, "Make a selection before setting a time range filter.", "Error setting filter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The range runs from the first selected bar's start to the exclusive end of the
                // last selected bar.
                ulong startTime = barGraph.ComputeStartTimeForBar(StartBar);
                ulong stopTime = barGraph.ComputeStopTimeForBar(EndBar);
                ILogFilter filterTr = new LogFilterOnTimeRange(new AbsoluteTime(startTime), new AbsoluteTime(stopTime));
                if (m_settings.showNotes && m_settings.showErrors && m_settings.showWarnings)
                {
                    // no need for another clause in our filter, since this filter will display all the messages in this time range that the histogram is displaying
                    m_OwnerLogWindow.add_current_message_to_filter_common(filterTr);
                }
                else
                {
                    // we need to add another clause in the filter for the message types that are hidden in the histogram behind the scenes
                    LogFilterOnUserMsgType filterUt = new LogFilterOnUserMsgType();
                    // The subtypes follow the worker's counting switch: error and assert count as
                    // errors, warning as warnings, and the seven named subtypes as notes.
                    EUserMsgSubtypeVector_t vector = new EUserMsgSubtypeVector_t();
                    if (m_settings.showErrors)
                    {
                        vector.Add(EUserMsgSubtype.user_msg_type_error); 
                        vector.Add(EUserMsgSubtype.user_msg_type_assert);
                    }
                    if (m_settings.showWarnings)
                    {
                        vector.Add(EUserMsgSubtype.user_msg_type_warning);
                    }
                    if (m_settings.showNotes)
                    {
                        vector.Add(EUserMsgSubtype.user_msg_type_generic_dtor);
                        vector.Add(EUserMsgSubtype.user_msg_type_start_logging);
                        vector.Add(EUserMsgSubtype.user_msg_type_stop_logging);
                        vector.Add(EUserMsgSubtype.user_msg_type_note);
                        vector.Add(EUserMsgSubtype.user_msg_type_scope_enter);
                        vector.Add(EUserMsgSubtype.user_msg_type_scope_exit);
                        vector.Add(EUserMsgSubtype.user_msg_type_generic_ctor);
                    }
                    filterUt.set_user_msgtypes(vector);
                    m_OwnerLogWindow.add_current_message_to_filter_common(new LogFilterOperatorAnd(filterTr, filterUt));
                }
            }
            catch (Exception ex)
            {
                LogWindow.ShowStandardException(ex, "An error occurred while transferring the time range to the log window.");
            }
        }

        /// <summary>
        /// Time-range-only variant: the same checks and the same range, with no message-type
        /// clause.
        /// </summary>
        private void histogramAddTimeRangeFilter_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_OwnerLogWindow == null)
                {
                    MessageBox.Show(this, "The owning log window appears to be closed, so the time range filter can't be set there.", "Error setting filter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                int StartBar = -1;
                int EndBar = -1;
                if (!(barGraph.GetSelectionRangeBars (ref StartBar, ref EndBar)))
                {
                    MessageBox.Show(this, "Make a selection before setting a time range filter.", "Error setting filter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                ulong startTime = barGraph.ComputeStartTimeForBar(StartBar);
                ulong stopTime = barGraph.ComputeStopTimeForBar(EndBar);
                ILogFilter filterTr = new LogFilterOnTimeRange(new AbsoluteTime(startTime), new AbsoluteTime(stopTime));

                m_OwnerLogWindow.add_current_message_to_filter_common(filterTr);
            }
            catch (Exception ex)
            {
                LogWindow.ShowStandardException(ex, "An error occurred while transferring the time range to the log window.");
            }
        }

        /// <summary>
        /// Stops loading without restarting, and the counts received so far stay. The loader's
        /// finish notice still carries the current schema, so the spinner hides and unreported
        /// trailing buckets are marked finalized.
        /// </summary>
        private void histogramCancelProcessing_Click(object sender, EventArgs e)
        {
            try
            {
                // cancel thread
                cancel_histogram_loading_thread();
            }
            catch (Exception ex)
            {
                LogWindow.ShowStandardException(ex, "An error occurred while processing the cancel request.");
            }
        }

        /// <summary>
        /// Reloads with the current settings, using the same sequence as the settings setter.
        /// </summary>
        private void histogramRestartProcessing_Click(object sender, EventArgs e)
        {
            try
            {
                // cancel thread
                cancel_histogram_loading_thread();
                m_WorkThreadParams.readerControl.reset_cancel_operation();
                CalculateNumberOfBuckets();
                RelabelHorizontalAxis();

                m_WorkThreadParams.schemaNum++;     // always need to do this
                m_WorkThreadParams.logReader = m_settings.logReader;
                m_WorkThreadParams.logFilterSpec = m_settings.filterSpec;
                m_WorkThreadParams.normalizedStartTime = m_settings.startTimeBar;
                m_WorkThreadParams.millisecondsPerVirtualBucket = m_settings.virtualBucketTimeInMs;

                m_WorkThread = new Thread(LogWorkerThread);
                if (this.IsHandleCreated)
                {
                    m_WorkThread.Start();
                    Thread.Sleep(0);
                }
                this.loadingSpinner.Visible = true;
            }
            catch (Exception ex)
            {
                LogWindow.ShowStandardException(ex, "An error occurred while processing the request.");
            }
        }

        /// <summary>
        /// Sets the shared cancel flag and waits for the loader: five quick 1 ms polls, then up to
        /// ten 1-second waits. The reference is dropped afterwards whether or not the thread has
        /// ended. This runs on the UI thread, which is blocked while it waits.
        /// </summary>
        private void cancel_histogram_loading_thread()
        {
            if (m_WorkThread != null)
            {
                // The worker checks this flag after each message and leaves its loop by throwing.
                m_WorkThreadParams.readerControl.cancel_operation();

                // allow 10 tries to join; each one is a second apart
                int tryCount = 10;
                for (int i = 0; i < 5; i++)
                {
                    if (!m_WorkThread.IsAlive)
                    {
                        tryCount = 0;
                        break;
                    }
                    Thread.Sleep(1);
                }
                // Reached only if the thread outlived the quick polls; tryCount is 0 when it ended
                // during them.
                while (tryCount > 0 && m_WorkThread.IsAlive)
                {
                    tryCount--;
                    Thread.Sleep(1000);
                }

                m_WorkThread = null;
            }
        }

        /// <summary>
        /// Background loader. It reads every message through a FilteredReader and counts user
        /// messages per bucket by timestamp. A bucket is sent, finalized, once a message for a
        /// later bucket appears, and skipped slices are sent as zero-count buckets. Results travel
        /// in batches posted with BeginInvoke, and one finish notice is posted at the end, whether
        /// the run completed, was cancelled or failed.
        /// </summary>
        private void LogWorkerThread()
        {
            int SchemaForThisRun = 0;
            ILogReader logReader = null;                // tricky thanks to multi-threading and because it can be a LogReader or MergingLogReader
            FilteredReader logProcessor = null;
            try
            {
                // copy over thread params
                SchemaForThisRun = m_WorkThreadParams.schemaNum;
                logReader = m_WorkThreadParams.logReader;
                logProcessor = new FilteredReader();
                logProcessor.source = logReader;
                // An empty filter spec means unfiltered; otherwise the filter is parsed from XML
                // and passed through Helpers.filter_optimize.
                if (m_WorkThreadParams.logFilterSpec != string.Empty)
                {
                    ILogFilter logFilter = ILogFilter.create_from_xml(m_WorkThreadParams.logFilterSpec);
                    if (logFilter != null)
                    {
                        logProcessor.filter = Helpers.filter_optimize (logFilter);
                    }
                }

                // clear the interface 
                LogWorkerThreadThowBucketToInterface(-1, -1, null, false);

                // keep reading until the end of file
                LogMessage logMsg = new LogMessage();
                // With no message at all, the finish is reported right away; the return skips the
                // common finish post below, so only one is sent.
                if (!(logProcessor.seek_first(logMsg, m_WorkThreadParams.readerControl)))
                {
                    // No messages found
                    if (!this.IsDisposed)
                    {
                        this.BeginInvoke(this.m_HistLoadingFinished, new Object[] { this, SchemaForThisRun });
                    }
                    return;
                }

                // hard come, easy go
                DateTime beforeTime = DateTime.Now;

                ulong normalizedStartTime = m_WorkThreadParams.normalizedStartTime;
                // Bucket size in nanoseconds, the unit of the timestamps.
                ulong virtualBucketNsSize = (m_WorkThreadParams.millisecondsPerVirtualBucket * NS_IN_ONE_MS);

                int currentBucketNum = 0;
                int Errors = 0;
                int Warnings = 0;
                int Notes = 0;
                do
                {
                    // Only user messages are counted; other messages still pass the cancel check.
                    if (logMsg.msg_type() == EMsgType.msg_type_user)
                    {
                        // stuff bucket with counts
                        ulong nsFromStartTime = logMsg.timestamp().m_time.m_TimeValue;
                        // Bucket index is the offset from the normalized start divided by the
                        // bucket size: with 100 ms buckets (100,000,000 ns), a message 350 ms
                        // after the start lands in bucket 3.
                        int bucketNum = (int)((nsFromStartTime - normalizedStartTime) / virtualBucketNsSize);
                        // On reaching a later bucket, the current counts are flushed, zero-count
                        // buckets are sent for the skipped slices, and counting continues in the
                        // new bucket; from current 3 to new 6, bucket 3 goes out with its counts,
                        // then 4 and 5 empty. A message whose bucket is below the current one is
                        // counted in the current bucket.
                        if (bucketNum >= currentBucketNum && bucketNum != currentBucketNum)
                        {
                            if (bucketNum > currentBucketNum)
                            {
                                BucketData data = new BucketData();
                                data.numErrors = Errors;
                                data.numWarnings = Warnings;
                                data.numNotes = Notes;
                                data.finalized = true;
                                LogWorkerThreadThowBucketToInterface(SchemaForThisRun, currentBucketNum, data, false);
                                currentBucketNum++;
                                Errors = 0;
                                Warnings = 0;
                                Notes = 0;
                            }
                            // The counters were just zeroed, so each skipped bucket goes out empty
                            // but finalized.
                            for (; currentBucketNum < bucketNum; currentBucketNum++)
                            {
                                BucketData data = new BucketData();
                                data.numErrors = Errors;
                                data.numWarnings = Warnings;
                                data.numNotes = Notes;
                                data.finalized = true;
                                LogWorkerThreadThowBucketToInterface(SchemaForThisRun, currentBucketNum, data, false);
                            }
                            currentBucketNum = bucketNum;
                        }

                        // Error and assert count as errors, warning as warnings, and everything
                        // else, including unlisted subtypes through default, as notes.
                        switch (logMsg.user_msg_type())
                        {
                            case EUserMsgSubtype.user_msg_type_error:
                            case EUserMsgSubtype.user_msg_type_assert:
                                Errors++;
                                break;
                            case EUserMsgSubtype.user_msg_type_warning:
                                Warnings++;
                                break;
                            case EUserMsgSubtype.user_msg_type_generic_dtor:
                            case EUserMsgSubtype.user_msg_type_start_logging:
                            case EUserMsgSubtype.user_msg_type_stop_logging:
                            case EUserMsgSubtype.user_msg_type_note:
                            case EUserMsgSubtype.user_msg_type_scope_enter:
                            case EUserMsgSubtype.user_msg_type_scope_exit:
                            case EUserMsgSubtype.user_msg_type_generic_ctor:
                            default:
                                Notes++;
                                break;
                        }
                    }
                    // Cancellation surfaces as ArgumentOutOfRangeException, which the first catch
                    // below takes without showing a message.
                    if (m_WorkThreadParams.readerControl.is_cancel_operation_set())
                    {
                        throw new ArgumentOutOfRangeException();
                    }
                }
                while (logProcessor.next (logMsg, m_WorkThreadParams.readerControl));

                // Final bucket, sent with force so the pending batch is posted at once.
                BucketData lastData = new BucketData();
                lastData.numErrors = Errors;
                lastData.numWarnings = Warnings;
                lastData.numNotes = Notes;
                lastData.finalized = true;
                LogWorkerThreadThowBucketToInterface(SchemaForThisRun, currentBucketNum, lastData, true);

                DateTime afterTime = DateTime.Now;
                TimeSpan diffTime = afterTime - beforeTime;
                System.Console.WriteLine (string.Format ("Total seconds to display hist = {0}", diffTime.TotalSeconds));
            }
            catch (ArgumentOutOfRangeException)
            {
                // processing aborted
            }
            catch (Exception ex)
            {
                // Any ArgumentOutOfRangeException from the try is taken by the catch above, like a
                // cancel, and its unsent batch is not posted. Other exceptions reach here and are
                // shown to the user through the UI thread, and loading is then reported finished.
                StringBuilder error_msg = new StringBuilder();
                error_msg.Append("A fatal exception was caught in the log reading thread. The extended error information is:\r\n");
                error_msg.Append(ex.ToString());
                if (!this.IsDisposed)
                {
                    this.BeginInvoke(this.m_HistDisplayString, new Object[] { this, error_msg.ToString(), MessageBoxIcon.Error, MessageBoxButtons.OK });
                }
            }

            // BeginInvoke on a disposed window throws, so nothing is posted once the window is
            // closed.
            if (!this.IsDisposed)
            {
                this.BeginInvoke(this.m_HistLoadingFinished, new Object[] { this, SchemaForThisRun });
            }
        }

        /// <summary>
        /// Batching on the worker side. Each bucket result is appended, and the list is posted to
        /// m_HistUpdateCounts2 when forced, when it holds more than 2000 entries, or once 1300 ms
        /// have passed since the last post. A null data argument starts a fresh batch and restarts
        /// the timer.
        /// </summary>
        private void LogWorkerThreadThowBucketToInterface(int schemaNum, int bucketNum, BucketData data, bool forceSendingToInterface)
        {
            if (data == null)
            {
                // initializing the data
                s_savedDataList = new List<NumberedBucketData>();
                s_lastTimeInterfaceUpdated = System.DateTime.Now;
            }
            else
            {
                // stick this data in the list
                NumberedBucketData nData = new NumberedBucketData();
                nData.schemaNum = schemaNum;
                nData.bucketNum = bucketNum;
                nData.data = data;
                s_savedDataList.Add(nData);

                // send the list down to the user interface if it is long enough or if a lot of time has passed
                if (forceSendingToInterface || s_savedDataList.Count > 2000 || (System.DateTime.Now - s_lastTimeInterfaceUpdated).TotalMilliseconds >= 1300)
                {
                    // only bother sending it if the win hasn't been closed
                    if (!this.IsDisposed)
                    {
                        // After posting, a new list is allocated instead of clearing this one,
                        // because the posted list is read later on the UI thread.
                        this.BeginInvoke(this.m_HistUpdateCounts2, new Object[] { this, s_savedDataList });
                    }

                    // Initialize for next time around
                    s_savedDataList = new List<NumberedBucketData>();
                    s_lastTimeInterfaceUpdated = System.DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Snaps the start down and the stop up to whole buckets, so the range is a whole number of
        /// buckets.
        /// </summary>
        private void NormalizeTimeSettingsToResolutionOfVirtualBucketSize (HistogramSettings settings)
        {
            settings.startTimeBar = NormalizeLowerTime (settings.startTimeBar, settings.virtualBucketTimeInMs * NS_IN_ONE_MS);
            settings.stopTimeBar = NormalizeUpperTime (settings.stopTimeBar, settings.virtualBucketTimeInMs * NS_IN_ONE_MS);
        }

        /// <summary>
        /// Floors to a multiple of ns_interval: with 100 ms buckets (100,000,000 ns), 1,230,000,000
        /// becomes 1,200,000,000.
        /// </summary>
        private ulong NormalizeLowerTime (ulong time, ulong ns_interval)
        {
            return (time / ns_interval) * ns_interval;
        }

        /// <summary>
        /// Rounds up to a multiple of ns_interval: 1,230,000,000 becomes 1,300,000,000, while an
        /// exact multiple is returned unchanged.
        /// </summary>
        private ulong NormalizeUpperTime (ulong time, ulong ns_interval)
        {
            if (time % ns_interval == 0)
            {
                return time;
            }

            return ((time / ns_interval) + 1) * ns_interval;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                try
                {
                    // The settings own the log reader. It is closed according to its concrete
                    // type, disposed and detached, and failures are swallowed so base disposal
                    // still runs.
                    if (m_settings != null && m_settings.logReader != null)
                    {
                        if (m_settings.logReader is LogReader)
                        {
                            if ((m_settings.logReader as LogReader).is_open())
                            {
                                (m_settings.logReader as LogReader).close();
                            }
                        }
                        else if (m_settings.logReader is MergingLogReader)
                        {
                            (m_settings.logReader as MergingLogReader).close();
                        }
                        m_settings.logReader.Dispose();
                        m_settings.logReader = null;
                    }
                }
                catch (Exception)
                {
                    //swallow
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(histogram_window));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewTypeSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.viewNotesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewErrorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewWarningsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewSplitSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.viewSplitBarsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewJoinBarsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.histogramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.histogramSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.histogramFitVertAxisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.beforeRangeSetSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.histogramAddTimeRangeFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.histogramAddTimeRangeTypeFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.beforeCancelSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.histogramCancelProcessing = new System.Windows.Forms.ToolStripMenuItem();
            this.histogramRestartProcessing = new System.Windows.Forms.ToolStripMenuItem();
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.panelMain = new System.Windows.Forms.Panel();
            this.buttonSplitBars = new System.Windows.Forms.Button();
            this.buttonJoinBars = new System.Windows.Forms.Button();
            this.loadingSpinner = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonHorzZoomIn = new System.Windows.Forms.Button();
            this.buttonHorzZoomOut = new System.Windows.Forms.Button();
            this.labelTime1 = new System.Windows.Forms.Label();
            this.labelTime0 = new System.Windows.Forms.Label();
            this.buttonVertZoomIn = new System.Windows.Forms.Button();
            this.buttonVertZoomOut = new System.Windows.Forms.Button();
            this.labelYAxis = new VerticalLabel();
            this.barGraph = new BarGraph();
            this.menuStrip1.SuspendLayout();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loadingSpinner)).BeginInit();
            this.SuspendLayout();
            // 
            // hScrollBar1
            // 
            this.hScrollBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.hScrollBar1.Location = new System.Drawing.Point(0, 393);
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Size = new System.Drawing.Size(638, 13);
            this.hScrollBar1.TabIndex = 3;
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.buttonSplitBars);
            this.panelMain.Controls.Add(this.buttonJoinBars);
            this.panelMain.Controls.Add(this.loadingSpinner);
            this.panelMain.Controls.Add(this.label1);
            this.panelMain.Controls.Add(this.buttonHorzZoomIn);
            this.panelMain.Controls.Add(this.buttonHorzZoomOut);
            this.panelMain.Controls.Add(this.labelTime1);
            this.panelMain.Controls.Add(this.labelTime0);
            this.panelMain.Controls.Add(this.buttonVertZoomIn);
            this.panelMain.Controls.Add(this.buttonVertZoomOut);
            this.panelMain.Controls.Add(this.labelYAxis);
            this.panelMain.Controls.Add(this.barGraph);
            this.panelMain.Controls.Add(this.hScrollBar1);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(638, 406);
            this.panelMain.TabIndex = 5;
            // 
            // buttonSplitBars
            // 
            this.buttonSplitBars.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSplitBars.Image = ((System.Drawing.Image)(resources.GetObject("buttonSplitBars.Image")));
            this.buttonSplitBars.Location = new System.Drawing.Point(474, 368);
            this.buttonSplitBars.Name = "buttonSplitBars";
            this.buttonSplitBars.Size = new System.Drawing.Size(24, 24);
            this.buttonSplitBars.TabIndex = 10;
            this.buttonSplitBars.UseVisualStyleBackColor = true;
            // 
            // buttonJoinBars
            // 
            this.buttonJoinBars.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonJoinBars.Image = ((System.Drawing.Image)(resources.GetObject("buttonJoinBars.Image")));
            this.buttonJoinBars.Location = new System.Drawing.Point(450, 368);
            this.buttonJoinBars.Name = "buttonJoinBars";
            this.buttonJoinBars.Size = new System.Drawing.Size(24, 24);
            this.buttonJoinBars.TabIndex = 9;
            this.buttonJoinBars.UseVisualStyleBackColor = true;
            // 
            // loadingSpinner
            // 
            this.loadingSpinner.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.loadingSpinner.Image = ((System.Drawing.Image)(resources.GetObject("loadingSpinner.Image")));
            this.loadingSpinner.Location = new System.Drawing.Point(6, 373);
            this.loadingSpinner.Name = "loadingSpinner";
            this.loadingSpinner.Size = new System.Drawing.Size(16, 16);
            this.loadingSpinner.TabIndex = 12;
            this.loadingSpinner.TabStop = false;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(136, 371);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(308, 18);
            this.label1.TabIndex = 11;
            this.label1.Text = "Time";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // buttonHorzZoomIn
            // 
            this.buttonHorzZoomIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonHorzZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("buttonHorzZoomIn.Image")));
            this.buttonHorzZoomIn.Location = new System.Drawing.Point(530, 368);
            this.buttonHorzZoomIn.Name = "buttonHorzZoomIn";
            this.buttonHorzZoomIn.Size = new System.Drawing.Size(24, 24);
            this.buttonHorzZoomIn.TabIndex = 14;
            this.buttonHorzZoomIn.UseVisualStyleBackColor = true;
            // 
            // buttonHorzZoomOut
            // 
            this.buttonHorzZoomOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonHorzZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("buttonHorzZoomOut.Image")));
            this.buttonHorzZoomOut.Location = new System.Drawing.Point(506, 368);
            this.buttonHorzZoomOut.Name = "buttonHorzZoomOut";
            this.buttonHorzZoomOut.Size = new System.Drawing.Size(24, 24);
            this.buttonHorzZoomOut.TabIndex = 13;
            this.buttonHorzZoomOut.UseVisualStyleBackColor = true;
            // 
            // labelTime1
            // 
            this.labelTime1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTime1.AutoSize = true;
            this.labelTime1.Location = new System.Drawing.Point(560, 373);
            this.labelTime1.Name = "labelTime1";
            this.labelTime1.Size = new System.Drawing.Size(70, 13);
            this.labelTime1.TabIndex = 8;
            this.labelTime1.Text = "00:00:00.000";
            // 
            // labelTime0
            // 
            this.labelTime0.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelTime0.AutoSize = true;
            this.labelTime0.Location = new System.Drawing.Point(60, 373);
            this.labelTime0.Name = "labelTime0";
            this.labelTime0.Size = new System.Drawing.Size(70, 13);
            this.labelTime0.TabIndex = 7;
            this.labelTime0.Text = "00:00:00.000";
            // 
            // buttonVertZoomIn
            // 
            this.buttonVertZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("buttonVertZoomIn.Image")));
            this.buttonVertZoomIn.Location = new System.Drawing.Point(3, 6);
            this.buttonVertZoomIn.Name = "buttonVertZoomIn";
            this.buttonVertZoomIn.Size = new System.Drawing.Size(24, 24);
            this.buttonVertZoomIn.TabIndex = 5;
            this.buttonVertZoomIn.UseVisualStyleBackColor = true;
            // 
            // buttonVertZoomOut
            // 
            this.buttonVertZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("buttonVertZoomOut.Image")));
            this.buttonVertZoomOut.Location = new System.Drawing.Point(3, 33);
            this.buttonVertZoomOut.Name = "buttonVertZoomOut";
            this.buttonVertZoomOut.Size = new System.Drawing.Size(24, 24);
            this.buttonVertZoomOut.TabIndex = 6;
            this.buttonVertZoomOut.UseVisualStyleBackColor = true;
            // 
            // labelYAxis
            // 
            this.labelYAxis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.labelYAxis.Location = new System.Drawing.Point(12, 63);
            this.labelYAxis.Name = "labelYAxis";
            this.labelYAxis.Size = new System.Drawing.Size(15, 292);
            this.labelYAxis.TabIndex = 4;
            this.labelYAxis.Text = "Message Count";
            this.labelYAxis.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // barGraph
            // 
            this.barGraph.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.barGraph.BackColor = System.Drawing.SystemColors.Window;
            this.barGraph.Location = new System.Drawing.Point(63, 6);
            this.barGraph.Name = "barGraph";
            this.barGraph.offsetFromUTC = 0;
            this.barGraph.Size = new System.Drawing.Size(563, 358);
            this.barGraph.TabIndex = 0;
            this.barGraph.TabStop = false;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.histogramToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(706, 24);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.Visible = false;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.fileToolStripMenuItem.MergeIndex = -1;
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewTypeSeparator,
            this.viewNotesToolStripMenuItem,
            this.viewErrorsToolStripMenuItem,
            this.viewWarningsToolStripMenuItem,
            this.viewSplitSeparator,
            this.viewSplitBarsToolStripMenuItem,
            this.viewJoinBarsToolStripMenuItem});
            this.viewToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.viewToolStripMenuItem.MergeIndex = -1;
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.viewToolStripMenuItem.Text = "&View";
            // 
            // viewTypeSeparator
            // 
            this.viewTypeSeparator.Name = "viewTypeSeparator";
            this.viewTypeSeparator.Size = new System.Drawing.Size(6, 25);
            this.viewTypeSeparator.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.viewTypeSeparator.MergeIndex = 300;
            // 
            // viewNotesToolStripMenuItem
            // 
            this.viewNotesToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.viewNotesToolStripMenuItem.MergeIndex = 301;
            this.viewNotesToolStripMenuItem.Name = "viewNotesToolStripMenuItem";
            this.viewNotesToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.viewNotesToolStripMenuItem.Text = "Show &Notes";
            // 
            // viewErrorsToolStripMenuItem
            // 
            this.viewErrorsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.viewErrorsToolStripMenuItem.MergeIndex = 302;
            this.viewErrorsToolStripMenuItem.Name = "viewErrorsToolStripMenuItem";
            this.viewErrorsToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.viewErrorsToolStripMenuItem.Text = "Show &Errors";
            // 
            // viewWarningsToolStripMenuItem
            // 
            this.viewWarningsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.viewWarningsToolStripMenuItem.MergeIndex = 303;
            this.viewWarningsToolStripMenuItem.Name = "viewWarningsToolStripMenuItem";
            this.viewWarningsToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.viewWarningsToolStripMenuItem.Text = "Show &Warnings";
            // 
            // viewSplitSeparator
            // 
            this.viewSplitSeparator.Name = "viewSplitSeparator";
            this.viewSplitSeparator.Size = new System.Drawing.Size(6, 25);
            this.viewSplitSeparator.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.viewSplitSeparator.MergeIndex = 304;
            // 
            // viewSplitBarsToolStripMenuItem
            // 
            this.viewSplitBarsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.viewSplitBarsToolStripMenuItem.MergeIndex = 305;
            this.viewSplitBarsToolStripMenuItem.Name = "viewSplitBarsToolStripMenuItem";
            this.viewSplitBarsToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.viewSplitBarsToolStripMenuItem.Text = "S&plit Bars";
            // 
            // viewJoinBarsToolStripMenuItem
            // 
            this.viewJoinBarsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.viewJoinBarsToolStripMenuItem.MergeIndex = 306;
            this.viewJoinBarsToolStripMenuItem.Name = "viewJoinBarsToolStripMenuItem";
            this.viewJoinBarsToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.viewJoinBarsToolStripMenuItem.Text = "&Join Bars";
            // 
            // histogramToolStripMenuItem
            // 
            this.histogramToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.histogramSettingsToolStripMenuItem,
            this.histogramFitVertAxisToolStripMenuItem,
            this.beforeRangeSetSeparator,
            this.histogramAddTimeRangeFilter,
            this.histogramAddTimeRangeTypeFilter,
            this.beforeCancelSeparator,
            this.histogramCancelProcessing,
            this.histogramRestartProcessing});
            this.histogramToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.histogramToolStripMenuItem.MergeIndex = 3;
            this.histogramToolStripMenuItem.Name = "histogramToolStripMenuItem";
            this.histogramToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.histogramToolStripMenuItem.Text = "H&istogram";
            // 
            // histogramSettingsToolStripMenuItem
            // 
            this.histogramSettingsToolStripMenuItem.Name = "histogramSettingsToolStripMenuItem";
            this.histogramSettingsToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.histogramSettingsToolStripMenuItem.Text = "&Settings...";
            this.histogramSettingsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("histogram.Image")));
            this.histogramSettingsToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            // 
            // histogramFitVertAxisToolStripMenuItem
            // 
            this.histogramFitVertAxisToolStripMenuItem.Name = "histogramFitVertAxisToolStripMenuItem";
            this.histogramFitVertAxisToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.histogramFitVertAxisToolStripMenuItem.Text = "&Fit Vertical Axis Now";
            // 
            // beforeRangeSetSeparator
            // 
            this.beforeRangeSetSeparator.Name = "beforeRangeSetSeparator";
            this.beforeRangeSetSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // histogramAddTimeRangeFilter
            // 
            this.histogramAddTimeRangeFilter.Name = "histogramAddTimeRangeFilter";
            this.histogramAddTimeRangeFilter.Size = new System.Drawing.Size(190, 22);
            this.histogramAddTimeRangeFilter.Text = "Add &Time Range Filter on Log Window";
            // 
            // histogramAddTimeRangeTypeFilter
            // 
            this.histogramAddTimeRangeTypeFilter.Name = "histogramAddTimeRangeTypeFilter";
            this.histogramAddTimeRangeTypeFilter.Size = new System.Drawing.Size(190, 22);
            this.histogramAddTimeRangeTypeFilter.Text = "Add Time Range / &Message Type Filter on Log Window";
            // 
            // beforeCancelSeparator
            // 
            this.beforeCancelSeparator.Name = "beforeCancelSeparator";
            this.beforeCancelSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // histogramCancelProcessing
            // 
            this.histogramCancelProcessing.Name = "histogramCancelProcessing";
            this.histogramCancelProcessing.Size = new System.Drawing.Size(190, 22);
            this.histogramCancelProcessing.Text = "&Cancel Histogram Processing";
            // 
            // histogramRestartProcessing
            // 
            this.histogramRestartProcessing.Name = "histogramRestartProcessing";
            this.histogramRestartProcessing.Size = new System.Drawing.Size(190, 22);
            this.histogramRestartProcessing.Text = "&Restart Histogram Processing";
            // 
            // histogram_window
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(638, 406);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(427, 211);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "histogram_window";
            this.Text = "PELMEDEX Histogram";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loadingSpinner)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
