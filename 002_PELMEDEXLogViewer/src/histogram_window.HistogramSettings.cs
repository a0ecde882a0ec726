/*
 * Holds the options of one histogram window: the filter, the raw and bar-aligned time spans, the
 * bar width and its display unit, the Y-axis scaling, which message kinds to show, and the log
 * reader. Clone copies each of these fields into a new object, so one set of settings can be
 * edited without changing the other.
 */
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    public partial class histogram_window : System.Windows.Forms.Form
    {
        /// <summary>
        /// Per-histogram options. Times are nanoseconds; the Bar times are snapped to
        /// virtualBucketTimeInMs boundaries.
        /// </summary>
        public class HistogramSettings
        {
            /// <summary>
            /// Both filter texts start empty rather than null.
            /// </summary>
            public string filterSpec = string.Empty;
            public string filterDesc = string.Empty;
            public ulong startTimeRaw = 0;
            public ulong stopTimeRaw = 0;
            public ulong startTimeBar = 0;
            public ulong stopTimeBar = 0;
            /// <summary>
            /// Kept a whole multiple of virtualBucketTimeInMs by every path that changes it.
            /// </summary>
            public long millisecondsPerBar = 60000;
            /// <summary>
            /// This is the unit the bar width is shown in; Minutes matches the default of 60000 ms
            /// per bar.
            /// </summary>
            public BucketDisplayUnit bucketDisplayUnit = BucketDisplayUnit.Minutes;
            /// <summary>
            /// With 1000 ms buckets, the default 60000 ms bar spans 60 buckets.
            /// </summary>
            public ulong virtualBucketTimeInMs = 1000;
            public bool normalizeTimeBoundries1;
            public ILogReader logReader = null;
            public string logTitle;
            public int offsetFromUTC;
            public bool YAxisAutoScale = false;
            /// <summary>
            /// Messages per pixel; times 40 gives the count at each axis label step.
            /// </summary>
            public double YAxisMessagesPerPixel = 3.6101083032490973;
            /// <summary>
            /// Warnings, errors and notes are all shown by default.
            /// </summary>
            public bool showWarnings = true;
            public bool showErrors = true;
            public bool showNotes = true;
            public string windowTitle = string.Empty;

            /// <summary>
            /// Shallow copy: the reader object is shared, not duplicated.
            /// </summary>
            public HistogramSettings Clone()
            {
                // Fields are copied one by one, so a field added to the class must also be added
                // here, or the copy keeps its default.
                HistogramSettings ret = new HistogramSettings();
                ret.filterSpec = this.filterSpec;
                ret.filterDesc = this.filterDesc;
                ret.millisecondsPerBar = this.millisecondsPerBar;
                ret.virtualBucketTimeInMs = this.virtualBucketTimeInMs;
                ret.bucketDisplayUnit = this.bucketDisplayUnit;
                ret.startTimeRaw = this.startTimeRaw;
                ret.stopTimeRaw = this.stopTimeRaw;
                ret.startTimeBar = this.startTimeBar;
                ret.stopTimeBar = this.stopTimeBar;
                ret.logTitle = this.logTitle;
                ret.logReader = this.logReader;
                ret.offsetFromUTC = this.offsetFromUTC;
                ret.YAxisAutoScale = this.YAxisAutoScale;
                ret.YAxisMessagesPerPixel = this.YAxisMessagesPerPixel;
                ret.normalizeTimeBoundries1 = this.normalizeTimeBoundries1;
                ret.showWarnings = this.showWarnings;
                ret.showErrors = this.showErrors;
                ret.showNotes = this.showNotes;
                ret.windowTitle = this.windowTitle;
                return ret;
            }

            /// <summary>
            /// Declared inside HistogramSettings, so code outside names it
            /// histogram_window.HistogramSettings.BucketDisplayUnit.
            /// </summary>
            public enum BucketDisplayUnit { Milliseconds, Seconds, Minutes, Hours };
        }
    }
}
