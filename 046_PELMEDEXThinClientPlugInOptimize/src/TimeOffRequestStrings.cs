/*
 * Loads the localized texts for the time-off request screens into public static fields. These
 * cover request states and types, a separator, validation and warning messages, filter captions,
 * grid shortcut labels and export headings. InitializeTimeOffRequestsStrings fills each field with
 * one LoadString call, and until it runs every field is null.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// All members are static, so one load serves every time-off view in the process.
    /// </summary>
    public class TimeOffRequestStrings
    {
        #region ** public fields
        /// <summary>
        /// Four request states follow: pending, submitted, approved and denied.
        /// </summary>
        public static String TORPending;

        public static String TORSubmitted;

        public static String TORApproved;

        public static String TORDenied;

        public static String TORLabel;

        /// <summary>
        /// The full-day and partial-day labels name the two request types.
        /// </summary>
        public static String TORTypePartialDay;

        public static String TORTypeFullDay;

        public static String TORSelectStateType;

        public static String TORStringSeparator;

        public static String InvalidLength;

        public static String InvalidStartStopTimes;

        /// <summary>
        /// Loaded from the first of two numbered warning keys; TOR_Will_Be_ImproperlyScheduled
        /// takes the second.
        /// </summary>
        public static String TORStartTime_EarlierThanConstraint;

        public static String TOR_Will_Be_ImproperlyScheduled;

        public static String TORAgent_NotInSchedulingunit;

        public static String RequestTimeOff;

        public static String TORStatusChanged;

        public static String TORTimeOffRemovalConfirm;

        public static String TORRecentlyPlacedRequest;

        /// <summary>
        /// Filter texts: the default state and type selections, plus captions for the state, type
        /// and custom start and end dates.
        /// </summary>
        public static String TORDefaultFilterStateTypes;

        public static String TORFilterStateText;

        public static String TORFilterTypeText;

        public static String TORFilterStartDateText;

        public static String TORFilterEndDateText;

        /// <summary>
        /// Shortcut captions for the grid actions add, edit, remove, filter and export.
        /// </summary>
        public static String TORGridShortCutAdd;

        public static String TORGridShortCutEdit;

        public static String TORGridShortCutRemove;

        public static String TORGridShortCutFilter;

        public static String TORGridShortCutExport;

        public static String TORGridFilterDefaultText;

        public static String TORExportNameText;

        public static String TORExportDateTimeText;

        #endregion

        /// <summary>
        /// Assigns the fields one after another inside a single try block. If a call throws, the
        /// exception is logged under the InteractionOptimizer topic and swallowed. Fields assigned
        /// before the failure keep their new text, and the rest keep whatever they held, which is
        /// null on the first call. Calling the method again reloads every field.
        /// </summary>
        public static void InitializeTimeOffRequestsStrings()
        {
            try
            {
                // The four state texts are loaded first, in the same order as they are declared.
                TORPending = Localization.LoadString("OPTIMIZER_TOR_GRID_REQUEST_PENDING");
                TORSubmitted = Localization.LoadString("OPTIMIZER_TOR_GRID_REQUEST_SUBMITTED");
                TORApproved = Localization.LoadString("OPTIMIZER_TOR_GRID_REQUEST_APPROVED");
                TORDenied = Localization.LoadString("OPTIMIZER_TOR_GRID_REQUEST_DENIED");

                TORTypePartialDay = Localization.LoadString("OPTIMIZER_TOR_GRID_REQUEST_PARTIALDAY");
                TORTypeFullDay = Localization.LoadString("OPTIMIZER_TOR_GRID_REQUEST_FULLDAY");
                TORSelectStateType = Localization.LoadString("OPTIMIZER_TOR_SELECT_STATE_TYPE");

                TORStringSeparator = Localization.LoadString("OPTIMIZER_TOR_STRING_SEPARATOR");
                
                InvalidLength = Localization.LoadString("OPTIMIZER_TOR_GRID_COLUMN_INVALIDLENGTHVALUE");

                InvalidStartStopTimes = Localization.LoadString("OPTIMIZER_TOR_GRID_COLUMN_GREATERSTARTTIME");

                TORStartTime_EarlierThanConstraint = Localization.LoadString("OPTIMIZER_TOR_IGNORE_WARNING1");

                TOR_Will_Be_ImproperlyScheduled = Localization.LoadString("OPTIMIZER_TOR_IGNORE_WARNING2");

                TORAgent_NotInSchedulingunit = Localization.LoadString("OPTIMIZER_TOR_AGENT_NOT_IN_SCHEDULINGUNIT");                

                TORStatusChanged = Localization.LoadString("OPTIMIZER_TOR_STATUS_CHANGED");

                TORLabel = Localization.LoadString("OPTIMIZER_TOR");

                TORTimeOffRemovalConfirm = Localization.LoadString("OPTIMIZER_TOR_GRID_REMOVE_ROW_CONFIRM");

                TORRecentlyPlacedRequest = Localization.LoadString("OPTIMIZER_TOR_RECENTLY_PLACED_REQUEST");

                TORDefaultFilterStateTypes = Localization.LoadString("OPTIMIZER_TOR_FILTER_DAFAULT_STATES_TYPES");

                TORFilterStateText = Localization.LoadString("OPTIMIZER_TOR_FILTER_DAFAULT_STATE_TEXT");

                TORFilterTypeText = Localization.LoadString("OPTIMIZER_TOR_FILTER_DAFAULT_TYPE_TEXT");

                TORFilterStartDateText = Localization.LoadString("OPTIMIZER_TOR_FILTER_CUSTOM_START_DATE");

                TORFilterEndDateText = Localization.LoadString("OPTIMIZER_TOR_FILTER_CUSTOM_END_DATE");

                TORGridShortCutAdd = Localization.LoadString("OPTIMIZER_TOR_GRID_SHORTCUT_ADD");

                TORGridShortCutEdit = Localization.LoadString("OPTIMIZER_TOR_GRID_SHORTCUT_EDIT");

                TORGridShortCutRemove = Localization.LoadString("OPTIMIZER_TOR_GRID_SHORTCUT_REMOVE");

                TORGridShortCutFilter = Localization.LoadString("OPTIMIZER_TOR_GRID_SHORTCUT_FILTER");

                TORGridShortCutExport = Localization.LoadString("OPTIMIZER_TOR_GRID_SHORTCUT_EXPORT");

                TORGridFilterDefaultText = Localization.LoadString("OPTIMIZER_TOR_GRID_FILTER_TEXT");

                TORExportNameText = Localization.LoadString("OPTIMIZER_TOR_EXPORT_AGENTNAME_TEXT");

                TORExportDateTimeText = Localization.LoadString("OPTIMIZER_TOR_EXPORT_DATETIME_TEXT");
                
                // Loaded last although declared near the middle. No assignment depends on another,
                // so its position has no effect.
                RequestTimeOff = Localization.LoadString("OPTIMIZER_TOR_SCHEDULE_REQUEST_TIMEOFF");

            }catch( Exception ex )
            {
                // Nothing is rethrown, so callers can tell a partial load from a full one only
                // through the trace.
                TraceTopics.InteractionOptimizer.exception(ex, "InitializeTimeOffRequestsStrings failed");
            }
        }
    }
}
