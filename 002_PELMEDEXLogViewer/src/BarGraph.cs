/*
 * Draws the histogram's stacked bars inside histogram_window and handles selection, tooltips and
 * double-click navigation on them. The control keeps no counts of its own. Every paint, tooltip
 * and hit test reads the owner's m_virtualBuckets, m_numberOfBucketsPerBar, m_zoomFactor,
 * m_zoomPixelOffset and m_settings. So OwnerHistogram must be set before it paints, and
 * OnUpdateNumberOfBuckets must run whenever any of those change so that m_logicalBarWidth matches
 * them. Bar index and pixel column convert both ways through one formula, LEFT_PIXEL_BOUNDRY + bar
 * * m_logicalBarWidth - m_zoomPixelOffset, shared by painting, invalidation and BarFromPosition.
 * The selection is two bar indices, an anchor and a moving end, in either order.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    public partial class histogram_window : System.Windows.Forms.Form
    {
        /// <summary>
        /// Nested inside histogram_window so it can read the owner's private bucket list, zoom
        /// state, settings and the LEFT_PIXEL_BOUNDRY and RIGHT_PIXEL_BOUNDRY margins directly.
        /// </summary>
        class BarGraph : System.Windows.Forms.UserControl
        {
            /// <summary>
            /// One tooltip for the whole control; its title and text are swapped as the pointer
            /// moves from bar to bar rather than keeping one tooltip per bar.
            /// </summary>
            private ToolTip m_tip = new ToolTip();
            /// <summary>
            /// Bar whose data the tooltip currently holds, or -1 before the first one; lets
            /// MouseMove skip rebuilding the text while the pointer stays on the same bar.
            /// </summary>
            private int m_tipBarNum = -1;

            /// <summary>
            /// Owning window whose fields drive all drawing and hit testing; null until
            /// OwnerHistogram is set.
            /// </summary>
            private histogram_window m_Owner;

            /// <summary>
            /// Blank pixels left at the right of each bar so neighbouring bars stay distinct; set
            /// to 20, 10, 2 or 0 from m_logicalBarWidth by OnUpdateNumberOfBuckets.
            /// </summary>
            internal int m_barPadding;
            /// <summary>
            /// Width in pixels of one bar across the whole zoomed plot, kept fractional so the bars
            /// tile the plot exactly; bar n spans from (int)(n*w) to (int)((n+1)*w)-1 past the left
            /// margin, minus the scroll offset. The owner also reads it to place the view when
            /// zooming to a selection.
            /// </summary>
            internal double m_logicalBarWidth = 1.0;

            /// <summary>
            /// Offset handed to Helpers.timestamp_as_string when tooltip times are formatted; the
            /// owner sets it when settings arrive and when the time-zone option changes.
            /// </summary>
            private int m_offsetFromUTC;

            /// <summary>
            /// True from a left click until the button is released or capture is lost; while set,
            /// MouseMove moves the selection end and does not update the tooltip.
            /// </summary>
            private bool m_SelectionActive = false;
            /// <summary>
            /// Anchor bar of the selection, -1 when there is none.
            /// </summary>
            private int m_SelectionStartBar = -1;
            /// <summary>
            /// Moving end of the selection; it is below the anchor after a leftward drag, so every
            /// reader orders the pair before using it.
            /// </summary>
            private int m_SelectionStopBar = -1;

            /// <summary> 
            /// Required designer variable.
            /// </summary>
            private System.ComponentModel.IContainer components;

            /// <summary>
            /// Configures painting and the tooltip, then wires the control's own mouse and resize
            /// handlers; the owner is attached afterwards through OwnerHistogram.
            /// </summary>
            public BarGraph()
            {
                m_Owner = null;

                // With UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer all drawing
                // happens in OnPaint into a back buffer. Opaque together with the empty
                // OnPaintBackground means nothing erases first, so OnPaint must cover every pixel.
                // ResizeRedraw repaints the whole control after a size change.
                this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
                this.SetStyle(ControlStyles.ResizeRedraw, true);
                // Not selectable, so clicking on the graph does not move keyboard focus to it.
                this.SetStyle(ControlStyles.Selectable, false);
                this.SetStyle(ControlStyles.UserPaint, true);
                this.SetStyle(ControlStyles.Opaque, true);

                // Required designer variable.
                InitializeComponent();

                // ShowAlways shows the tooltip even when the form is not active; an AutoPopDelay
                // of 500000 ms keeps it up for minutes, and a ReshowDelay of 1 ms makes moving to
                // another bar show the new text at once.
                m_tip.ShowAlways = true;
                m_tip.InitialDelay = 500;
                m_tip.ReshowDelay = 1;
                m_tip.AutoPopDelay = 500000;

                // Hover, resize and the mouse-button handlers that implement selection and
                // navigation.
                this.MouseMove += new MouseEventHandler(this.BarGraph_MouseMove);
                this.Resize += new EventHandler(this.BarGraph_Resize);

                this.MouseDown += new MouseEventHandler(this.BarGraph_MouseDown);
                this.MouseUp += new MouseEventHandler(this.BarGraph_MouseUp);
                this.MouseDoubleClick += new MouseEventHandler(this.BarGraph_MouseDoubleClick);
                this.MouseCaptureChanged += new EventHandler(this.BarGraph_MouseCaptureChanged);
            }

            /// <summary>
            /// Called by the owner when its context menu opens.
            /// </summary>
            public void hideToolTip()
            {
                if (m_tip != null)
                {
                    m_tip.Hide(this);
                }
            }

            /// <summary>
            /// Forgets the selection without repainting; callers either invalidate afterwards or
            /// are on a path that repaints the whole control.
            /// </summary>
            public void ClearSelection ()
            {
                m_SelectionStartBar = -1;
                m_SelectionStopBar = -1;
            }

            /// <summary>
            /// Repaints the previously selected span before forgetting it so its highlight
            /// disappears; the repaint happens only when both ends are set.
            /// </summary>
            private void ClearSelectionWithInvalidate ()
            {
                if (m_SelectionStartBar != -1 && m_SelectionStopBar != -1)
                {
                    InvalidateBars (m_SelectionStartBar, m_SelectionStopBar);
                }
                ClearSelection();
            }

            /// <summary>
            /// Reports the selection as an ordered, inclusive bar range: anchor 7 with end 3 yields
            /// Start 3 and End 7. Returns false and leaves Start and End untouched when either end
            /// is -1; the owner uses this to decide whether to offer the selection commands.
            /// </summary>
            public bool GetSelectionRangeBars (ref int Start, ref int End)
            {
                if (m_SelectionStartBar == -1 || m_SelectionStopBar == -1)
                {
                    return false;
                }

                if (m_SelectionStartBar <= m_SelectionStopBar)
                {
                    Start = m_SelectionStartBar;
                    End = m_SelectionStopBar;
                }
                else
                {
                    Start = m_SelectionStopBar;
                    End = m_SelectionStartBar;
                }

                return true;
            }

            /// <summary>
            /// Invalidates the full-height strip over bars iBarStart to iBarStop inclusive, in
            /// either order. With m_logicalBarWidth 12.5 and no scroll, bars 2..3 run from x = 11 +
            /// 25 = 36 to 11 + 50 - 1 = 60, a rectangle 25 pixels wide.
            /// </summary>
            private void InvalidateBars (int iBarStart, int iBarStop)
            {
                Rectangle invalidRect;
                if (iBarStart <= iBarStop)
                {
                    int barPixelStart = LEFT_PIXEL_BOUNDRY + (int)(iBarStart * m_logicalBarWidth) - m_Owner.m_zoomPixelOffset;
                    int barPixelStop = LEFT_PIXEL_BOUNDRY + (int)((iBarStop + 1) * m_logicalBarWidth) - 1 - m_Owner.m_zoomPixelOffset;
                    invalidRect = new Rectangle (barPixelStart, 0, barPixelStop - barPixelStart + 1, this.ClientSize.Height);
                }
                else
                {
                    int barPixelStart = LEFT_PIXEL_BOUNDRY + (int)(iBarStop * m_logicalBarWidth) - m_Owner.m_zoomPixelOffset;
                    int barPixelStop = LEFT_PIXEL_BOUNDRY + (int)((iBarStart + 1) * m_logicalBarWidth) - 1 - m_Owner.m_zoomPixelOffset;
                    invalidRect = new Rectangle (barPixelStart, 0, barPixelStop - barPixelStart + 1, this.ClientSize.Height);
                }
                this.Invalidate (invalidRect);
            }

            /// <summary>
            /// Bar width, and the scroll range when zoomed, both depend on the client width, so
            /// both are recomputed. The selection is dropped without an explicit invalidate because
            /// ResizeRedraw already repaints everything.
            /// </summary>
            private void BarGraph_Resize(object sender, EventArgs e)
            {
                OnUpdateNumberOfBuckets();
                if (m_Owner != null && m_Owner.m_zoomFactor > 1.0)
                {
                    // Same scroll-range formula as the owner's zoom handlers: zoomed plot width
                    // minus the client width, plus LargeChange. For a 563-pixel client at zoom 2
                    // that is 544 * 2 - 563 + 50 = 575.
                    m_Owner.hScrollBar1.Maximum = (int)((ClientSize.Width - LEFT_PIXEL_BOUNDRY - RIGHT_PIXEL_BOUNDRY) * m_Owner.m_zoomFactor) - ClientSize.Width + m_Owner.hScrollBar1.LargeChange;
                }
                ClearSelection();
            }

            /// <summary>
            /// Left button only. A plain click starts a new one-bar selection at the clicked bar.
            /// Shift or Ctrl keeps the anchor and moves the end to the clicked bar, or sets the
            /// anchor there if there was none. Both paths capture the mouse so MouseMove keeps
            /// extending the selection during a drag, and both hide the tooltip. Exceptions are
            /// swallowed.
            /// </summary>
            private void BarGraph_MouseDown (object sender, System.Windows.Forms.MouseEventArgs e)
            {
                try
                {
                    if (e.Button == System.Windows.Forms.MouseButtons.Left)
                    {
                        bool ctrlKeyPressed = ((System.Windows.Forms.Control.ModifierKeys & Keys.Control) != 0);
                        bool shiftKeyPressed = ((System.Windows.Forms.Control.ModifierKeys & Keys.Shift) != 0);
                        // -1 when the click lands in the left or right margin.
                        int InnerLocation = BarFromPosition(e.Location);

                        if (shiftKeyPressed || ctrlKeyPressed)
                        {
                            if (m_SelectionStartBar == -1)
                            {
                                // this is to extend a selection from a single bar klick
                                m_SelectionStartBar = InnerLocation;
                                InvalidateBars (InnerLocation, InnerLocation);
                            }
                            else
                            {
                                // Invalidates the span covering the old ends and the new one, so
                                // the repaint is correct whether the selection grows or shrinks.
                                int iBarStart = Math.Min (InnerLocation, Math.Min (m_SelectionStartBar, m_SelectionStopBar));
                                int iBarStop = Math.Max (InnerLocation, Math.Max (m_SelectionStartBar, m_SelectionStopBar));
                                InvalidateBars (iBarStart, iBarStop);
                            }
                            m_SelectionStopBar = InnerLocation;
                            m_SelectionActive = true;
                            // Capture keeps mouse moves arriving even outside the control until
                            // the button is released.
                            this.Capture = true;
                            m_tip.Hide (this);
                        }
                        else
                        {
                            // The old highlight is repainted away before the new single-bar
                            // selection replaces it.
                            ClearSelectionWithInvalidate();
                            m_SelectionActive = true;
                            m_SelectionStartBar = InnerLocation;
                            m_SelectionStopBar = InnerLocation;
                            this.Capture = true;
                            m_tip.Hide (this);
                            InvalidateBars (InnerLocation, InnerLocation);
                        }
                    }
                }
                catch (Exception)
                {
                    //swallow
                }
            }

            /// <summary>
            /// Ends the drag; the selection itself stays.
            /// </summary>
            private void BarGraph_MouseUp (object sender, System.Windows.Forms.MouseEventArgs e)
            {
                m_SelectionActive = false;
            }

            /// <summary>
            /// Capture lost without a MouseUp also ends the drag, so m_SelectionActive does not
            /// remain set.
            /// </summary>
            private void BarGraph_MouseCaptureChanged (object sender, EventArgs e)
            {
                m_SelectionActive = false;
            }

            /// <summary>
            /// Does two jobs. When not dragging, it shows a tooltip with the counts of the bar
            /// under the pointer, but only if the pointer is over the coloured stack or the bottom
            /// 10 pixels, not the empty area above. When dragging, it moves the selection end to
            /// the bar under the pointer and repaints the union of the old and new spans.
            /// Exceptions are swallowed.
            /// </summary>
            private void BarGraph_MouseMove(object sender, MouseEventArgs e)
            {
                try
                {
                    if (m_tip != null && m_tip.Active && m_Owner != null && !m_SelectionActive)
                    {
                        int InnerLocation = -1;
                        InnerLocation = BarFromPosition (e.Location);
                        if (InnerLocation >=0)
                        {
                            BucketData innerData = ComputeBucketDataForBar (InnerLocation);

                            // we need to check if the mouse is over the bar itself rather than the empty area above it
                            bool overBar = false;
                            // The bottom 10 pixels always count as on the bar, so even empty or
                            // tiny bars can be hovered.
                            if (e.Location.Y > (this.ClientRectangle.Bottom - 10))
                            {
                                overBar = true;
                            }
                            else
                            {
                                // Stack height in pixels, count / YAxisMessagesPerPixel for each
                                // shown type. For example, 30 errors and 10 notes at 0.5 messages
                                // per pixel give 60 + 20 = 80, so the pointer must be within 80
                                // pixels of the bottom.
                                int lastUsedArea = 0;
                                if (innerData.numErrors > 0 && m_Owner.m_settings.showErrors)
                                {
                                    lastUsedArea += (int)(innerData.numErrors / m_Owner.m_settings.YAxisMessagesPerPixel);
                                }
                                if (innerData.numWarnings > 0 && m_Owner.m_settings.showWarnings)
                                {
                                    lastUsedArea += (int)(innerData.numWarnings / m_Owner.m_settings.YAxisMessagesPerPixel);
                                }
                                if (innerData.numNotes > 0 && m_Owner.m_settings.showNotes)
                                {
                                    lastUsedArea += (int)(innerData.numNotes / m_Owner.m_settings.YAxisMessagesPerPixel);
                                }
                                if (e.Location.Y > (this.ClientRectangle.Bottom - lastUsedArea))
                                {
                                    overBar = true;
                                }
                            }

                            if (overBar)
                            {
                                // The text is rebuilt only when the pointer reaches a different
                                // bar; staying on one bar leaves the shown tooltip alone.
                                if (InnerLocation != m_tipBarNum)
                                {
                                    // Mouse is inside a bar
                                    StringBuilder title = new StringBuilder();
                                    StringBuilder buildString = new StringBuilder();
                                    title.Append ("Bar ");
                                    title.Append (InnerLocation.ToString());
                                    title.Append (" [");
                                    // The title reads like "Bar 3 [start-stop)", a half-open range
                                    // whose stop is the start of the next bar.
                                    title.Append(Helpers.timestamp_as_string(ComputeStartTimeForBar (InnerLocation), m_offsetFromUTC, false));
                                    title.Append("-");
                                    title.Append(Helpers.timestamp_as_string(ComputeStopTimeForBar (InnerLocation), m_offsetFromUTC, false));
                                    title.Append (")");

                                    // Counts are the sum of the bar's buckets; until the loader
                                    // finalizes the bar's last bucket they show as loading.
                                    if (innerData.finalized)
                                    {
                                        buildString.Append ("Error:\t");
                                        buildString.Append (innerData.numErrors);
                                        buildString.Append ("\nWarn:\t");
                                        buildString.Append (innerData.numWarnings);
                                        buildString.Append ("\nNote:\t");
                                        buildString.Append (innerData.numNotes);
                                        buildString.Append ("\nTotal:\t");
                                        buildString.Append (innerData.numNotes + innerData.numErrors + innerData.numWarnings);
                                    }
                                    else
                                    {
                                        buildString.Append ("\nError:\t(loading)");
                                        buildString.Append ("\nWarn:\t(loading)");
                                        buildString.Append ("\nNote:\t(loading)");
                                        buildString.Append ("\nTotal:\t(loading)");
                                    }
                                    // The selection block is appended only when the hovered bar
                                    // lies inside the selection; otherwise the helper returns
                                    // string.Empty.
                                    string selData = BuildToolTipTextForSelectionIf (InnerLocation);
                                    if (selData != string.Empty)
                                    {
                                        buildString.Append ("\n\n");
                                        buildString.Append (selData);
                                    }

                                    m_tip.ToolTipTitle = title.ToString();
                                    m_tip.SetToolTip (this, buildString.ToString());
                                    m_tipBarNum = InnerLocation;
                                }
                            }
                            else
                            {
                                // Over the empty area above a bar, the tooltip is hidden unless it
                                // already shows this same bar.
                                if (m_tipBarNum != InnerLocation)
                                {
                                    m_tip.Hide(this);
                                }
                            }
                        }
                    }

                    // This drag step runs even when the tooltip branch did not. Margin positions
                    // (-1) are ignored, so the end stays at the last valid bar.
                    if (m_SelectionActive)
                    {
                        int oldValue = m_SelectionStopBar;
                        int newValue = BarFromPosition(e.Location);
                        if (newValue != -1)
                        {
                            m_SelectionStopBar = newValue;
                            // If the end was unset, the old span collapses onto the new end.
                            if (oldValue == -1)
                            {
                                oldValue = newValue;
                            }

                            // Create the union of the previous selected bars with the new bars
                            Rectangle oldRect;
                            // Old span from the anchor to the previous end, in either order, using
                            // the same bar-to-pixel formula as InvalidateBars.
                            if (m_SelectionStartBar <= oldValue)
                            {
                                int oldStart = LEFT_PIXEL_BOUNDRY + (int)(m_SelectionStartBar * m_logicalBarWidth) - m_Owner.m_zoomPixelOffset;
                                int oldStop = LEFT_PIXEL_BOUNDRY + (int)((oldValue + 1) * m_logicalBarWidth) - 1 - m_Owner.m_zoomPixelOffset;
                                oldRect = new Rectangle (oldStart, 0, oldStop - oldStart + 1, this.ClientSize.Height);
                            }
                            else
                            {
                                int oldStart = LEFT_PIXEL_BOUNDRY + (int)(oldValue * m_logicalBarWidth) - m_Owner.m_zoomPixelOffset;
                                int oldStop = LEFT_PIXEL_BOUNDRY + (int)((m_SelectionStartBar + 1) * m_logicalBarWidth) - 1 - m_Owner.m_zoomPixelOffset;
                                oldRect = new Rectangle (oldStart, 0, oldStop - oldStart + 1, this.ClientSize.Height);
                            }

                            Rectangle newRect;
                            if (m_SelectionStartBar <= m_SelectionStopBar)
                            {
                                int newStart = LEFT_PIXEL_BOUNDRY + (int)(m_SelectionStartBar * m_logicalBarWidth) - m_Owner.m_zoomPixelOffset;
                                int newStop = LEFT_PIXEL_BOUNDRY + (int)((m_SelectionStopBar + 1) * m_logicalBarWidth) - 1 - m_Owner.m_zoomPixelOffset;
                                newRect = new Rectangle (newStart, 0, newStop - newStart + 1, this.ClientSize.Height);
                            }
                            else
                            {
                                int newStart = LEFT_PIXEL_BOUNDRY + (int)(m_SelectionStopBar * m_logicalBarWidth) - m_Owner.m_zoomPixelOffset;
                                int newStop = LEFT_PIXEL_BOUNDRY + (int)((m_SelectionStartBar + 1) * m_logicalBarWidth) - 1 - m_Owner.m_zoomPixelOffset;
                                newRect = new Rectangle (newStart, 0, newStop - newStart + 1, this.ClientSize.Height);
                            }

                            // Invalidating the union covers bars that left the selection as well
                            // as bars that joined it.
                            this.Invalidate(RectangleUnion(newRect, oldRect));
                        }
                    }
                }
                catch (Exception)
                {
                    //swallow
                }
            }

            /// <summary>
            /// A double-click asks the owning log window to jump to the first timestamp of the
            /// clicked bar. Nothing happens in the margins or when no log window is linked;
            /// exceptions are swallowed.
            /// </summary>
            private void BarGraph_MouseDoubleClick (object sender, System.Windows.Forms.MouseEventArgs e)
            {
                try
                {
                    if (m_Owner != null && m_Owner.m_OwnerLogWindow != null)
                    {
                        int InnerLocation = BarFromPosition (e.Location);
                        if (InnerLocation != -1)
                        {
                            ulong StartTime = ComputeStartTimeForBar (InnerLocation);
                            m_Owner.m_OwnerLogWindow.JumpToTimestamp (new MessageTimestamp (new AbsoluteTime(StartTime)), true);
                        }
                    }
                }
                catch (Exception)
                {
                    //swallow
                }
            }

            private int BarFromPosition (Point Location)
            {
                return BarFromPosition (Location.X);
            }

            /// <summary>
            /// Converts a client x coordinate to a bar index on the zoomed plot, or -1 inside
            /// either margin. With m_logicalBarWidth 12.5, no scroll and x = 50: 50 - 11 = 39, and
            /// 39 / 12.5 = 3.12 gives bar 3. Scrolled by 100 pixels, the same x gives 139 / 12.5,
            /// bar 11.
            /// </summary>
            private int BarFromPosition (int LocationX)
            {
                if (LocationX < LEFT_PIXEL_BOUNDRY || LocationX >= (this.ClientSize.Width - RIGHT_PIXEL_BOUNDRY))
                {
                    return -1;
                }

                double actualX = LocationX - ((double) LEFT_PIXEL_BOUNDRY) + m_Owner.m_zoomPixelOffset;
                return (int)(actualX / m_logicalBarWidth);
            }

            /// <summary>
            /// Sums the owner's buckets that form bar barNum: from barNum*perBar up to, but not
            /// including, the next bar's first bucket, clipped to the list end so the last bar may
            /// hold fewer. With 5 buckets per bar and 23 buckets, bar 4 sums buckets 20..22.
            /// finalized is taken from the last bucket summed, and a bar past the end sums nothing
            /// and reads as not finalized.
            /// </summary>
            private BucketData ComputeBucketDataForBar (int barNum)
            {
                BucketData tempData = new BucketData();
                uint BucketBarBegin = ((uint)(barNum) * m_Owner.m_numberOfBucketsPerBar);
                uint BucketBarEnd = Math.Min (BucketBarBegin + m_Owner.m_numberOfBucketsPerBar, (uint)(m_Owner.m_virtualBuckets.Count));
                for (uint i = BucketBarBegin; i < BucketBarEnd; i++)
                {
                    BucketData data = m_Owner.m_virtualBuckets[(int)i];
                    tempData.numNotes += data.numNotes;
                    tempData.numErrors += data.numErrors;
                    tempData.numWarnings += data.numWarnings;
                    tempData.finalized = data.finalized;
                }
                return tempData;
            }

            /// <summary>
            /// Bar start in the nanosecond time base: startTimeBar plus barNum bar lengths,
            /// converted from milliseconds. With 500 ms bars, bar 3 starts 1,500,000,000 ns after
            /// startTimeBar.
            /// </summary>
            internal ulong ComputeStartTimeForBar (int barNum)
            {
                return m_Owner.m_settings.startTimeBar + (((ulong)(barNum)) * (ulong)(m_Owner.m_settings.millisecondsPerBar * 1000000));
            }

            /// <summary>
            /// Exclusive end of bar barNum, equal to the start of bar barNum + 1; the filters and
            /// the tooltip use it as the range's upper bound.
            /// </summary>
            internal ulong ComputeStopTimeForBar (int barNum)
            {
                return m_Owner.m_settings.startTimeBar + (((ulong)(barNum+1)) * (ulong)(m_Owner.m_settings.millisecondsPerBar * 1000000));
            }

            /// <summary>
            /// Bounding box of two rectangles, one pixel wider and taller than Rectangle.Right and
            /// Bottom alone give; it is used only as an area to invalidate.
            /// </summary>
            private Rectangle RectangleUnion (Rectangle one, Rectangle two)
            {
                // return X and Y minimums
                int resultXmin = Math.Min (one.Left, two.Left);
                int resultYmin = Math.Min (one.Top, two.Top);
                // return X and Y maximums
                int resultXmax = Math.Max (one.Right, two.Right);
                int resultYmax = Math.Max (one.Bottom, two.Bottom);
                return new Rectangle (resultXmin, resultYmin, resultXmax - resultXmin + 1, resultYmax - resultYmin + 1);
            }

            /// <summary>
            /// Builds the tooltip's selection block when bucketNum, a bar index, lies within the
            /// ordered selection, and returns string.Empty otherwise. Totals cover every selected
            /// bar, but if any of them is not finalized the whole block shows loading instead, with
            /// totalError = -1 as the marker. Exceptions also yield string.Empty.
            /// </summary>
            private string BuildToolTipTextForSelectionIf (int bucketNum)
            {
                try
                {
                    if (m_SelectionStartBar == -1 || m_SelectionStopBar == -1)
                    {
                        return string.Empty;
                    }

                    int nStartBar = 0;
                    int nStopBar = 0;
                    if (m_SelectionStartBar <= m_SelectionStopBar)
                    {
                        nStartBar = m_SelectionStartBar;
                        nStopBar = m_SelectionStopBar;
                    }
                    else
                    {
                        nStartBar = m_SelectionStopBar;
                        nStopBar = m_SelectionStartBar;
                    }

                    if ((bucketNum < nStartBar) || (bucketNum > nStopBar))
                    {
                        return string.Empty;
                    }

                   StringBuilder results = new StringBuilder();
                    results.Append("Selection: [");
                    results.Append(Helpers.timestamp_as_string(ComputeStartTimeForBar (nStartBar), m_offsetFromUTC, false));
                    results.Append("-");
                    results.Append(Helpers.timestamp_as_string(ComputeStopTimeForBar (nStopBar), m_offsetFromUTC, false));
                    results.Append(")\n");

                    results.Append("Bar ");
                    results.Append(nStartBar.ToString());
                    if (nStartBar != nStopBar)
                    {
                        results.Append(" to ");
                        results.Append(nStopBar.ToString());
                    }
                    results.Append("\n");
                    int totalError = 0;
                    int totalWarn = 0;
                    int totalNote = 0;
                    // Stops at the first unfinalized bar; a real sum of counts cannot be -1, so
                    // that value signals loading below.
                    for (int i = nStartBar; i <= nStopBar; i++)
                    {
                        BucketData data = ComputeBucketDataForBar (i);
                        if (!(data.finalized))
                        {
                            // see if any of the "bars" are in a final state, if not, we'll show "loading message" and not update
                            totalError = -1;
                            break;
                        }
                        totalError += data.numErrors;
                        totalWarn += data.numWarnings; 
                        totalNote += data.numNotes;
                    }

                    if (totalError > -1)
                    {
                        results.Append("Error:\t");
                        results.Append(totalError);
                        results.Append("\nWarn:\t");
                        results.Append(totalWarn);
                        results.Append("\nNote:\t");
                        results.Append(totalNote);
                        results.Append("\nTotal:\t");
                        results.Append(totalNote + totalWarn + totalError);
                    }
                    else
                    {
                        results.Append("\nError:\t(loading)");
                        results.Append("\nWarn:\t(loading)");
                        results.Append("\nNote:\t(loading)");
                        results.Append("\nTotal:\t(loading)");
                    }

                    return results.ToString();
                }
                catch(Exception)
                {
                    //swallow
                }
                return string.Empty;
            }

            // Create/destroy Methods:
            /// <summary> 
            /// Clean up any resources being used.
            /// </summary>
            protected override void Dispose( bool disposing )
            {
                if( disposing && (components != null) )
                {
                    components.Dispose();
                }
                base.Dispose( disposing );
            }

            #region Component Designer generated code
            /// <summary> 
            /// Required method for Designer support - do not modify 
            /// the contents of this method with the code editor.
            /// </summary>
            private void InitializeComponent()
            {
                this.SuspendLayout();
                // 
                // BarGraph
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = AutoScaleMode.Font;
                this.Name = "BarGraph";
                this.Size = new System.Drawing.Size(272, 172);
                this.ResumeLayout(false);
            }
            #endregion

            // Paint methods
            protected override void OnPaintBackground (PaintEventArgs e)
            {
                // By nulling event, we get control of background painting in OnPaint handler.
                // This allows us to avoid background flicker on repaint.
            }

            /// <summary>
            /// Paints every pixel itself because background erasing is disabled. The order is: left
            /// margin with tick marks, selection highlight, right margin, bars clipped to the plot,
            /// scroll arrows, then a one-pixel border. Any exception is swallowed, leaving that
            /// frame partly drawn.
            /// </summary>
            protected override void OnPaint (PaintEventArgs e)
            {
                // have to clear the event or a weird flicker happens when update is called
                base.OnPaint(e);
                try
                {
                    // Draw the bars
                    e.Graphics.FillRectangle(SystemBrushes.Window, 0, 0, LEFT_PIXEL_BOUNDRY, this.ClientRectangle.Height); // fill in white area
                    Rectangle clientBounds = this.ClientRectangle;
                    // Tick marks every 20 pixels up from the bottom in the left margin; the
                    // owner's axis labels are 40 pixels apart, matching every second tick.
                    for (int iYOffset = clientBounds.Bottom; iYOffset > clientBounds.Top; iYOffset -= 20)
                    {
                        e.Graphics.DrawLine(SystemPens.WindowText, 0, iYOffset, 6, iYOffset);
                    }

                    // Bar count rounds up so a final partial bar counts: 23 buckets at 5 per bar
                    // give 5 bars.
                    int barsToBeDrawn = (int)(Math.Ceiling ((double)(m_Owner.m_virtualBuckets.Count) / m_Owner.m_numberOfBucketsPerBar));

                    // Compute start and end location of selected bars
                    int selectionStartIfAny = -1;
                    int selectionStopIfAny = -1;
                    // The highlight runs from the first selected bar's left edge to the last
                    // selected bar's right edge minus its padding. It is painted before the bars,
                    // and OnPaintSingleBar then fills the empty space of selected bars with the
                    // same Highlight colour.
                    if (m_SelectionStartBar != -1 && m_SelectionStopBar != -1)
                    {
                        int selectionXStart;
                        int selectionXStop;
                        if (m_SelectionStartBar <= m_SelectionStopBar)
                        {
                            int selStart = LEFT_PIXEL_BOUNDRY + (int)(m_SelectionStartBar * m_logicalBarWidth) - m_Owner.m_zoomPixelOffset;
                            int selStop = LEFT_PIXEL_BOUNDRY + (int)((m_SelectionStopBar + 1) * m_logicalBarWidth) - 1 - m_Owner.m_zoomPixelOffset;
                            selectionXStart = selStart;
                            selectionXStop = selStop - m_barPadding;
                            selectionStartIfAny = m_SelectionStartBar;
                            selectionStopIfAny = m_SelectionStopBar;
                        }
                        else
                        {
                            int selStart = LEFT_PIXEL_BOUNDRY + (int)(m_SelectionStopBar * m_logicalBarWidth) - m_Owner.m_zoomPixelOffset;
                            int selStop = LEFT_PIXEL_BOUNDRY + (int)((m_SelectionStartBar + 1) * m_logicalBarWidth) - 1 - m_Owner.m_zoomPixelOffset;
                            selectionXStart = selStart;
                            selectionXStop = selStop - m_barPadding;
                            selectionStartIfAny = m_SelectionStopBar;
                            selectionStopIfAny = m_SelectionStartBar;
                        }

                        // The highlight is full height behind the stacks; bars drawn next cover
                        // only their own coloured parts.
                        e.Graphics.FillRectangle (SystemBrushes.Highlight, selectionXStart, 0, selectionXStop - selectionXStart, clientBounds.Bottom);
                    }

                    // The right margin is cleared after the highlight, so a selection running past
                    // the plot edge is covered there; two extra pixels left of the margin are
                    // cleared too.
                    e.Graphics.FillRectangle(SystemBrushes.Window, this.ClientSize.Width - RIGHT_PIXEL_BOUNDRY - 2, 0, RIGHT_PIXEL_BOUNDRY + 2, this.ClientRectangle.Height); // fill in white area

                    if (m_Owner != null && barsToBeDrawn > 0 && m_Owner.m_settings != null)
                    {
                        // We'll clip to the area so we don't draw anywhere we shouldn't, and then restore it after we are done.
                        RectangleF savedClip = e.Graphics.ClipBounds;
                        // Clips to the plot between the margins so bars and labels scrolled partly
                        // out of view cannot draw over the margins.
                        e.Graphics.SetClip (new Rectangle (LEFT_PIXEL_BOUNDRY, 0, this.ClientSize.Width - LEFT_PIXEL_BOUNDRY - RIGHT_PIXEL_BOUNDRY, this.ClientSize.Height));

                        // This is what we draw - all the messages inside a single bar on the horizontal axis
                        BucketData accumalatedData = new BucketData();
                        // Buckets are walked once in order. When a bucket belongs to a later bar,
                        // the accumulated bar is drawn and the accumulator reset.
                        uint currentBarNumber = 0;
                        for (int iBucketNumber = 0; iBucketNumber < m_Owner.m_virtualBuckets.Count; iBucketNumber++)
                        {
                            // See if we need to "draw" a bar before accumulating the counts for the next bar
                            uint curBarNum = (uint)(iBucketNumber / m_Owner.m_numberOfBucketsPerBar);
                            if (curBarNum > currentBarNumber)
                            {
                                // With no selection both bounds are -1; the uint bar number is
                                // compared as a long, so no bar counts as selected.
                                bool selected = (currentBarNumber >= selectionStartIfAny && currentBarNumber <= selectionStopIfAny);
                                // Marks the last selected bar so its right padding is left
                                // unhighlighted and the highlight ends where that bar does.
                                bool selectedRightSide = (currentBarNumber == selectionStopIfAny);
                                OnPaintSingleBar (e, currentBarNumber, accumalatedData, selected, selectedRightSide);
                                accumalatedData.reset();
                                currentBarNumber = curBarNum;
                            }

                            BucketData Data = m_Owner.m_virtualBuckets[iBucketNumber];
                            accumalatedData.numNotes += Data.numNotes;
                            accumalatedData.numErrors += Data.numErrors;
                            accumalatedData.numWarnings += Data.numWarnings;
                            accumalatedData.finalized = Data.finalized;
                        }
                        bool selectedLast = (currentBarNumber >= selectionStartIfAny && currentBarNumber <= selectionStopIfAny);
                        bool selectedRightSideLast = (currentBarNumber == selectionStopIfAny);
                        // No later bucket triggers the final bar, so it is drawn after the loop.
                        OnPaintSingleBar (e, currentBarNumber, accumalatedData, selectedLast, selectedRightSideLast);

                        // We're done drawing, so restore the old clip boundries
                        e.Graphics.SetClip (savedClip);
                    }                    

                    // Draw the left and right arrows if we are in a boundry situation.
                    if (m_Owner.hScrollBar1.Enabled)
                    {
                        // Draw the left arrow if we can scroll to the left still
                        if (m_Owner.hScrollBar1.Value > m_Owner.hScrollBar1.Minimum)
                        {
                            // Three offset red chevrons near the bottom-left corner, drawn while
                            // the scroll value is above its minimum, that is, while more bars lie
                            // to the left.
                            e.Graphics.DrawLine (Pens.Red, 5, ClientSize.Height - 5, 2, ClientSize.Height - 8);
                            e.Graphics.DrawLine (Pens.Red, 2, ClientSize.Height - 8, 5, ClientSize.Height - LEFT_PIXEL_BOUNDRY);

                            e.Graphics.DrawLine (Pens.Red, 6, ClientSize.Height - 5, 3, ClientSize.Height - 8);
                            e.Graphics.DrawLine (Pens.Red, 3, ClientSize.Height - 8, 6, ClientSize.Height - LEFT_PIXEL_BOUNDRY);

                            e.Graphics.DrawLine (Pens.Red, 7, ClientSize.Height - 5, 4, ClientSize.Height - 8);
                            e.Graphics.DrawLine (Pens.Red, 4, ClientSize.Height - 8, 7, ClientSize.Height - LEFT_PIXEL_BOUNDRY);
                        }

                        // Draw the right arrow if we have more scrolling to the right
                        if (m_Owner.hScrollBar1.Value <= (m_Owner.hScrollBar1.Maximum - m_Owner.hScrollBar1.LargeChange))
                        {
                            // Matching chevrons at the bottom right while the value is at or below
                            // Maximum - LargeChange.
                            e.Graphics.DrawLine (Pens.Red, ClientSize.Width - 5, ClientSize.Height - 5, ClientSize.Width - 2, ClientSize.Height - 8);
                            e.Graphics.DrawLine (Pens.Red, ClientSize.Width - 2, ClientSize.Height - 8, ClientSize.Width - 5, ClientSize.Height - LEFT_PIXEL_BOUNDRY);

                            e.Graphics.DrawLine (Pens.Red, ClientSize.Width - 6, ClientSize.Height - 5, ClientSize.Width - 3, ClientSize.Height - 8);
                            e.Graphics.DrawLine (Pens.Red, ClientSize.Width - 3, ClientSize.Height - 8, ClientSize.Width - 6, ClientSize.Height - LEFT_PIXEL_BOUNDRY);

                            e.Graphics.DrawLine (Pens.Red, ClientSize.Width - 7, ClientSize.Height - 5, ClientSize.Width - 4, ClientSize.Height - 8);
                            e.Graphics.DrawLine (Pens.Red, ClientSize.Width - 4, ClientSize.Height - 8, ClientSize.Width - 7, ClientSize.Height - LEFT_PIXEL_BOUNDRY);
                        }
                    }

                    // The border is drawn last so nothing overwrites it.
                    e.Graphics.DrawRectangle (SystemPens.WindowText, clientBounds.Left, clientBounds.Top, clientBounds.Width - 1, clientBounds.Height - 1);
                }
                catch(Exception)
                {
                    //swallow
                }
            }

            /// <summary>
            /// Draws one bar as a stack: errors at the bottom, then warnings, then notes, each only
            /// when its count is above zero and its type is shown. Colours are pale while the bar
            /// is unfinalized or selected. The space above the stack and the padding column are
            /// filled as well, since the control paints without a background.
            /// </summary>
            private void OnPaintSingleBar (PaintEventArgs e, uint barNum, BucketData data, bool bSelected, bool RightEdgeOfSelection)
            {
                int overallNumberOfMessages = 0;
                // Pixel span of the bar on screen, from the same formula as InvalidateBars and
                // BarFromPosition, so hit tests and drawing agree.
                int barXStart = LEFT_PIXEL_BOUNDRY + (int)(barNum * m_logicalBarWidth) - m_Owner.m_zoomPixelOffset;
                int barXEnd = LEFT_PIXEL_BOUNDRY + (int)((barNum + 1) * m_logicalBarWidth) - 1 - m_Owner.m_zoomPixelOffset;

                // Don't bother doing anything if the bar isn't visible in the client rect
                if (barXEnd < LEFT_PIXEL_BOUNDRY || barXStart > (this.ClientRectangle.Right - RIGHT_PIXEL_BOUNDRY))
                {
                    // A bar wholly outside the plot is skipped; the clip set in OnPaint trims bars
                    // that are partly visible.
                    return;
                }

                int accumulatedHeight = 0;
                // Inclusive span width minus padding: 12.5-pixel bars with padding 2 come out 10
                // or 11 pixels wide, depending on how the edges truncate.
                int barWidth = barXEnd - barXStart - m_barPadding + 1;
                
                // First draw the bar with errors in it
                if (data.numErrors > 0 && m_Owner.m_settings.showErrors)
                {
                    // Height is count / YAxisMessagesPerPixel with a 4-pixel minimum: 30 errors at
                    // 0.5 messages per pixel give 60 pixels, and a single error gets 4.
                    int barHeight = (int)(data.numErrors / m_Owner.m_settings.YAxisMessagesPerPixel);
                    barHeight = Math.Max (barHeight, 4); // make the bar at least a few pixels tall so users can always differentiate bars between low level red and yellow bars
                    Color boxColor = (data.finalized && !bSelected) ? Color.Red : Color.LightPink;
                    OnPaintMy3dBar (e.Graphics, new Rectangle (barXStart, ClientRectangle.Bottom - accumulatedHeight - 1 - barHeight, barWidth, barHeight), boxColor);
                    accumulatedHeight += barHeight;
                    overallNumberOfMessages += data.numErrors;
                }

                // Now add the warnings
                if (data.numWarnings > 0 && m_Owner.m_settings.showWarnings)
                {
                    int barHeight = (int)(data.numWarnings / m_Owner.m_settings.YAxisMessagesPerPixel);
                    barHeight = Math.Max (barHeight, 4); // make the bar at least a few pixels tall so users can always differentiate bars between low level red and yellow bars
                    Color boxColor = (data.finalized && !bSelected) ? Color.DarkGoldenrod : Color.LightYellow;
                    OnPaintMy3dBar (e.Graphics, new Rectangle (barXStart, ClientRectangle.Bottom - accumulatedHeight - 1 - barHeight, barWidth, barHeight), boxColor);
                    accumulatedHeight += barHeight;
                    overallNumberOfMessages += data.numWarnings;
                }

                // Now add the notes
                if (data.numNotes > 0 && m_Owner.m_settings.showNotes)
                {
                    int barHeight = (int)(data.numNotes / m_Owner.m_settings.YAxisMessagesPerPixel);
                    barHeight = Math.Max (barHeight, 4); // make the bar at least a few pixels tall so users can always differentiate bars between low level red and yellow bars
                    Color boxColor = (data.finalized && !bSelected) ? Color.Green : Color.LightGreen;
                    OnPaintMy3dBar (e.Graphics, new Rectangle (barXStart, ClientRectangle.Bottom - accumulatedHeight - 1 - barHeight, barWidth, barHeight), boxColor);
                    accumulatedHeight += barHeight;
                    overallNumberOfMessages += data.numNotes;
                }

                // Fills above the stack in Highlight or Window colour, ending exactly on the
                // stack's top.
                if (accumulatedHeight < ClientRectangle.Height)
                {
                    // Draw a white area above the largest bar
                    e.Graphics.FillRectangle(bSelected ? SystemBrushes.Highlight : SystemBrushes.Window, barXStart, 0, barWidth, ClientRectangle.Bottom - accumulatedHeight);
                }

                // Draw some padding for the larger pixel sizes (that highlights where the boundries are for the bars)
                if (m_barPadding > 0)
                {
                    // Padding column to the right of the bar; it is highlighted inside a selection
                    // except on the selection's last bar, so adjacent selected bars read as one
                    // block.
                    e.Graphics.FillRectangle(bSelected && (!RightEdgeOfSelection) ? SystemBrushes.Highlight : SystemBrushes.Window, barXStart + barWidth, 0, m_barPadding, ClientRectangle.Height);
                }

                // Draw the total - Make sure there is room to do so
                if (barWidth > 30)
                {
                    // Count labels appear only on bars wider than 30 pixels. The label goes above
                    // the stack if at least 20 pixels remain, just inside the stack's top if it
                    // nearly fills the height, or at the top of the plot with an up arrow when the
                    // stack is at least as tall as the control.
                    Brush textBrush = null;
                    Pen textPen = null;
                    bool bDrawArrow = false;
                    RectangleF textLocation;
                    if (accumulatedHeight < (ClientRectangle.Height - 20))
                    {
                        // Draw the text above the highest bar
                        textLocation = new RectangleF (barXStart, Convert.ToSingle(ClientRectangle.Bottom - accumulatedHeight - 3 - 15), Convert.ToSingle (barWidth), 15.0F);
                        textBrush = data.finalized ? Brushes.Black : Brushes.LightGray;
                        textPen = data.finalized ? Pens.Black : Pens.LightGray;
                    }
                    else if (accumulatedHeight < ClientRectangle.Height)
                    {
                        // Draw the text just on the bottom of the highest bar
                        textLocation = new RectangleF (barXStart, ClientRectangle.Bottom - accumulatedHeight + 3, barWidth, 15.0F);
                        textBrush = data.finalized ? Brushes.White : Brushes.Gray;
                        textPen = data.finalized ? Pens.White : Pens.Gray;
                    }
                    else
                    {
                        // Draw the text at the top of the window
                        textLocation = new RectangleF (barXStart, ClientRectangle.Top + 3, Convert.ToSingle (barWidth), 15.0F);
                        textBrush = data.finalized ? Brushes.White : Brushes.Gray;
                        textPen = data.finalized ? Pens.White : Pens.Gray;
                        bDrawArrow = true;
                    }

                    StringFormat strFormat = new StringFormat (StringFormatFlags.NoWrap);
                    strFormat.Alignment = StringAlignment.Center;
                    // The number is the total of the shown types only, since hidden types were
                    // skipped above.
                    e.Graphics.DrawString (overallNumberOfMessages.ToString(), Font, textBrush, textLocation, strFormat);

                    if (bDrawArrow)
                    {
                        // The up arrow is centred under the label and marks a stack taller than
                        // the control.
                        float arrowSpot = (textLocation.Right + textLocation.Left) / 2;
                        e.Graphics.DrawLine (textPen, arrowSpot, textLocation.Bottom + 2, arrowSpot, textLocation.Bottom + 12);
                        e.Graphics.DrawLine (textPen, arrowSpot, textLocation.Bottom + 2, arrowSpot - 3, textLocation.Bottom + 6);
                        e.Graphics.DrawLine (textPen, arrowSpot, textLocation.Bottom + 2, arrowSpot + 3, textLocation.Bottom + 6);
                    }
                }
            }

            /// <summary>
            /// Draws a bevelled block: light top and left edges, a very dark outer right and bottom
            /// edge, a dark inner one, and the body filled in primaryColor. Pens and brushes are
            /// disposed by their using blocks.
            /// </summary>
            private void OnPaintMy3dBar (Graphics graphics, Rectangle rect, Color primaryColor)
            {
                // don't bother drawing all the edges if it's less than 8 pixels
                if (rect.Width < 8 || rect.Height < 8)
                {
                    // Blocks under 8 pixels in either dimension get only a flat fill.
                    using (Brush brush = new SolidBrush (primaryColor))
                    {
                        graphics.FillRectangle (brush, rect);
                    }
                    return;
                }

                using (Pen topLeftPen = new Pen (ControlPaint.Light (primaryColor)))
                {
                    // top
                    graphics.DrawLine (topLeftPen, rect.Left, rect.Top, rect.Right - 2, rect.Top);
                    // left
                    graphics.DrawLine (topLeftPen, rect.Left, rect.Top, rect.Left, rect.Bottom - 2);
                }

                using (Pen rightBottonDarkPen = new Pen (ControlPaint.DarkDark (primaryColor)))
                {
                    // right
                    graphics.DrawLine (rightBottonDarkPen, rect.Right, rect.Top, rect.Right, rect.Bottom - 2);
                    // bottom
                    graphics.DrawLine (rightBottonDarkPen, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
                }

                using (Pen rightBottomNormalPen = new Pen (ControlPaint.Dark (primaryColor)))
                {
                    // right
                    graphics.DrawLine (rightBottomNormalPen, rect.Right - 2, rect.Top + 1, rect.Right - 2, rect.Bottom - 2);
                    // bottom
                    graphics.DrawLine (rightBottomNormalPen, rect.Left + 1, rect.Bottom - 2, rect.Right - 2, rect.Bottom - 2);
                }

                using (Brush mainBrush = new SolidBrush (primaryColor))
                {
                    graphics.FillRectangle (mainBrush, rect.Left + 1, rect.Top + 1, rect.Width - 3, rect.Height - 2);
                }
            }

            /// <summary>
            /// Attaching the owner triggers a repaint so the graph shows its data; the property is
            /// write-only.
            /// </summary>
            public histogram_window OwnerHistogram
            {
                set
                {
                    m_Owner = value;
                    Invalidate();
                }
            }

            /// <summary>
            /// Offset passed to Helpers.timestamp_as_string for tooltip times.
            /// </summary>
            public int offsetFromUTC
            {
                set
                {
                    m_offsetFromUTC = value;
                }
                get
                {
                    return m_offsetFromUTC;
                }
            }

            /// <summary>
            /// Recomputes m_logicalBarWidth from plot width, zoom factor and bar count, then picks
            /// m_barPadding from it; it does nothing without an owner. Example: a client width of
            /// 563 leaves 563 - 8 - 11 = 544 plot pixels, or 1088 at zoom 2. With 100 buckets at 2
            /// per bar there are 50 bars, each 21.76 pixels wide, which get padding 2.
            /// </summary>
            public void OnUpdateNumberOfBuckets()
            {
                if (m_Owner != null)
                {
                    int barPixels = this.ClientRectangle.Width - RIGHT_PIXEL_BOUNDRY - LEFT_PIXEL_BOUNDRY;  // full width of the bar display
                    int numerOfPixels = (int)(barPixels * m_Owner.m_zoomFactor);
                    int TotalVisibleOptimalBars = (int)Math.Ceiling (m_Owner.m_virtualBuckets.Count / (double)m_Owner.m_numberOfBucketsPerBar);
                    m_logicalBarWidth = numerOfPixels / (double)(TotalVisibleOptimalBars);

                    // Wider bars get wider gaps: above 70 pixels 20, above 50 pixels 10, above 10
                    // pixels 2, otherwise none.
                    if (m_logicalBarWidth > 70)
                    {
                        m_barPadding = 20;
                    }
                    else if (m_logicalBarWidth > 50)
                    {
                        m_barPadding = 10;
                    }
                    else if (m_logicalBarWidth > 10)
                    {
                        m_barPadding = 2;
                    }
                    else
                    {
                        m_barPadding = 0;
                    }
                }
            }
        }
    }
}
