/*
 * Holds the state and constructor of a log viewer form: the input file list, reader objects,
 * whole-log time bounds and a global time clamp, rendering and selection state, and a background
 * worker thread with its control fields and two ManualResetEvents. The constructor rejects a null
 * or empty file list and copies the list. It then sets the time range and clamp to their widest
 * values and queues a seek to the beginning as the first read task. After that it runs the
 * initialization helpers, creates the message cache, and attaches handlers to the log events and
 * to every menu and toolbar control. Many toolbar buttons share a handler with a menu item, so a
 * change to one handler affects both entry points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace PELMEDEX.LogViewer
{
	public partial class LogWindow : System.Windows.Forms.Form
	{
#region Constants
		/// <summary>
		/// Limit of 500 on saved loaded entries. It is a compile-time constant, so any code that
		/// reads it gets the value baked in at build time.
		/// </summary>
		private const int MAX_SAVED_LOADED_ENTRIES = 500;

		/// <summary>
		/// Sentinel upper time bound. The constructor uses it for the whole-log end and for the
		/// high clamp. Its top byte is 0x7A, so it stays below long.MaxValue and a cast to long
		/// stays positive.
		/// </summary>
		internal const ulong REALLY_HIGH_TIME_VALUE = 0x7AFFFFFFFFFFFFFFUL;
		/// <summary>
		/// Name of a custom clipboard format. Code that places a timestamp jump target on the
		/// clipboard and code that reads it back must use this exact string, or the data will not
		/// be found.
		/// </summary>
		internal const string ClipBoardDataFormat_TimestampJumpTarget = "PELMEDEX Log Viewer Time Target";
		internal const string DEFAULT_FILTER_NAME = "(Default)";
		/// <summary>
		/// Property key string. Code that reads or writes the union-combination setting of a filter
		/// must use this same key.
		/// </summary>
		internal const string FILTER_PROP_USE_UNION = "combine-with-union";
		/// <summary>
		/// Nanoseconds per millisecond, 1,000,000. For example, 5 ms is 5 * 1,000,000 = 5,000,000
		/// ns.
		/// </summary>
		private const ulong NS_IN_ONE_MS = 1000000;
		/// <summary>
		/// Nanoseconds per hour: 3600 s * 1,000,000,000 ns = 3,600,000,000,000. Multiplying by a
		/// whole number of hours fits easily in a ulong; 24 hours gives 86,400,000,000,000.
		/// </summary>
		private const ulong NS_IN_ONE_HR = 3600000000000;
		/// <summary>
		/// Image indices run consecutively from 0 to 11. Each name maps a message or control kind
		/// to one integer, so the values must stay distinct, and adding a kind means taking the
		/// next free number.
		/// </summary>
		internal const int IMAGE_USER_STARTTRACING = 0;
		internal const int IMAGE_USER_STOPTRACING = 1;
		internal const int IMAGE_USER_NOTE = 2;
		internal const int IMAGE_USER_WARNING = 3;
		internal const int IMAGE_USER_ERROR = 4;
		internal const int IMAGE_USER_ENTERSCOPE = 5;
		internal const int IMAGE_USER_EXITSCOPE = 6;
		internal const int IMAGE_USER_CTOR = 7;
		internal const int IMAGE_USER_DTOR = 8;
		internal const int IMAGE_CTRL_ADDCONTEXTATTRIB = 9;
		internal const int IMAGE_CTRL_ADDTOPIC = 10;
		internal const int IMAGE_USER_CORRUPTMSG = 11;
		internal const string COLUMN_COLOR_NONE_NAME = "None";
		/// <summary>
		/// Negative sentinel stored in place of a column index to mean coloring by regular
		/// expression. It is distinct from -998 and from -1, the starting value of m_colToColor.
		/// </summary>
		internal const int COLUMN_COLOR_ON_REGEX_INDEX = -999;
		internal const string COLUMN_COLOR_ON_REGEX_NAME = "By Regular Expression";
		/// <summary>
		/// Second negative sentinel, meaning coloring by named filter. It differs from the regex
		/// sentinel by one, so the two modes can never be confused.
		/// </summary>
		internal const int COLUMN_COLOR_ON_FILTER_INDX = -998;
		internal const string COLUMN_COLOR_ON_FILTER_NAME = "By Named Filter";
		/// <summary>
		/// Control object shared with the worker thread. It is created together with the form, so
		/// it exists before the thread does.
		/// </summary>
		private ReaderControl m_workerThreadReaderControl = new ReaderControl();
		/// <summary>
		/// Handle of the background worker thread. Nothing in this constructor starts it, so it
		/// remains null until code elsewhere creates the thread.
		/// </summary>
		private System.Threading.Thread m_workerThread;
		/// <summary>
		/// Created unsignaled: a thread waiting on it blocks until Set is called. Being a
		/// manual-reset event, it stays signaled until Reset is called.
		/// </summary>
		private System.Threading.ManualResetEvent m_workerThreadWakeUp = new System.Threading.ManualResetEvent(false);
		/// <summary>
		/// Second manual-reset event, also created unsignaled. It is kept separate from the wake-up
		/// event so that a waiter can tell an exit request apart from a request for new work.
		/// </summary>
		private System.Threading.ManualResetEvent m_workerThreadExit = new System.Threading.ManualResetEvent(false);
		/// <summary>
		/// Flag and pending values (filter XML, high and low filter times, offsets) that are set
		/// aside for the worker thread. They start at false and null.
		/// </summary>
		private bool m_workerThreadRefreshScheduled;
		private string m_workerThreadNewFilterXml;
		private MessageTimestamp m_workerThreadNewFilterTimeHi;
		private MessageTimestamp m_workerThreadNewFilterTimeLo;
		private long[] m_workerThreadNewOffsets;
#endregion

#region Core Data
		/// <summary>
		/// Internal copy of the file list passed to the constructor. The constructor appends the
		/// entries in their original order, so later changes to the caller's array do not change
		/// this list.
		/// </summary>
		internal System.Collections.Generic.List<FileWithData> m_strFileNamesWithData = new System.Collections.Generic.List<FileWithData>();
		internal System.Collections.Generic.List<String> m_LogInternalUuids = new System.Collections.Generic.List<string>();
		/// <summary>
		/// Reader references are not assigned in the constructor; they start null.
		/// </summary>
		private ILogReader m_interfaceRawLogFile;
		private FilteredReader m_interfaceLogReader;
		private TimeRangeReader m_interfaceTimeRangeReader;
		private FilteredReader m_interfaceSearchReader;
		internal LogWindowFilterStack m_filterStringStack1 = new LogWindowFilterStack();
		/// <summary>
		/// Whole-log bounds. The constructor sets the start to time 0 and the end to
		/// REALLY_HIGH_TIME_VALUE, both with sequence id 0, so at first they cover every possible
		/// time.
		/// </summary>
		internal MessageTimestamp m_tmWholeLogStart = new MessageTimestamp();
		internal MessageTimestamp m_tmWholeLogEnd = new MessageTimestamp();
		/// <summary>
		/// Global time clamp. Its low value is copied from the whole-log start (0) and its high
		/// value is REALLY_HIGH_TIME_VALUE, so by default the clamp excludes nothing.
		/// </summary>
		internal AbsoluteTime m_tmGlobalTimeClampLo = new AbsoluteTime();
		internal AbsoluteTime m_tmGlobalTimeClampHi = new AbsoluteTime();
		private bool m_windowClosing;
		private uint m_uCurrentNumberingSchema = 3u;
		private string m_SearchDlgLastText = String.Empty;
		/// <summary>
		/// First task for the reader thread. The constructor sets it to seek to the beginning,
		/// paired with a null time.
		/// </summary>
		private LogReaderThreadInfo.ETask m_InterfaceReadThreadTask;
		private MessageTimestamp m_InterfaceReadThreadTime;
		private MessageTimestamp m_LastFocusedTimestamp;
		private System.Windows.Forms.Timer m_autoRefreshLogTimer;
		/// <summary>
		/// Message cache. It is created only after InitializeComponent, InitializeRendering,
		/// InitializeNavigation and CreateHeaderContextMenu have run, so it is still null while
		/// those calls execute.
		/// </summary>
		private MessageCache m_LoadedEntries;
		private System.Collections.Generic.List<LogReader> m_underlyingMergedSources;
		private int m_LogTimeZoneOffset;
		private int m_MyTimeZoneOffset;
		private int m_EffectiveZoneOffset;
		/// <summary>
		/// Lists of linked histogram and context attribute report windows. They start empty and are
		/// never null.
		/// </summary>
		private System.Collections.Generic.List<histogram_window> m_LinkedHistograms = new System.Collections.Generic.List<histogram_window>();
		private System.Collections.Generic.List<context_attrib_report_window> m_LinkedContextAttrbReports = new System.Collections.Generic.List<context_attrib_report_window>();
		internal System.Collections.Generic.List<Topic> m_logTopics = new System.Collections.Generic.List<Topic>();
		internal System.Collections.Generic.List<BinLogContextAttribute> m_logContextAttributeDefs = new System.Collections.Generic.List<BinLogContextAttribute>();
		/// <summary>
		/// Starts at 1 rather than 0, so any arithmetic based on visible rows has at least one row
		/// before a real value is set.
		/// </summary>
		internal int m_iNumberOfVisibleRows = 1;
#endregion

#region UI State
		private InterfaceSearchThreadCtrl m_interfaceSearchThreadCtrl;
		private ColumnManagement m_colInfo;
		private bool m_bInColumnReconfig;
		internal bool m_bInitializeComplete;
		private LogFilterOnString.EMatchModeFlag m_SearchDlgLastFlags;
		private LogFilterOnString.EMatchFormatFlag m_SearchDlgLastFlags2;
#endregion

#region Rendering State
		/// <summary>
		/// Flags for an empty log and for loading placeholder rows before and after the shown
		/// messages. Like all bool fields, they start false.
		/// </summary>
		internal bool m_bLogHasNoRows;
		internal bool m_bShowLeadingLoadingRow;
		internal bool m_bShowTrailingLoadingRow;
		internal LogMessage m_firstVisibleMsg;
		internal LogMessage m_anchoredItem;
		internal LogMessage m_focusedMessage;
		private System.Windows.Forms.ToolTip m_scrollTip;
		private System.Drawing.Point m_scrollTipPos;
		private System.Windows.Forms.ToolTip m_messageTip;
		private int m_messageTipSpace;
		private bool m_bookmarksDirty;
		internal ValueToColorMapper m_valueToColorMapper;
		private System.Drawing.Font bookmarkFont;
		private bool m_lockWindowUpdate;
		/// <summary>
		/// Starts as an empty list rather than null, so code can add forced items or enumerate them
		/// without a null check.
		/// </summary>
		internal System.Collections.Generic.IList<LogWindow.SpecialLogMessage> m_forcedItems = new System.Collections.Generic.List<LogWindow.SpecialLogMessage>();
		private MessageTimestamp m_timestampBegin = new MessageTimestamp();
		private MessageTimestamp m_timestampEnd = new MessageTimestamp();
		/// <summary>
		/// Starting values: a scroll factor of 1 and a font height of 13. Until these fields are
		/// reassigned, any scroll or row arithmetic uses these numbers.
		/// </summary>
		private int m_vscrollFactor = 1;
		/// <summary>
		/// Null means the message tooltip is tied to no cell; a value gives the cell's coordinates
		/// as a Point.
		/// </summary>
		private System.Nullable<System.Drawing.Point> m_messageTipCell = null;
		private string m_messageTipTextTranslated = String.Empty;
		internal BookmarkCabinet m_userBookmarks = new BookmarkCabinet();
		private string m_initialTimestamp = String.Empty;
		private bool m_bShowFunctionName = true;
		/// <summary>
		/// The pen takes SystemColors.WindowText at the moment the form is constructed. A later
		/// change to the system colors does not change this pen.
		/// </summary>
		internal System.Drawing.Pen m_focusPen = new System.Drawing.Pen(System.Drawing.SystemColors.WindowText);
		private int m_iFontHeight = 13;
		/// <summary>
		/// Column to color. -1 is its starting value; COLUMN_COLOR_ON_REGEX_INDEX and
		/// COLUMN_COLOR_ON_FILTER_INDX are the special values for coloring by regex or by named
		/// filter.
		/// </summary>
		internal int m_colToColor = -1;
		internal SelectionTracker m_SelectedItems = new SelectionTracker();
		/// <summary>
		/// Cache keyed by a 16-bit id. It starts empty, so a lookup has to handle a missing key.
		/// </summary>
		private System.Collections.Generic.Dictionary<ushort, string> m_cachedLogHeaderMap = new System.Collections.Generic.Dictionary<ushort, string>();
		/// <summary>
		/// Regular expressions and named filters for coloring. Both lists start empty, never null.
		/// </summary>
		internal System.Collections.Generic.List<System.Text.RegularExpressions.Regex> m_ColoringRegexs = new System.Collections.Generic.List<System.Text.RegularExpressions.Regex>();
		internal System.Collections.Generic.List<NamedLogFilter> m_ColoringFilters = new System.Collections.Generic.List<NamedLogFilter>();
#endregion

#region Log State
		private System.Collections.Generic.IList<String> m_cachedCryptoKeys;
#endregion

#region Follow Mode State
		/// <summary>
		/// Follow mode state. The bookmark and the timer are not created in the constructor.
		/// </summary>
		private BinLogBookmark m_followLogItem;
		private System.Windows.Forms.Timer m_followCompletionTimer;
#endregion

#region Log Events
		/// <summary>
		/// Delegate fields for the log seek, bounds, empty, thread-info lookup and display-string
		/// notifications. The constructor attaches its handlers through the matching members.
		/// </summary>
		private LogWindow.LogSeekDataReady3Handler m_logSeekDataReady3;
		private LogWindow.LogSeekDataBoundsHandler m_logSeekDataBounds;
		private LogWindow.LogSeekDataEmptyHandler m_logSeekDataEmpty;
		private LogWindow.LogLookupReaderThreadInfoHandler m_logLookupReaderThreadInfo;
		private LogWindow.LogDisplayStringHandler m_logDisplayString;
#endregion

#region UI Elements
		/// <summary>
		/// Checked and unchecked images. They are not loaded in the constructor.
		/// </summary>
		private System.Drawing.Image m_imageChecked;
		private System.Drawing.Image m_imageUnchecked;
		internal System.ComponentModel.IContainer components;
		internal System.ComponentModel.ComponentResourceManager resources;
		private LogListView listView1;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fileNewWindowToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fileOpenLatestToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fileReplaceLatestToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fileDeleteLogToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fileExportToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copyAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copyAsSimpleTextToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copyAsRichTextToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copyAsHtmlToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copyAsCsvToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editPasteToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem timeJitterToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem logHeaderToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem showFunctionNamesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem showContextInDetailToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem manageColumnsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem refreshLogToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem autoRefreshLogToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem showBookmarksToolStripMenuItem;
		internal System.Windows.Forms.ToolStripMenuItem colorColumnToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem filterToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem filterUndoToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem filterRedoToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator filterSeparator90;
		private System.Windows.Forms.ToolStripMenuItem filterGlobalTimeRangeSet;
		private System.Windows.Forms.ToolStripMenuItem filterGlobalTimeRangeSetBegin;
		private System.Windows.Forms.ToolStripMenuItem filterGlobalTimeRangeSetEnd;
		private System.Windows.Forms.ToolStripMenuItem filterGlobalTimeRangeUnset;
		private System.Windows.Forms.ToolStripSeparator filterSeparator91;
		private System.Windows.Forms.ToolStripMenuItem filterQuickStringToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem filterAddToCurrentToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem filterSetTraceLevelToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem filterSetTraceLevelAllToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem filterSetTraceLevelVerboseToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem filterSetTraceLevelNotesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem filterSetTraceLevelStatusToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem filterSetTraceLevelWarningToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem filterSetTraceLevelErrorToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem filterSetTraceLevelCriticalToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem filterConfigToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem filterClearAllToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem filterSavedFiltersToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem searchToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem searchForwardOnNamedFilterToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem searchBackwardOnNamedFilterToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem searchForwardOnMsgTypeFilterToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem searchBackwardOnMsgTypeFilterToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem searchForwardOnColorFilterToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem searchBackwardOnColorFilterToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator80;
		private System.Windows.Forms.ToolStripMenuItem searchMatchingScopeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem searchTimestampJumpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem searchNextSameThreadToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem searchPrevSameThreadToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem searchLastSameThreadToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem searchStepOutForwardCallLevelToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem searchStepOutBackwardCallLevelToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem searchStepOverForwardCallLevelToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem searchStepOverBackwardCallLevelToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem searchStepIntoForwardCallLevelToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem searchStepIntoBackwardCallLevelToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator82;
		private System.Windows.Forms.ToolStripMenuItem searchToggleBookmarkToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem searchNextBookmarkToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem searchPrevBookmarkToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton searchMatchingScopeToolStripButton;
		private System.Windows.Forms.ToolStripButton searchTimestampJumpToolStripButton;
		private System.Windows.Forms.ToolStripButton refreshLogToolStripButton;
		private System.Windows.Forms.ToolStripButton autoRefreshLogToolStripButton;
		private System.Windows.Forms.ToolStripSeparator bookmarkToolStripSeparator;
		private System.Windows.Forms.ToolStripButton bookmarkToggleToolStripButton;
		private System.Windows.Forms.ToolStripButton bookmarkJumpNextToolStripButton;
		private System.Windows.Forms.ToolStripButton bookmarkJumpPrevToolStripButton;
		private System.Windows.Forms.ToolStripSeparator filteringToolStripSeparator;
		private System.Windows.Forms.ToolStripDropDownButton filterConfigDropDownToolStripButton;
		private System.Windows.Forms.ToolStripDropDown filterConfigDropDown;
		private System.Windows.Forms.ToolStripButton filterUndoToolStripButton;
		private System.Windows.Forms.ToolStripButton filterRedoToolStripButton;
		private System.Windows.Forms.ToolStripButton filterClearAllToolStripButton;
		private System.Windows.Forms.ToolStripSeparator afterFilteringToolStripSeparator;
		private System.Windows.Forms.ToolStripButton searchFirstMsgTypeToolStripButton;
		private System.Windows.Forms.ToolStripButton searchPrevMsgTypeToolStripButton;
		private System.Windows.Forms.ToolStripDropDownButton searchMsgTypeToolStripButton;
		private System.Windows.Forms.ToolStripDropDown searchMsgTypeToolStripDropDown;
		private System.Windows.Forms.ToolStripButton searchNextMsgTypeToolStripButton;
		private System.Windows.Forms.ToolStripButton searchLastMsgTypeToolStripButton;
		private System.Windows.Forms.ToolStripSeparator afterSearchMsgTypeStripSeparator;
		private System.Windows.Forms.ToolStripButton timeSynchroNowToolStripButton;
		private System.Windows.Forms.ToolStripMenuItem timeSynchroNowToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem decryptMessageToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton showFunctionNameToolStripButton;
		private System.Windows.Forms.ToolStripButton showContextInDetailToolStripButton;
		private System.Windows.Forms.ToolStripDropDownButton filterSetTraceLevelToolStripButton;
		private System.Windows.Forms.ToolStripDropDown filterSetTraceLevelToolStripDropDown;
		private System.Windows.Forms.ToolStripMenuItem toolsMenu;
		private System.Windows.Forms.ToolStripMenuItem toolsAnaylzeContextAttribs;
		private System.Windows.Forms.ToolStripMenuItem toolsTakeSnapshot;
		private System.Windows.Forms.ToolStripSeparator buttonBankAdHocPreSep;
		private System.Windows.Forms.ToolStripDropDownButton buttonBankAdHoc1ToolStripButton;
		private System.Windows.Forms.ToolStripDropDown buttonBankAdHoc1ToolStripDropDown;
		private System.Windows.Forms.ToolStripDropDownButton buttonBankAdHoc2ToolStripButton;
		private System.Windows.Forms.ToolStripDropDown buttonBankAdHoc2ToolStripDropDown;
		private System.Windows.Forms.ToolStripDropDownButton buttonBankAdHoc3ToolStripButton;
		private System.Windows.Forms.ToolStripDropDown buttonBankAdHoc3ToolStripDropDown;
		private System.Windows.Forms.ToolStripSeparator buttonBankAdHocPostSep;
		private System.Windows.Forms.ToolStripButton buttonGlobalRimeRangeSet;
		private System.Windows.Forms.ToolStripButton buttonGlobalRimeRangeSetBegin;
		private System.Windows.Forms.ToolStripButton buttonGlobalRimeRangeSetEnd;
		private System.Windows.Forms.ToolStripButton buttonGlobalRimeRangeUnset;
		private System.Windows.Forms.ToolStripSeparator buttonGlobalRimeRangeSep;
#endregion

#region Window DllImports
		/// <summary>
		/// Win32 SelectObject puts a GDI object into a device context and returns the handle it
		/// replaced. A caller normally selects that returned handle back in once drawing is done.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("gdi32")]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
		/// <summary>
		/// Win32 DeleteObject frees a GDI object handle. It should not be called on an object that
		/// is still selected into a device context.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("gdi32")]
		public static extern bool DeleteObject(IntPtr objectHandle);
		/// <summary>
		/// With CharSet.Ansi, the runtime binds to the ANSI entry point of GetOutlineTextMetrics.
		/// Called with cbData 0 and a null buffer, the function returns the buffer size it needs,
		/// so callers usually call it twice: once for the size, once for the data.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("gdi32", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
		public static extern int GetOutlineTextMetrics(IntPtr hdc, int cbData, IntPtr lpOtm);
#endregion

		#region Window chores: Initialization
		/// <summary>
		/// Validates the file list and sets the time bounds, the clamp and the first read task.
		/// Next it runs three initialization helpers, marks initialization complete, builds the
		/// header context menu, creates the message cache, and finally attaches all event handlers.
		/// The handlers come last because they dereference control fields that are not assigned
		/// before this point.
		/// </summary>
		public LogWindow(FileWithData[] strFileNamesWithData)
		{
			// Both a null array and an empty array raise ArgumentNullException, so a caller cannot
			// tell the two cases apart by exception type.
			if (strFileNamesWithData == null || strFileNamesWithData.Length == 0) { throw new System.ArgumentNullException("strFileNames"); }
			// The elements are added one by one to the internal list, which holds the same
			// FileWithData references as the array.
			foreach (FileWithData path in strFileNamesWithData) { this.m_strFileNamesWithData.Add(path); }


			// The start is set to time 0, sequence 0.
			this.m_tmWholeLogStart.m_time.m_TimeValue = (ulong)0;
			this.m_tmWholeLogStart.m_sequenceId = 0;
			// The end is set to the sentinel high value, so until real bounds are known the range
			// spans from 0 to REALLY_HIGH_TIME_VALUE.
			this.m_tmWholeLogEnd.m_time.m_TimeValue = REALLY_HIGH_TIME_VALUE;
			this.m_tmWholeLogEnd.m_sequenceId = 0;

			// The low clamp copies the start value just set, which is 0. This assignment must stay
			// after that line, or it would copy whatever value was there before.
			this.m_tmGlobalTimeClampLo.m_TimeValue = this.m_tmWholeLogStart.m_time.m_TimeValue;
			this.m_tmGlobalTimeClampHi.m_TimeValue = REALLY_HIGH_TIME_VALUE;

			// The first read task is a seek to the beginning, with a null time.
			this.m_InterfaceReadThreadTask = LogReaderThreadInfo.ETask.eTaskSeekBegin;
			this.m_InterfaceReadThreadTime = null;

			// The calls after this one use the control fields that exist once this call returns,
			// so none of them may move above it.
			InitializeComponent();
			InitializeRendering();
			InitializeNavigation();
			// Set after the three initialization calls, so any check of this flag during those
			// calls sees false. It is already true when CreateHeaderContextMenu runs and before
			// any handler below is attached.
			this.m_bInitializeComplete = true;
			CreateHeaderContextMenu();

			// Any code that runs during the calls above and touches m_LoadedEntries finds it still
			// null.
			this.m_LoadedEntries = new MessageCache();

			#region Event Registration
			// Each log notification gets exactly one handler here; attaching a handler twice would
			// make it run twice per notification.
			this.m_LogSeekDataReady3 += HandleLogEntryAvailable3;
			this.m_LogSeekDataBounds += HandleLogSeekDataBounds;
			this.m_LogSeekDataEmpty += HandleLogSeekDataEmpty;
			this.m_LogLookupReaderThreadInfo += HandleLogLookupReaderThreadInfo;
			this.m_LogDisplayString += new LogDisplayStringHandler(HandleLogDisplayString);
			// Runs each time the window handle is created. That can happen again if the handle is
			// recreated.
			this.HandleCreated += new EventHandler(this.LogWindow_HandleCreated);
			this.fileNewWindowToolStripMenuItem.Click += new EventHandler(this.fileNewWindowToolStripMenuItem_Click);
			this.fileOpenLatestToolStripMenuItem.Click += new EventHandler(this.fileOpenLatestInSeriesToolStripMenuItem_Click);
			this.fileReplaceLatestToolStripMenuItem.Click += new EventHandler(this.fileReplaceLatestToolStripMenuItem_Click);
			this.fileDeleteLogToolStripMenuItem.Click += new EventHandler(this.fileDeleteLogToolStripMenuItem_Click);
			this.fileExportToolStripMenuItem.Click += new EventHandler(this.fileExportToolStripMenuItem_Click);
			this.manageColumnsToolStripMenuItem.Click += new EventHandler(this.manageColumnsToolStripMenuItem_Click);
			this.showFunctionNamesToolStripMenuItem.Click += new EventHandler(this.showFunctionNamesToolStripMenuItem_Click);
			this.showContextInDetailToolStripMenuItem.Click += new EventHandler(this.showContextInDetailToolStripMenuItem_Click);
			// DropDownOpening handlers run every time their menu opens, so they can rebuild the
			// items from the current state.
			this.viewToolStripMenuItem.DropDownOpening += new EventHandler(this.viewToolStripMenuItem_DropDownOpening);
			this.searchToolStripMenuItem.DropDownOpening += new EventHandler(this.searchToolStripMenuItem_DropDownOpening);
			this.colorColumnToolStripMenuItem.DropDownOpening += new EventHandler(this.colorColumnToolStripMenuItem_DropDownOpening);
			this.showBookmarksToolStripMenuItem.Click += new EventHandler(this.showBookmarksToolStripMenuItem_Click);
			this.timeSynchroNowToolStripMenuItem.Click += new EventHandler(this.timeSynchroNowToolStripButton_Click);
			this.decryptMessageToolStripMenuItem.Click += new EventHandler(this.enterDecryptionPassphraseForFocusedMessage_Click);
			// Activated, Deactivate and FormClosing handlers follow the form's lifecycle.
			this.Activated += new EventHandler(this.LogWindow_Activated);
			this.Deactivate += new EventHandler(this.LogWindow_Deactivate);
			this.FormClosing += new FormClosingEventHandler(this.LogWindow_FormClosing);
			// Refresh and auto-refresh each share one handler between the toolbar button and the
			// menu item.
			this.refreshLogToolStripButton.Click += new EventHandler(this.refreshLogToolStripButton_Click);
			this.refreshLogToolStripMenuItem.Click += new EventHandler(this.refreshLogToolStripButton_Click);
			this.autoRefreshLogToolStripButton.Click += new EventHandler(this.autoRefreshLogToolStripButton_Click);
			this.autoRefreshLogToolStripMenuItem.Click += new EventHandler(this.autoRefreshLogToolStripButton_Click);
			this.searchMatchingScopeToolStripButton.Click += new EventHandler(this.searchMatchingScopeToolStripMenuItem_Click);
			this.searchTimestampJumpToolStripButton.Click += new EventHandler(this.searchTimestampJumpToolStripMenuItem_Click);
			this.filterToolStripMenuItem.DropDownOpening += new EventHandler(this.filterToolStripMenuItem_DropDownOpening);
			this.filterToolStripMenuItem.DropDownClosed += new EventHandler(this.filterToolStripMenuItem_DropDownClosed);
			this.filterUndoToolStripMenuItem.Click += new EventHandler(this.filterUndoToolStripMenuItem_Click);
			this.filterRedoToolStripMenuItem.Click += new EventHandler(this.filterRedoToolStripMenuItem_Click);
			this.filterQuickStringToolStripMenuItem.Click += new EventHandler(this.filterQuickStringToolStripMenuItem_Click);
			this.filterConfigToolStripMenuItem.Click += new EventHandler(this.filterConfigToolStripMenuItem_Click);
			this.filterClearAllToolStripMenuItem.Click += new EventHandler(this.filterClearAllToolStripMenuItem_Click);
			this.filterSavedFiltersToolStripMenuItem.DropDownOpening += new EventHandler(this.filterSavedFiltersToolStripMenuItem_DropDownOpening);
			this.filterConfigDropDownToolStripButton.Click += new EventHandler(this.filterConfigDropDownToolStripButton_Click);
			this.filterConfigDropDownToolStripButton.DropDownOpening += new EventHandler(this.filterConfigDropDownToolStripButton_DropDownOpening);
			// The filter undo, redo and clear-all buttons reuse the handlers of the matching menu
			// items.
			this.filterUndoToolStripButton.Click += new EventHandler(this.filterUndoToolStripMenuItem_Click);
			this.filterRedoToolStripButton.Click += new EventHandler(this.filterRedoToolStripMenuItem_Click);
			this.filterClearAllToolStripButton.Click += new EventHandler(this.filterClearAllToolStripMenuItem_Click);
			// Hidden, and no Click handler is attached to it.
			this.filterAddToCurrentToolStripMenuItem.Visible = false;
			// All seven trace-level items share one handler, which must tell them apart by the
			// sender argument.
			this.filterSetTraceLevelAllToolStripMenuItem.Click += new System.EventHandler(this.filterSetTraceLevel_Click);
			this.filterSetTraceLevelVerboseToolStripMenuItem.Click += new System.EventHandler(this.filterSetTraceLevel_Click);
			this.filterSetTraceLevelNotesToolStripMenuItem.Click += new System.EventHandler(this.filterSetTraceLevel_Click);
			this.filterSetTraceLevelStatusToolStripMenuItem.Click += new System.EventHandler(this.filterSetTraceLevel_Click);
			this.filterSetTraceLevelWarningToolStripMenuItem.Click += new System.EventHandler(this.filterSetTraceLevel_Click);
			this.filterSetTraceLevelErrorToolStripMenuItem.Click += new System.EventHandler(this.filterSetTraceLevel_Click);
			this.filterSetTraceLevelCriticalToolStripMenuItem.Click += new System.EventHandler(this.filterSetTraceLevel_Click);
			this.searchMatchingScopeToolStripMenuItem.Click += new EventHandler(this.searchMatchingScopeToolStripMenuItem_Click);
			this.searchTimestampJumpToolStripMenuItem.Click += new EventHandler(this.searchTimestampJumpToolStripMenuItem_Click);
			this.searchNextSameThreadToolStripMenuItem.Click += new EventHandler(this.searchNextSameThreadToolStripMenuItem_Click);
			this.searchPrevSameThreadToolStripMenuItem.Click += new EventHandler(this.searchPrevSameThreadToolStripMenuItem_Click);
			this.searchLastSameThreadToolStripMenuItem.Click += new EventHandler(this.searchLastSameThreadToolStripMenuItem_Click);
			this.searchStepOutForwardCallLevelToolStripMenuItem.Click += new EventHandler(this.searchStepOutForwardCallLevelToolStripMenuItem_Click);
			this.searchStepOutBackwardCallLevelToolStripMenuItem.Click += new EventHandler(this.searchStepOutBackwardCallLevelToolStripMenuItem_Click);
			this.searchStepOverForwardCallLevelToolStripMenuItem.Click += new EventHandler(this.searchStepOverForwardCallLevelToolStripMenuItem_Click);
			this.searchStepOverBackwardCallLevelToolStripMenuItem.Click += new EventHandler(this.searchStepOverBackwardCallLevelToolStripMenuItem_Click);
			this.searchStepIntoForwardCallLevelToolStripMenuItem.Click += new EventHandler(this.searchStepIntoForwardCallLevelToolStripMenuItem_Click);
			this.searchStepIntoBackwardCallLevelToolStripMenuItem.Click += new EventHandler(this.searchStepIntoBackwardCallLevelToolStripMenuItem_Click);
			this.searchForwardOnNamedFilterToolStripMenuItem.DropDownOpening += new System.EventHandler(this.searchForwardOnNamedFilterToolStripMenuItem_DropDownOpening);
			this.searchBackwardOnNamedFilterToolStripMenuItem.DropDownOpening += new System.EventHandler(this.searchBackwardOnNamedFilterToolStripMenuItem_DropDownOpening);
			// Color-filter search items get Click handlers, whereas the named-filter search items
			// above get DropDownOpening handlers.
			this.searchForwardOnColorFilterToolStripMenuItem.Click += new EventHandler(this.searchForwardOnColorFilterToolStripMenuItem_Click);
			this.searchBackwardOnColorFilterToolStripMenuItem.Click += new EventHandler(this.searchBackwardOnColorFilterToolStripMenuItem_Click);
			// Bookmark toolbar buttons call the handlers of the search menu's bookmark items.
			this.bookmarkToggleToolStripButton.Click += new EventHandler(this.searchToggleBookmarkToolStripMenuItem_Click);
			this.bookmarkJumpNextToolStripButton.Click += new EventHandler(this.searchNextBookmarkToolStripMenuItem_Click);
			this.bookmarkJumpPrevToolStripButton.Click += new EventHandler(this.searchPrevBookmarkToolStripMenuItem_Click);
			this.copyAsSimpleTextToolStripMenuItem.Click += new EventHandler(this.copyAsSimpleTextToolStripMenuItem_Click);
			this.copyAsRichTextToolStripMenuItem.Click += new EventHandler(this.copyAsRichTextToolStripMenuItem_Click);
			this.copyAsHtmlToolStripMenuItem.Click += new EventHandler(this.copyAsHtmlToolStripMenuItem_Click);
			this.copyAsCsvToolStripMenuItem.Click += new EventHandler(this.copyAsCsvToolStripMenuItem_Click);
			this.editPasteToolStripMenuItem.Click += new EventHandler(this.editPasteToolStripMenuItem_Click);
			// First, previous, next and last message-type search buttons each have their own
			// handler.
			this.searchFirstMsgTypeToolStripButton.Click += new System.EventHandler(this.searchFirstMsgTypeToolStripButton_Click);
			this.searchPrevMsgTypeToolStripButton.Click += new System.EventHandler(this.searchPrevMsgTypeToolStripButton_Click);
			this.searchNextMsgTypeToolStripButton.Click += new System.EventHandler(this.searchNextMsgTypeToolStripButton_Click);
			this.searchLastMsgTypeToolStripButton.Click += new System.EventHandler(this.searchLastMsgTypeToolStripButton_Click);
			// Global time range buttons. The same four handlers are also attached to the filter
			// menu items below.
			this.buttonGlobalRimeRangeSet.Click += new EventHandler(this.buttonGlobalRimeRangeSet_Click);
			this.buttonGlobalRimeRangeSetBegin.Click += new EventHandler(this.buttonGlobalRimeRangeSetBegin_Click);
			this.buttonGlobalRimeRangeSetEnd.Click += new EventHandler(this.buttonGlobalRimeRangeSetEnd_Click);
			this.buttonGlobalRimeRangeUnset.Click += new EventHandler(this.buttonGlobalRimeRangeUnset_Click);
			// these earlier, menu items in the filter dropdown now
			this.filterGlobalTimeRangeSet.Click += new EventHandler(this.buttonGlobalRimeRangeSet_Click);
			// The same handler as the matching toolbar button, so both run the same code.
			this.filterGlobalTimeRangeSetBegin.Click += new EventHandler(this.buttonGlobalRimeRangeSetBegin_Click);
			this.filterGlobalTimeRangeSetEnd.Click += new EventHandler(this.buttonGlobalRimeRangeSetEnd_Click);
			this.filterGlobalTimeRangeUnset.Click += new EventHandler(this.buttonGlobalRimeRangeUnset_Click);
			// synchroNow button for new IC3.2 stuff
			this.timeSynchroNowToolStripButton.Click += new EventHandler(this.timeSynchroNowToolStripButton_Click);
			// bool switch buttons for both config menu (v1) and toolbar buttons (v2)
			this.showFunctionNameToolStripButton.Click += new EventHandler(this.showFunctionNamesToolStripMenuItem_Click);
			// The toolbar button shares its handler with the menu item, so both toggle the same
			// setting.
			this.showContextInDetailToolStripButton.Click += new EventHandler(this.showContextInDetailToolStripMenuItem_Click);
			// info windows
			this.logHeaderToolStripMenuItem.Click += new EventHandler(this.logHeaderToolStripMenuItem_Click);
			// tools
			this.toolsTakeSnapshot.Click += new EventHandler(this.toolsTakeSnapshot_Click);
			// The submenu is filled when it opens.
			this.toolsAnaylzeContextAttribs.DropDownOpening += new EventHandler(this.toolsAnaylzeContextAttribs_DropDownOpening);
			// The placeholder gives the submenu an item, so it can drop down and raise its opening
			// event before any real entries exist.
			this.toolsAnaylzeContextAttribs.DropDownItems.Add(new ToolStripMenuItem("(none)"));
			// frequent controls that need hooks, do each companion control
			SetupSearchOnMsgTypeMenus();
			// These three setup helpers run last, after all direct handlers are attached and
			// m_LoadedEntries exists.
			SetupFilterOnTraceLevelMenus();
			SetupBankAdHocFiltersMenus();
			#endregion Event Registration
		}
		#endregion
	}
}
