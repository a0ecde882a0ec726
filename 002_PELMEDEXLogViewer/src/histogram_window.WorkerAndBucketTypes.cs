/*
 * Declares the data passed between histogram_window's loader thread and its UI thread. It holds
 * the parameters the thread reads when it starts and the per-bucket message counts. It also
 * declares the events the thread raises through BeginInvoke to deliver batches of counts, show a
 * message box and report that loading ended.
 */
using System;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    public partial class histogram_window : Form
    {
        /// <summary>
        /// Filled on the UI thread just before a loader thread starts; schemaNum tags every result
        /// so results from an older run can be told apart.
        /// </summary>
        private class WorkerThreadParams
        {
            public ILogReader logReader = null;         // log reader can be LogReader or MergingLogReader or whatever
            public int schemaNum = 0;
            public ReaderControl readerControl = new ReaderControl();
            public string logFilterSpec =  string.Empty;
            public ulong normalizedStartTime = 0;
            public ulong millisecondsPerVirtualBucket = 1000;
        }

        /// <summary>
        /// Counts for one time slice. finalized is set once the loader has passed the slice, and
        /// bars draw pale with tooltips saying loading until then.
        /// </summary>
        private class BucketData
        {
            public int numWarnings = 0;
            public int numErrors = 0;
            public int numNotes = 0;
            public bool finalized = false;
            public void reset ()
            {
                this.numWarnings = 0;
                this.numErrors = 0;
                this.numNotes = 0;
                this.finalized = false;
            }
        }

        private class NumberedBucketData
        {
            public int schemaNum;
            public int bucketNum;
            public BucketData data;
        }

        private delegate void HistUpdateCounts2Handler(object sender, System.Collections.Generic.List<NumberedBucketData> dataList);
        private event HistUpdateCounts2Handler m_HistUpdateCounts2;
        /// <summary>
        /// Batch being built on the worker thread. Because it is static, every histogram_window
        /// shares it.
        /// </summary>
        static System.Collections.Generic.List<NumberedBucketData> s_savedDataList = new System.Collections.Generic.List<NumberedBucketData>();

        private delegate void HistDisplayStringHandler(object sender, string message, MessageBoxIcon icon, MessageBoxButtons buttons);
        private event HistDisplayStringHandler m_HistDisplayString;

        private delegate void HistLoadingFinishedHandler(object sender, int schemaNum);
        private event HistLoadingFinishedHandler m_HistLoadingFinished;

        /// <summary>
        /// Time of the last posted batch; the worker posts again once 1300 ms have passed.
        /// </summary>
        static DateTime s_lastTimeInterfaceUpdated = DateTime.Now;  //initialize thsi, just in case
    }
}
