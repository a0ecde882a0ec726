/*
 * Holds the optimizer plug-in's localized UI text in public static fields and converts between
 * fixed IDs, enum values and that text. OptimizerStrings.InitializeStrings fills its own fields
 * from Localization.LoadString by resource key. It then calls the initializers of the other string
 * classes, including AdherenceManagementStrings.InitializeAdherenceManagementStrings, so one call
 * loads all of them. Until that call runs, the string fields are null, and the lookup methods
 * return those null fields or fall to their default branch. The adherence lookups work both ways:
 * displayed text maps to an enum value's int, an int maps back to its text, and the GetAll methods
 * return the texts offered as choices.
 */
using System;
using System.Drawing;
using PELMEDEX.IceLib;
// using PELMEDEX.IceLib.People.Status;  // binds nothing in the tree

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
  /// <summary>
  /// Static store for the optimizer's general text, plus lookups by activity ID and day of week.
  /// Every field is shared process-wide and is overwritten each time InitializeStrings runs.
  /// </summary>
  public class OptimizerStrings
  {
    //Optimizer Exception Strings
    public static string UnexpectedError;
    /// <summary>
    /// Not loaded from resources: InitializeStrings leaves it at 500, and as a public mutable
    /// static, a change made by any caller is seen by every reader.
    /// </summary>
    public static int Max_ResultSet_Size = 500;

    //Default Activity Names
    public static string ActivityName_Break;
    public static string ActivityName_Meal;
    public static string ActivityName_Meeting;
    public static string ActivityName_ScheduledACD;
    public static string ActivityName_ScheduledNonACD;
    public static string ActivityName_ScheduledTimeOff;
    public static string ActivityName_Training;
    public static string ActivityName_Unavailable;
    public static string ActivityName_Unscheduled;
    public static string ActivityName_Vacation;

    //Date format strings
    public static string DateFormat_DayOfWeek_ShortDate;
    public static string DateFormat_DateAndTime;
    public static string DateFormat_TimeSpan_Seconds;

    //Agent constraint strings
    public static string AgentConstraints_DayRequired;
    public static string AgentConstraints_EarliestShiftStartTime;
    public static string AgentConstraints_LatestShiftStartTime;
    public static string AgentConstraints_LatestShiftEndTime;
    public static string AgentConstraints_ShiftStartTimeIncrement;
    public static string AgentConstraints_MinimumPaidTime;
    public static string AgentConstraints_MaximumPaidTime;
    public static string AgentConstraints_MinimumContiguousTime;
    public static string AgentConstraints_MaximumContiguousTime;

    //Weekly Constraint strings
    public static string WeeklyConstraints;
    /// <summary>
    /// Named as an agent constraint but loaded with the weekly constraint group, from the
    /// AGENT_CONSTRAINTS_OPTIONAL key.
    /// </summary>
    public static string AgentConstraints_Optional;
    public static string WeeklyConstraints_MinimumPaidTime;
    public static string WeeklyConstraints_Desired_MaximumPaidTime;
    public static string WeeklyConstraints_Absolute_MaximumPaidTime;
    public static string WeeklyConstraints_MinimumTime_BetweenShifts;
    public static string WeeklyConstraints_MaximumDays_PerWeek;

    //Optimizer days
    public static string DayOfWeek_Monday;
    public static string DayOfWeek_Tuesday;
    public static string DayOfWeek_Wednesday;
    public static string DayOfWeek_Thursday;
    public static string DayOfWeek_Friday;
    public static string DayOfWeek_Saturday;
    public static string DayOfWeek_Sunday;

    //ULTRA Calendar strings
    public static string UltraCalendar_TodayButton_Text;
    public static string UltraCalendar_InvalidDate;

    //Plug-in Setting Strings
    public static string Invalid_String;
    public static string Invalid_DateTime;
    public static string Invalid_Color;
    public static string Invalid_Boolean;
    public static string Invalid_Integer;

    /// <summary>
    /// Taken from the OPTIMIZER_LIST_SEPARATOR resource rather than from the current culture, so
    /// the separator follows the plug-in's resource text.
    /// </summary>
    public static string ListSeparator;

    public static string Yes;
    public static string No;

    public static string Hour;
    public static string Hours;
    public static string Minutes;

    /// <summary>
    /// All members are static, so an instance carries no state, and constructing one loads no
    /// strings.
    /// </summary>
    public OptimizerStrings()
    {
    }

    /// <summary>
    /// Loads every field of this class by resource key, then calls the five other string classes'
    /// initializers. The whole body shares one try block. If any LoadString call throws, the
    /// remaining assignments and the later initializer calls are skipped. Fields already assigned
    /// keep their new text, and the rest keep their previous values, which are null on the first
    /// run. The failure is only traced, never rethrown, so callers cannot tell a partial load from
    /// a full one. Calling the method again reloads everything.
    /// </summary>
    public static void InitializeStrings()
    {
      try
      {
        // Load in the Activity Category Strings
        ActivityName_Break = Localization.LoadString("OPTIMIZER_ACTIVITY_BREAK");
        ActivityName_Meal = Localization.LoadString("OPTIMIZER_ACTIVITY_MEAL");
        ActivityName_Meeting = Localization.LoadString("OPTIMIZER_ACTIVITY_MEETING");
        ActivityName_ScheduledACD = Localization.LoadString("OPTIMIZER_ACTIVITY_SCHEDULEDACD");
        ActivityName_ScheduledNonACD = Localization.LoadString("OPTIMIZER_ACTIVITY_SCHEDULEDNONACD");
        ActivityName_ScheduledTimeOff = Localization.LoadString("OPTIMIZER_ACTIVITY_SCHEDULEDTIMEOFF");
        ActivityName_Training = Localization.LoadString("OPTIMIZER_ACTIVITY_TRAINING");
        ActivityName_Unavailable = Localization.LoadString("OPTIMIZER_ACTIVITY_UNAVAILABLE");
        ActivityName_Unscheduled = Localization.LoadString("OPTIMIZER_ACTIVITY_UNSCHEDULED");
        // Each of the ten ActivityName_ fields backs one fixed ID in GetLocalActivityNameForID,
        // which returns the field's current value, so these must be loaded before those lookups
        // give text.
        ActivityName_Vacation = Localization.LoadString("OPTIMIZER_ACTIVITY_VACATION");

        //Load in the date format strings
        DateFormat_DayOfWeek_ShortDate = Localization.LoadString("DATE_FORMAT_DAYOFWEEK_SHORTDATE");
        DateFormat_TimeSpan_Seconds = Localization.LoadString("OPTIMIZER_FORMAT_TIMESPAN_WITH_SECONDS");
        DateFormat_DateAndTime = Localization.LoadString("OPTIMIZER_FORMAT_DATE_THEN_TIME");

        // Load in the Agent Constraint Strings
        AgentConstraints_DayRequired = Localization.LoadString("AGENT_CONSTRAINTS_DAY_REQUIRED");
        AgentConstraints_EarliestShiftStartTime = Localization.LoadString("AGENT_CONSTRAINTS_EARLIEST_SHIFTSTARTTIME");
        AgentConstraints_LatestShiftStartTime = Localization.LoadString("AGENT_CONSTRAINTS_LATEST_SHIFTSTARTTIME");
        AgentConstraints_LatestShiftEndTime = Localization.LoadString("AGENT_CONSTRAINTS_LATEST_SHIFTENDTIME");
        AgentConstraints_ShiftStartTimeIncrement = Localization.LoadString("AGENT_CONSTRAINTS_SHIFTSTARTTIME_INCREMENT");
        AgentConstraints_MinimumPaidTime = Localization.LoadString("AGENT_CONSTRAINTS_MINIMUMPAIDTIME");
        AgentConstraints_MaximumPaidTime = Localization.LoadString("AGENT_CONSTRAINTS_MAXIMUMPAIDTIME");
        AgentConstraints_MinimumContiguousTime = Localization.LoadString("AGENT_CONSTRAINTS_MINIMUM_CONTIGUOUSTIME");
        AgentConstraints_MaximumContiguousTime = Localization.LoadString("AGENT_CONSTRAINTS_MAXIMUM_CONTIGUOUSTIME");

        //Load in the Weekly Constraints Strings
        WeeklyConstraints = Localization.LoadString("WEEKLY_CONSTRAINTS_TEXT");
        AgentConstraints_Optional = Localization.LoadString("AGENT_CONSTRAINTS_OPTIONAL");
        WeeklyConstraints_MinimumPaidTime = Localization.LoadString("WEEKLY_CONSTRAINTS_MINIMUMPAIDTIME");
        WeeklyConstraints_Desired_MaximumPaidTime = Localization.LoadString("WEEKLY_CONSTRAINTS_DESIRED_MAXIMUMPAIDTIME");
        WeeklyConstraints_Absolute_MaximumPaidTime = Localization.LoadString("WEEKLY_CONSTRAINTS_ABSOLUTE_MAXIMUMPAIDTIME");
        WeeklyConstraints_MinimumTime_BetweenShifts = Localization.LoadString("WEEKLY_CONSTRAINTS_MINIMUM_TIME_BETWEENSHIFTS");
        WeeklyConstraints_MaximumDays_PerWeek = Localization.LoadString("WEEKLY_CONSTRAINTS_MAXIMUM_DAYS_PERWEEK");

        // Load the day strings
        DayOfWeek_Monday = Localization.LoadString("OPTIMIZER_DAY_MONDAY");
        DayOfWeek_Tuesday = Localization.LoadString("OPTIMIZER_DAY_TUESDAY");
        DayOfWeek_Wednesday = Localization.LoadString("OPTIMIZER_DAY_WEDNESDAY");
        DayOfWeek_Thursday = Localization.LoadString("OPTIMIZER_DAY_THURSDAY");
        DayOfWeek_Friday = Localization.LoadString("OPTIMIZER_DAY_FRIDAY");
        DayOfWeek_Saturday = Localization.LoadString("OPTIMIZER_DAY_SATURDAY");
        DayOfWeek_Sunday = Localization.LoadString("OPTIMIZER_DAY_SUNDAY");

        Invalid_String = Localization.LoadString("OPTIMIZER_MESSAGE_INVALID_STRING_VALUE");
        Invalid_DateTime = Localization.LoadString("OPTIMIZER_MESSAGE_INVALID_DATETIME_VALUE");
        Invalid_Color = Localization.LoadString("OPTIMIZER_MESSAGE_INVALID_COLOR_VALUE");
        Invalid_Boolean = Localization.LoadString("OPTIMIZER_MESSAGE_INVALID_BOOLEAN_VALUE");
        Invalid_Integer = Localization.LoadString("OPTIMIZER_MESSAGE_INVALID_INTEGER_VALUE");

        UltraCalendar_TodayButton_Text = Localization.LoadString("INFRAGISTICS_ULTRACALENDAR_TODAY_BUTTON");
        UltraCalendar_InvalidDate = Localization.LoadString("ULTRA_CALENDAR_INVALID_DATE");

        // Loaded from a SCHEDULE_ key rather than an OPTIMIZER_ one, so it holds whatever text
        // that key has.
        UnexpectedError = Localization.LoadString("SCHEDULE_MESSAGE_UNEXPECTED_ERROR_OCCURRED");

        ListSeparator = Localization.LoadString("OPTIMIZER_LIST_SEPARATOR");

        Yes = Localization.LoadString("OPTIMIZER_YES");
        No = Localization.LoadString("OPTIMIZER_NO");

        Hour = Localization.LoadString("OPTIMIZER_HOUR");
        Hours = Localization.LoadString("OPTIMIZER_HOURS");
        Minutes = Localization.LoadString("OPTIMIZER_MINUTES");

        // These calls run inside the same try block, after all of this class's own fields.
        // InitializeAdherenceManagementStrings has its own catch, so a failure inside it is traced
        // there and the initializers after it still run.
        AdherenceManagementStrings.InitializeAdherenceManagementStrings();
        AgentPreferencesStrings.InitializeAgentPreferencesStrings();
        SchedulePageStrings.InitializeSchedulePageStrings();
        SettingsPageStrings.InitializeSettingsPageStrings();
        TimeOffRequestStrings.InitializeTimeOffRequestsStrings();
      }
      catch (Exception ex)
      {
        TraceTopics.InteractionOptimizer.exception(ex, "Failed to load all the localized strings");
      }
    }

    /// <summary>
    /// Maps an activity ID to display text. The ten fixed IDs, ending in 01 through 10, map to the
    /// ActivityName_ fields; for example, "0000000000000000000007" returns ActivityName_Training.
    /// Any other ID, including null, goes to OptimizerPlugIn.GetActivityTypeName, whose result is
    /// returned unchanged; a switch on a null string takes the default branch. For a fixed ID, the
    /// result is null if InitializeStrings has not run.
    /// </summary>
    public static string GetLocalActivityNameForID(string activityID)
    {
      string returnVal;

      // Matching is exact, case-sensitive string equality, so a short form such as "1" is not one
      // of the fixed IDs and takes the default branch.
      switch (activityID)
      {
        case "0000000000000000000001":
          returnVal = ActivityName_Break;
          break;

        case "0000000000000000000002":
          returnVal = ActivityName_Meal;
          break;

        case "0000000000000000000003":
          returnVal = ActivityName_Meeting;
          break;

        case "0000000000000000000004":
          returnVal = ActivityName_ScheduledACD;
          break;

        case "0000000000000000000005":
          returnVal = ActivityName_ScheduledNonACD;
          break;

        case "0000000000000000000006":
          returnVal = ActivityName_ScheduledTimeOff;
          break;

        case "0000000000000000000007":
          returnVal = ActivityName_Training;
          break;

        case "0000000000000000000008":
          returnVal = ActivityName_Unavailable;
          break;

        case "0000000000000000000009":
          returnVal = ActivityName_Unscheduled;
          break;

        case "0000000000000000000010":
          returnVal = ActivityName_Vacation;
          break;

        // There is no try/catch here, so anything GetActivityTypeName throws reaches the caller.
        default:
          returnVal = OptimizerPlugIn.GetActivityTypeName(activityID);
          break;

      }

      return (returnVal);
    }


    /// <summary>
    /// Returns the built-in color for the same ten fixed IDs that GetLocalActivityNameForID
    /// recognizes, and SlateBlue for any other ID or null. Color.FromArgb with three arguments
    /// gives a fully opaque color; for example, "0000000000000000000002" yields alpha 255, red 201,
    /// green 105, blue 95. Unlike the name lookup, unmatched IDs are not passed on to
    /// OptimizerPlugIn.
    /// </summary>
    public static Color GetDefaultActivityTypeColor(string activityTypeID)
    {
      // Starts at SlateBlue so that value is still returned if the try block is left by an
      // exception and the catch only traces it.
      Color returnValue = Color.SlateBlue;

      try
      {
        // Default colors
        switch (activityTypeID)
        {
          case "0000000000000000000001":
            returnValue = (Color.FromArgb(116, 153, 190));
            break;
          case "0000000000000000000002":
            returnValue = (Color.FromArgb(201, 105, 95));
            break;
          case "0000000000000000000003":
            returnValue = (Color.FromArgb(179, 203, 163));
            break;
          case "0000000000000000000004":
            returnValue = (Color.FromArgb(153, 191, 96));
            break;
          case "0000000000000000000005":
            returnValue = (Color.FromArgb(99, 163, 78));
            break;
          case "0000000000000000000006":
            returnValue = (Color.FromArgb(177, 174, 187));
            break;
          case "0000000000000000000007":
            returnValue = (Color.FromArgb(207, 187, 69));
            break;
          case "0000000000000000000008":
            returnValue = (Color.FromArgb(176, 146, 125));
            break;
          case "0000000000000000000009":
            returnValue = (Color.FromArgb(206, 206, 196));
            break;
          case "0000000000000000000010":
            returnValue = (Color.FromArgb(160, 157, 200));
            break;

          default:
            returnValue = Color.SlateBlue;
            break;
        }
      }
      catch (Exception ex)
      {
        // Only traces; returnValue keeps the last value assigned, so the caller always gets a
        // color.
        TraceTopics.InteractionOptimizer.exception(ex, "GetDefaultActivityTypeColor failed");
      }

      return (returnValue);
    }

    /// <summary>
    /// Returns the loaded day name for a System.DayOfWeek. All seven named values have a case, so
    /// string.Empty comes back only for a value outside the enum's range, such as (DayOfWeek)7. The
    /// result is null for a named day if InitializeStrings has not run.
    /// </summary>
    public static string GetLocalizedDayOfWeekString(DayOfWeek day)
    {
      try
      {
        switch (day)
        {
          case DayOfWeek.Monday:
            return (DayOfWeek_Monday);

          case DayOfWeek.Tuesday:
            return (DayOfWeek_Tuesday);

          case DayOfWeek.Wednesday:
            return (DayOfWeek_Wednesday);

          case DayOfWeek.Thursday:
            return (DayOfWeek_Thursday);

          case DayOfWeek.Friday:
            return (DayOfWeek_Friday);

          case DayOfWeek.Saturday:
            return (DayOfWeek_Saturday);

          case DayOfWeek.Sunday:
            return (DayOfWeek_Sunday);
        }
      }
      catch (Exception ex)
      {
        TraceTopics.InteractionOptimizer.exception(ex, "Unexpected Day of Week {}", day);
      }

      // Reached only when no case returned, which means the day value is outside the seven named
      // members.
      return (string.Empty);
    }
  }

  /// <summary>
  /// Text for the adherence pages and the conversions between that text and the eRTAExcused,
  /// eRTAExceptionType and eRTAReviewed values, which are passed around as ints. The text-to-int
  /// conversions compare against these fields. They therefore need
  /// InitializeAdherenceManagementStrings to have run, in the same language as the text being
  /// converted.
  /// </summary>
  public class AdherenceManagementStrings
  {
    # region strings
    //Choices for enumeration Excused
    public static string eRTA_Not_Excused;
    public static string eRTA_Excused;
    public static string eRTA_PartiallyExcused;

    //Exception types
    public static string eRTAExceptionType_Unknown;
    public static string eRTAExceptionType_None;
    public static string eRTAExceptionType_Early;
    public static string eRTAExceptionType_Late;
    public static string eRTAExceptionType_Unscheduled;
    public static string eRTAExceptionType_LoggedOut;
    public static string eRTAExceptionType_Skipped;

    //Excepion IsReviewed types
    public static string eRTAReviewed_NotReviewed;
    public static string eRTAReviewed_Reviewed;

    /// <summary>
    /// Unknown and AdherenceValue_Unknown load the same ADHERENCE_VALUE_UNKNOWN key, so they hold
    /// the same text. Each int-to-name conversion returns Unknown when no case matches.
    /// </summary>
    public static string Unknown;
    public static string AdherenceValue_Everything;
    public static string AdherenceValue_None;
    public static string AdherenceValue_Unknown;
    public static string AdherenceValue_Unexpected_Error;
    public static string CommunicationFailure;
    public static string AdherenceManagement_Unavailable_NoOptimizerLicense;
    public static string AdherenceManagement_Unavailable_NoAdherenceMgLicense;

    //No scheduling units in the scheduling units table
    public static string NoSchedulingUnits;

    //column headers
    public static string AgentColText;
    public static string ExceptionTimeColText;
    public static string ScheduledActivityColText;
    public static string BeforeActualActivityColText;
    public static string AfterActualActivityColText;
    public static string ReasonDescriptionColText;
    public static string ExcusedLengthColText;
    public static string TotalLengthColText;
    public static string ExceptionTypeColText;
    public static string ExceptionStateColText;
    public static string ShiftColText;
    public static string StatusColText;
    public static string ModificationTimeColText;
    public static string ModifierUsernameColText;
    public static string ReviewedTimeColText;
    public static string ReviewerUsernameColText;

    public static string SearchStartAfterEndWarning;
    public static string SearchRefineCriteria;
    public static string AdherenceSumTotalLengths;
    public static string AdherenceSearchOptions;
    public static string AdherenceNameSingularRow;
    public static string AdherenceNamePluralRow;
    public static string RowNumbers;
    public static string MajorLoadFailure;
    public static string MajorFailureLoadingCaption;
    public static string PlugInDisabled;
    public static string ConnectionDown;
    public static string NoTransAvailable;
    public static string SelectExceptionsMessage;
    public static string AdherenceValueMultiple;
    public static string SumOfExcusedLengths;

    public static string SearchOptionsSU;
    public static string SearchOptionsWorkGroup;
    public static string SearchOptionsAgent;
    public static string SearchOptionsShift;
    public static string SearchOptionsExceptionType;
    public static string SearchOptionsExceptionState;
    public static string SearchOptionsActivityBefore;
    public static string SearchOptionsActivityAfter;
    public static string SearchOptionsReviewed;
    public static string SearchOptionsStartTime;
    public static string SearchOptionsEndTime;

    public static string RemarkAsReviewed;
    public static string LeaveAsReviewed;
    public static string MarkAsUnReviewed;
    public static string MarkAsReviewed;
    public static string LeaveAsUnReviewed;

    //various messages caused by entering bad data into forms
    public static string EmptyExcusedLength;
    public static string ExcusedLengthTooLarge;
    public static string InCorrectTimeSpanFormat;

    public static string LeaveReviewedUnChanged;
    # endregion

    /// <summary>
    /// Fills every field above from its resource key in one try block. A load that throws stops the
    /// remaining assignments and is traced without rethrowing. The caller,
    /// OptimizerStrings.InitializeStrings, then goes on to its next initializer.
    /// </summary>
    public static void InitializeAdherenceManagementStrings()
    {
      try
      {
        eRTA_Not_Excused = Localization.LoadString("ADHERENCE_eRTAExcused_NOTEXCUSED");
        eRTA_Excused = Localization.LoadString("ADHERENCE_eRTAExcused_EXCUSED");
        eRTA_PartiallyExcused = Localization.LoadString("ADHERENCE_eRTAExcused_PARTIALLYEXCUSED");
        eRTAExceptionType_Unknown = Localization.LoadString("ADHERENCE_eRTAExceptionType_UNKNOWN");
        eRTAExceptionType_None = Localization.LoadString("ADHERENCE_eRTAExceptionType_NONE");
        eRTAExceptionType_Early = Localization.LoadString("ADHERENCE_eRTAExceptionType_EARLY");
        eRTAExceptionType_Late = Localization.LoadString("ADHERENCE_eRTAExceptionType_LATE");
        eRTAExceptionType_Unscheduled = Localization.LoadString("ADHERENCE_eRTAExceptionType_UNSCHEDULED");
        eRTAExceptionType_LoggedOut = Localization.LoadString("ADHERENCE_eRTAExceptionType_LOGGEDOUT");
        eRTAExceptionType_Skipped = Localization.LoadString("ADHERENCE_eRTAExceptionType_SKIPPED");
        eRTAReviewed_NotReviewed = Localization.LoadString("ADHERENCE_eRTAReviewed_NOTREVIEWED");
        eRTAReviewed_Reviewed = Localization.LoadString("ADHERENCE_eRTAReviewed_REVIEWED");
        Unknown = Localization.LoadString("ADHERENCE_VALUE_UNKNOWN");
        AdherenceValue_Everything = Localization.LoadString("ADHERENCE_VALUE_EVERYTHING");
        AdherenceValue_None = Localization.LoadString("ADHERENCE_VALUE_NOTHING");
        AdherenceValue_Unknown = Localization.LoadString("ADHERENCE_VALUE_UNKNOWN");
        AdherenceValue_Unexpected_Error = Localization.LoadString("ADHERENCE_MESSAGE_UNEXPECTED_ERROR_OCCURRED");
        CommunicationFailure = Localization.LoadString("ADHERENCE_MESSAGE_COMMUNICATION_FAILURE");
        AdherenceManagement_Unavailable_NoOptimizerLicense = Localization.LoadString("ADHERENCE_MESSAGE_OPTIMIZER_LICENSE_FAILURE");
        AdherenceManagement_Unavailable_NoAdherenceMgLicense = Localization.LoadString("ADHERENCE_MESSAGE_OPTIMIZER_RTA_LICENSE_FAILURE");
        NoSchedulingUnits = Localization.LoadString("ADHERENCE_MESSAGE_NO_SCHEDULING_UNITS");
        AgentColText = Localization.LoadString("ADHERENCE_COLUMN_AGENT");
        ExceptionTimeColText = Localization.LoadString("ADHERENCE_COLUMN_EXCEPTION_TIME");
        ScheduledActivityColText = Localization.LoadString("ADHERENCE_COLUMN_SCHEDULED_ACTIVITY");
        BeforeActualActivityColText = Localization.LoadString("ADHERENCE_COLUMN_ACTIVITY_BEFORE");
        AfterActualActivityColText = Localization.LoadString("ADHERENCE_COLUMN_ACTIVITY_AFTER");
        ReasonDescriptionColText = Localization.LoadString("ADHERENCE_COLUMN_REASON_DESCRIPTION");
        ExcusedLengthColText = Localization.LoadString("ADHERENCE_COLUMN_EXCUSED_LENGTH");
        TotalLengthColText = Localization.LoadString("ADHERENCE_COLUMN_TOTAL_LENGTH");
        ExceptionTypeColText = Localization.LoadString("ADHERENCE_COLUMN_EXCEPTION_TYPE");
        ExceptionStateColText = Localization.LoadString("ADHERENCE_COLUMN_EXCEPTION_STATE");
        ShiftColText = Localization.LoadString("ADHERENCE_COLUMN_SHIFT");
        StatusColText = Localization.LoadString("ADHERENCE_COLUMN_STATUS");
        ModificationTimeColText = Localization.LoadString("ADHERENCE_COLUMN_MODIFICATION_TIME");
        ModifierUsernameColText = Localization.LoadString("ADHERENCE_COLUMN_MODIFIER_USERNAME");
        ReviewedTimeColText = Localization.LoadString("ADHERENCE_COLUMN_REVIEWED_TIME");
        ReviewerUsernameColText = Localization.LoadString("ADHERENCE_COLUMN_REVIEWER_USERNAME");
        SearchStartAfterEndWarning = Localization.LoadString("ADHERENCE_MESSAGE_START_AFTER_END");
        SearchRefineCriteria = Localization.LoadString("ADHERENCE_MESSAGE_REFINE_SEARCH_CRITERIA");
        AdherenceSumTotalLengths = Localization.LoadString("ADHERENCE_MESSAGE_SUM_OF_TOTAL_LENGTHS");
        AdherenceSearchOptions = Localization.LoadString("ADHERENCE_MESSAGE_SEARCH_OPTIONS");
        AdherenceNameSingularRow = Localization.LoadString("ADHERENCE_NAME_SINGULAR_ROW");
        AdherenceNamePluralRow = Localization.LoadString("ADHERENCE_NAME_PLURAL_ROWS");
        RowNumbers = Localization.LoadString("ADHERENCE_MESSAGE_ROW_NUMBERS");
        MajorLoadFailure = Localization.LoadString("ADHERENCE_MESSAGE_MAJOR_FAILURE_WHILE_LOADING");
        MajorFailureLoadingCaption = Localization.LoadString("ADHERENCE_MESSAGE_MAJOR_FAILURE_WHILE_LOADING_CAPTION");
        PlugInDisabled = Localization.LoadString("ADHERENCE_MESSAGE_PLUGIN_DISABLED");
        ConnectionDown = Localization.LoadString("ADHERENCE_MESSAGE_CONNECTION_DOWN");
        NoTransAvailable = Localization.LoadString("ADHERENCE_MESSAGE_NO_TRANS");
        SelectExceptionsMessage = Localization.LoadString("ADHERENCE_MESSAGE_SELECT_EXCEPTIONS");
        AdherenceValueMultiple = Localization.LoadString("ADHERENCE_VALUE_MULTIPLE");
        SumOfExcusedLengths = Localization.LoadString("ADHERENCE_MESSAGE_SUM_OF_EXCUSED_LENGTHS");
        SearchOptionsSU = Localization.LoadString("ADHERENCE_MESSAGE_SEARCH_OPTION_SU");
        SearchOptionsAgent = Localization.LoadString("ADHERENCE_MESSAGE_SEARCH_OPTION_AGENT");
        SearchOptionsShift = Localization.LoadString("ADHERENCE_MESSAGE_SEARCH_OPTION_SHIFT");
        SearchOptionsWorkGroup = Localization.LoadString("ADHERENCE_MESSAGE_SEARCH_OPTION_WORKGROUP");
        SearchOptionsActivityAfter = Localization.LoadString("ADHERENCE_MESSAGE_SEARCH_OPTION_ACTIVITY_AFTER");
        SearchOptionsActivityBefore = Localization.LoadString("ADHERENCE_MESSAGE_SEARCH_OPTION_ACTIVITY_BEFORE");
        SearchOptionsEndTime = Localization.LoadString("ADHERENCE_MESSAGE_SEARCH_OPTION_END_TIME");
        SearchOptionsStartTime = Localization.LoadString("ADHERENCE_MESSAGE_SEARCH_OPTION_START_TIME");
        RemarkAsReviewed = Localization.LoadString("ADHERENCE_DIALOG_REVIEWED_REMARK_AS_REVIEWED");
        LeaveAsReviewed = Localization.LoadString("ADHERENCE_DIALOG_REVIEWED_LEAVE_AS_REVIEWED");
        MarkAsUnReviewed = Localization.LoadString("ADHERENCE_DIALOG_REVIEWED_MARK_AS_UNREVIEWED");
        MarkAsReviewed = Localization.LoadString("ADHERENCE_DIALOG_REVIEWED_MARK_AS_REVIEWED");
        LeaveAsUnReviewed = Localization.LoadString("ADHERENCE_DIALOG_REVIEWED_LEAVE_AS_UNREVIEWED");
        LeaveReviewedUnChanged = Localization.LoadString("ADHERENCE_DIALOG_REVIEWED_LEAVE_REVIEWED_UNCHANGED");
        EmptyExcusedLength = Localization.LoadString("ADHERENCE_DIALOG_MESSAGE_EMPTY_EXCUSED_LENGTH");
        ExcusedLengthTooLarge = Localization.LoadString("ADHERENCE_DIALOG_MESSAGE_EXCUSED_LENGTH_TOO_LARGE");
        InCorrectTimeSpanFormat = Localization.LoadString("ADHERENCE_DIALOG_MESSAGE_INCORRECT_TIMESPAN_FORMAT");
        SearchOptionsExceptionType = Localization.LoadString("ADHERENCE_MESSAGE_SEARCH_OPTION_EXCEPTION_TYPE");
        SearchOptionsExceptionState = Localization.LoadString("ADHERENCE_MESSAGE_SEARCH_OPTION_EXCEPTION_STATE");
        SearchOptionsReviewed = Localization.LoadString("ADHERENCE_MESSAGE_SEARCH_OPTION_REVIEWED");
      }
      catch (Exception ex)
      {
        TraceTopics.InteractionOptimizer.exception(ex, "InitializeAdherenceManagementStrings failed");
      }
    }

    //converts local strings to the constant
    public static int GetRTAExcused(string excused)
    {
      // Defaults to Unexcused, so any text matching none of the three fields, such as text from
      // another language, maps to Unexcused. Comparisons are exact and case-sensitive. With no
      // catch, a null argument throws NullReferenceException to the caller. If two fields loaded
      // the same text, the earlier test wins. For example, the current eRTA_PartiallyExcused text
      // returns (int)eRTAExcused.Partially_Excused.
      eRTAExcused returnValue = eRTAExcused.Unexcused;
      if (excused.Equals(eRTA_Excused))
      {
        returnValue = eRTAExcused.Excused;
      }
      else if (excused.Equals(eRTA_PartiallyExcused))
      {
        returnValue = eRTAExcused.Partially_Excused;
      }
      else if (excused.Equals(eRTA_Not_Excused))
      {
        returnValue = eRTAExcused.Unexcused;
      }
      // GetRTAExcusedName takes this int back to the localized text.
      return (int)returnValue;
    }

    //converts the constant to the local string
    public static string GetRTAExcusedName(int excused)
    {
      try
      {
        // Turns the int into its decimal text and parses it as a number. Enum.Parse accepts a
        // numeric string even when it names no defined member, so an undefined number reaches the
        // switch, matches no case and falls through to return Unknown. The true argument ignores
        // case, which has no effect on digits.
        eRTAExcused e = (eRTAExcused)Enum.Parse(typeof(eRTAExcused), System.Convert.ToString(excused), true);
        switch (e)
        {
          case eRTAExcused.Unexcused:
            return eRTA_Not_Excused;

          case eRTAExcused.Excused:
            return eRTA_Excused;

          case eRTAExcused.Partially_Excused:
            return eRTA_PartiallyExcused;
        }
      }
      catch (Exception ex)
      {
        TraceTopics.InteractionOptimizer.exception(ex, "Unexpected excused number {}", excused);
      }

      // Also reached after a traced exception, so callers get the Unknown text rather than an
      // error.
      return Unknown;
    }

    //returns a list of all the excuse strings
    public static string[] GetAllRTAExcusedNames()
    {
      // The order is Not_Excused, Excused, PartiallyExcused, and each entry is the field's current
      // value, so the entries are null before initialization. A new array is built on each call,
      // so a caller can change its copy without touching the fields.
      return new string[] { eRTA_Not_Excused, eRTA_Excused, eRTA_PartiallyExcused };
    }

    //converts local strings to the constant
    public static int GetRTAExceptionType(string type)
    {
      // Unknown is the fallback for unmatched text. Tests run in the order Early, Late, LoggedOut,
      // None, Unknown, Unscheduled, Skipped, so the first equal field decides when two resources
      // share text. A null argument throws NullReferenceException. For example, the
      // eRTAExceptionType_Late text returns (int)eRTAExceptionType.Late.
      eRTAExceptionType returnValue = eRTAExceptionType.Unknown;
      if (type.Equals(eRTAExceptionType_Early))
      {
        returnValue = eRTAExceptionType.Early;
      }
      else if (type.Equals(eRTAExceptionType_Late))
      {
        returnValue = eRTAExceptionType.Late;
      }
      else if (type.Equals(eRTAExceptionType_LoggedOut))
      {
        returnValue = eRTAExceptionType.Logged_Out;
      }
      else if (type.Equals(eRTAExceptionType_None))
      {
        returnValue = eRTAExceptionType.None;
      }
      else if (type.Equals(eRTAExceptionType_Unknown))
      {
        returnValue = eRTAExceptionType.Unknown;
      }
      else if (type.Equals(eRTAExceptionType_Unscheduled))
      {
        returnValue = eRTAExceptionType.Unscheduled;
      }
      else if (type.Equals(eRTAExceptionType_Skipped))
      {
        returnValue = eRTAExceptionType.Skipped;
      }
      return (int)returnValue;
    }

    //converts the constant to the local string
    public static string GetRTAExceptionTypeName(int type)
    {
      try
      {
        // Parsed the same way as in GetRTAExcusedName: an undefined number passes Enum.Parse,
        // misses every case and yields Unknown.
        eRTAExceptionType et = (eRTAExceptionType)Enum.Parse(typeof(eRTAExceptionType), System.Convert.ToString(type), true);
        switch (et)
        {
          case eRTAExceptionType.Unknown:
            return eRTAExceptionType_Unknown;

          case eRTAExceptionType.None:
            return eRTAExceptionType_None;

          case eRTAExceptionType.Early:
            return eRTAExceptionType_Early;

          case eRTAExceptionType.Late:
            return eRTAExceptionType_Late;

          case eRTAExceptionType.Unscheduled:
            return eRTAExceptionType_Unscheduled;

          case eRTAExceptionType.Logged_Out:
            return eRTAExceptionType_LoggedOut;

          case eRTAExceptionType.Skipped:
            return eRTAExceptionType_Skipped;
        }
      }
      catch (Exception ex)
      {
        TraceTopics.InteractionOptimizer.exception(ex, "Unexpected exception type number {}", type);
      }

      // Returns the general Unknown text from ADHERENCE_VALUE_UNKNOWN. The
      // eRTAExceptionType.Unknown case instead returns eRTAExceptionType_Unknown, which is loaded
      // from a different key.
      return Unknown;
    }

    //returns a list of all the exception type strings
    public static string[] GetAllRTAExceptionTypeNames()
    {
      // Lists only Early, Late, Unscheduled, LoggedOut and Skipped, leaving out the Unknown and
      // None texts, although GetRTAExceptionType still converts those two if passed.
      return new string[] { eRTAExceptionType_Early, eRTAExceptionType_Late, eRTAExceptionType_Unscheduled, eRTAExceptionType_LoggedOut, eRTAExceptionType_Skipped };
    }

    //converts local strings to the constant
    public static int GetRTAReviewed(string reviewed)
    {
      // Not_Reviewed is both the first test and the default, so unmatched text also maps to it. A
      // null argument throws NullReferenceException.
      eRTAReviewed returnValue = eRTAReviewed.Not_Reviewed;
      if (reviewed.Equals(eRTAReviewed_NotReviewed))
      {
        returnValue = eRTAReviewed.Not_Reviewed;
      }
      else if (reviewed.Equals(eRTAReviewed_Reviewed))
      {
        returnValue = eRTAReviewed.Reviewed;
      }
      return (int)returnValue;
    }

    //converts the constant to the local string
    public static string GetRTAReviewedName(int reviewed)
    {
      try
      {
        // An undefined number parses without error and falls through the switch to Unknown, as in
        // the other int-to-name conversions.
        eRTAReviewed e = (eRTAReviewed)Enum.Parse(typeof(eRTAReviewed), System.Convert.ToString(reviewed), true);
        switch (e)
        {
          case eRTAReviewed.Not_Reviewed:
            return eRTAReviewed_NotReviewed;

          case eRTAReviewed.Reviewed:
            return eRTAReviewed_Reviewed;
        }
      }
      catch (Exception ex)
      {
        TraceTopics.InteractionOptimizer.exception(ex, "Unexpected reviewed number {}", reviewed);
      }

      return Unknown;
    }

    //returns a list of all the reviewed strings
    public static string[] GetAllRTAReviewedNames()
    {
      // Not reviewed first, then reviewed, built fresh on each call from the fields' current
      // values.
      return new string[] { eRTAReviewed_NotReviewed, eRTAReviewed_Reviewed };
    }
  }
}
