/*
 * Loads the localized texts for the schedule page into public static fields. These cover print
 * style and color choices, messages explaining why no schedule can be shown, status warnings,
 * format strings, and republish, print and options notices. InitializeSchedulePageStrings must run
 * before any field is read, because each field is null until then. Each field gets one LoadString
 * call and no call depends on another, so the order of calls inside the method does not matter.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{

    /// <summary>
    /// All state is static and shared across the process; there is no instance data.
    /// </summary>
    public class SchedulePageStrings
    {
        #region ** public fields

        /// <summary>
        /// Labels for the print layouts, one each for the daily, weekly, monthly, yearly and
        /// activity details options.
        /// </summary>
        public static String PrintStyleDailyString;
        public static String PrintStyleWeeklyString;
        public static String PrintStyleMonthlyString;
        public static String PrintStyleYearlyString;
        public static String PrintStyleActivityDetailsString;
        /// <summary>
        /// The color-mode labels continue with GrayScale and Monochrome below; together the three
        /// cover the print color choices.
        /// </summary>
        public static String PrintColorStyleColorString;

        public static String PrintColorStyleGrayScaleString;
        public static String PrintColorStyleMonochromeString;
        /// <summary>
        /// From here to ScheduleTooManyRowsError the keys share the OPTIMIZER_NOSCHED prefix,
        /// giving one text per reason a schedule is not shown.
        /// </summary>
        public static String PluginDisabled;
        public static String ConnectionDown;
        public static String NotLicensed;
        public static String TransUnavailable;
        public static String NoScheduleForAgent;
        public static String ScheduleFetchError;
        public static String NoDataInRange;
        public static String UnknownActivityError;
        public static String ScheduleTooManyRowsError;
        public static String RetrievingData;
        /// <summary>
        /// Loaded as raw text. Any placeholders are filled by whoever formats the string, since no
        /// formatting happens here.
        /// </summary>
        public static String ScheduleItemFormat;
        public static String UnknownValue;

        public static String WrongStatusWarning;
        public static String ActivityNameFormatString;
        public static String WrongStatusSelectedWarning;
        public static String TimeLeftFormatString;
        public static String MoreThanOneDayLeftString;
        public static String ShiftTimeRangeFormatString;

        public static String ScheduleRepublishedAtString;
        public static String ScheduleRepublishedAtStringForOneDay;
        public static String ScheduleRepublishedAfterString;
        public static String ScheduleRepublishedForWeek;

        public static String SchedulePublishedAtString;

        public static String PrintedAgentUsernameFormat;
        public static String PrintedAtTimeFormat;

        public static String ClearRepublishedDays;
        public static String RepublishedDays;

        public static String PrintFailed;
        public static String OptionsDialogUnavailable;
        #endregion

        /// <summary>
        /// Assigns every field in turn inside one try block. An exception from LoadString is logged
        /// under the InteractionOptimizer trace topic and not rethrown. Callers therefore see a
        /// normal return, while the fields after the failing key keep their previous value, which
        /// is null on a first run.
        /// </summary>
        public static void InitializeSchedulePageStrings()
        {
            try
            {
                PrintStyleDailyString = Localization.LoadString("SCHEDULE_PRINT_FORMAT_DAILY");
                PrintStyleWeeklyString = Localization.LoadString("SCHEDULE_PRINT_FORMAT_WEEKLY");
                PrintStyleMonthlyString = Localization.LoadString("SCHEDULE_PRINT_FORMAT_MONTHLY");
                PrintStyleYearlyString = Localization.LoadString("SCHEDULE_PRINT_FORMAT_YEARLY");
                PrintStyleActivityDetailsString = Localization.LoadString("SCHEDULE_PRINT_FORMAT_ACTIVITY_DETAILS");
                PrintColorStyleColorString = Localization.LoadString("SCHEDULE_PRINT_COLOR_FORMAT_COLOR");

                PrintColorStyleGrayScaleString = Localization.LoadString("SCHEDULE_PRINT_COLOR_FORMAT_GRAYSCALE");
                PrintColorStyleMonochromeString = Localization.LoadString("SCHEDULE_PRINT_COLOR_FORMAT_MONOCHROME");
                PluginDisabled = Localization.LoadString("OPTIMIZER_NOSCHED_PLUGIN_DISABLED_TEXT");
                ConnectionDown = Localization.LoadString("OPTIMIZER_NOSCHED_CONNECTION_DOWN_TEXT");
                NotLicensed = Localization.LoadString("OPTIMIZER_NOSCHED_NOT_LICENSED_TEXT");
                TransUnavailable = Localization.LoadString("OPTIMIZER_NOSCHED_TRANS_UNAVAILABLE_TEXT");
                NoScheduleForAgent = Localization.LoadString("OPTIMIZER_NOSCHED_NO_SUCH_USER_TEXT");
                ScheduleFetchError = Localization.LoadString("OPTIMIZER_NOSCHED_SCHED_FETCH_ERROR_TEXT");
                NoDataInRange = Localization.LoadString("OPTIMIZER_NOSCHED_NO_DATA_IN_RANGE_TEXT");
                UnknownActivityError = Localization.LoadString("OPTIMIZER_NOSCHED_UNKNOWN_ACTIVITY_ERROR_TEXT");
                ScheduleTooManyRowsError = Localization.LoadString("OPTIMIZER_NOSCHED_TOO_MANY_ROWS");
                RetrievingData = Localization.LoadString("OPTIMIZER_SCHED_RETRIEVING_DATA_TEXT");
                ScheduleItemFormat = Localization.LoadString("OPTIMIZER_SCHED_ITEM_TEXT");
                // One of two keys here from outside the SCHEDULE and OPTIMIZER prefixes; the other
                // is the key for ClearRepublishedDays.
                UnknownValue = Localization.LoadString("ADHERENCE_VALUE_UNKNOWN");


                WrongStatusWarning = Localization.LoadString("OPTIMIZER_MESSAGE_INCORRECT_STATUS");

                ActivityNameFormatString = Localization.LoadString("SCHEDULE_FORMAT_ACTIVITY_NAME");

                WrongStatusSelectedWarning = Localization.LoadString("OPTIMIZER_MESSAGE_INCORRECT_CURRENT_STATUS");

                // The time-left field is loaded from the key for a timespan format that includes
                // seconds.
                TimeLeftFormatString = Localization.LoadString("OPTIMIZER_FORMAT_TIMESPAN_WITH_SECONDS");

                MoreThanOneDayLeftString = Localization.LoadString("SCHEDULE_MESSAGE_TIME_LEFT_TOO_MUCH");

                ShiftTimeRangeFormatString = Localization.LoadString("SCHEDULE_FORMAT_SHIFT_TIME_RANGE");

                // Loaded in a different order from the declarations. This has no effect because no
                // assignment reads another field.
                ScheduleRepublishedAfterString = Localization.LoadString("SCHEDULE_MESSAGE_REPUBLISHED_AFTER");

                ScheduleRepublishedAtString = Localization.LoadString("SCHEDULE_MESSAGE_REPUBLISHED_AT");

                ScheduleRepublishedAtStringForOneDay = Localization.LoadString("SCHEDULE_MESSAGE_REPUBLISHED_AT_FOR_ONE_DAY");

                SchedulePublishedAtString = Localization.LoadString("SCHEDULE_MESSAGE_LOADED_SCHEDULE_PUBLISHED_AT");

                ScheduleRepublishedForWeek = Localization.LoadString("SCHEDULE_MESSAGE_THIS_WEEK_REPUBLISHED");

                PrintedAgentUsernameFormat = Localization.LoadString("SCHEDULE_FORMAT_AGENT_USERNAME");
                
                PrintedAtTimeFormat = Localization.LoadString("SCHEDULE_FORMAT_PRINTED_AT_TIME");

                // This key carries the AGENT_PREF prefix, so its text sits with the agent
                // preference resources even though the field is declared here.
                ClearRepublishedDays = Localization.LoadString("AGENT_PREF_CLEAR_REPUBLISH_DAYS");

                RepublishedDays = Localization.LoadString("OPTIMIZER_DATE_REPUBLISHED_CALENDARDATE");
                
                PrintFailed = Localization.LoadString("SCHEDULE_MESSAGE_PRINT_FAILED");
                OptionsDialogUnavailable = Localization.LoadString("SCHEDULE_MESSAGE_OPTIONS_DIALOG_UNAVAILABLE");
            }
            catch (Exception ex)
            {
                // No exception leaves the method; the trace entry is the only sign of a partial
                // load.
                TraceTopics.InteractionOptimizer.exception(ex, "InitializeSchedulePageStrings failed");
            }
        }
    }
}
