/*
 * Loads the localized labels and messages used by the agent preference screens into static fields,
 * and converts between preference types, colors, ratings and stored activity data.
 * InitializeAgentPreferencesStrings must run first. It fills every string field and rebuilds the
 * map from short persistence keys to the localized type names. The three lookup methods then
 * compare an incoming string with those loaded fields by value, so a preference type is identified
 * by its localized display text. Rating and type lookup mirror each other: the four work
 * preferences become -2, -1, 1 and 2, and those version numbers map back to the same four types.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

// using PELMEDEX.ThinClient.PlugIn.Optimizer.Adherence;  // binds nothing in the tree

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// Holds only static state, so every caller in the process shares one set of strings, and
    /// values loaded by one initialization are seen by all.
    /// </summary>
    public class AgentPreferencesStrings
    {
        #region ** public fields
        /// <summary>
        /// Hatch fill style kept alongside the strings. It holds the enum's zero value,
        /// HatchStyle.Horizontal, until initialization assigns SmallConfetti.
        /// </summary>
        static public HatchStyle EditedPreferencePattern;

        public static String Definitely_Work;

        /// <summary>
        /// Maps the short fixed keys "Def work", "Pref work", "Pref not work", "Def not work",
        /// "Meal" and "Break" to the localized names of those six preference types; No_Preference
        /// has no entry. The dictionary is created once with the type and refilled in place on each
        /// initialization, so references held by callers keep pointing at the current contents.
        /// </summary>
        public static Dictionary<String, String> PreferenceType2PersistenceName = new Dictionary<String, String>();
        

        public static String Prefer_To_Work;

        public static String No_Preference;

        public static String Prefer_Not_To_Work;

        public static String Definitely_Not_Work;

        public static String Prefer_Meal;

        public static String Prefer_Break;

        public static String Preference_StartTime;

        public static String Preference_EndTime;

        public static String Is_Preference_Default;

        public static String SetPreference;
        
        public static String SchedulePreferences_Label;

        public static String Preference_Outside_Shift_StartTime_Constraints;

        public static String Preference_Outside_Shift_StopTime_Constraints;

        public static String Override_Preference_PastDate_SaveWarning;

        public static String Preference_Outside_Shift_StartTime_StopTime_Constraints;

        public static String Region_Outside_Shift_StartTime_StopTime_Constraints;

        public static String Region_Outside_Shift_StopTime_Constraints;

        public static String Preference_Default_Default_Overlap_Warning;

        public static String Preference_NonDefault_NonDefault_Overlap_Warning;

        public static String Preference_TimeBar_Overlap_Warning;

        public static String RemovePreferences_Confirmation;
        
        public static String Add_Preference;

        public static String Edit_Preference;

        public static String No_DailyShiftConstraints_RotationAgent;

        public static String Add_PreferenceEntry;
        public static string Edit_PreferenceEntry;
        public static string Remove_PreferenceEntry;
        public static string Copy_PreferenceEntry;

        public static string Preferences_Apply_AllDays;
        public static string Preferences_Apply_EntireDay;

        public static String Copy_Preference;
        public static String Paste_Preference;
        public static String Remove_Preference;
        public static String Swap_Preference;
        public static String View_ShiftDetails_For_PreferenceDay;

        public static String Valid_PreferenceEntryName;
        public static String Invalid_PreferenceEntryDate;
        public static String PreferenceEntryStart_Cannot_Be_GreaterThan_Stop;
        public static String DefaultPreference_MinimimDuration_OneWeek;
        public static String PreferencesGridDisplayStart_Cannot_Be_GreaterThan_Stop;

        public static String Preference_DragDrop_ToolTipText;
        public static String PreferenceEntry_ReadOnly;

        public static String Error_ConnectingToServer_SavingPreference;

        public static string Day_Details_Separator;

        public static string ZalvevikSchedule_listTitle;
        public static string Day_Overrides_Indicator;

        public static string PreferenceEntries_Open_Views_Exists;
        public static string PreferenceEntries_Open_Views_WillBeClosed;

        public static string EnterPreferenceName;
        
        #endregion
        #region ** public methods

        /// <summary>
        /// Loads each field in turn with one LoadString call per resource key, then rebuilds the
        /// persistence map from the loaded values. Any exception is logged and swallowed, so the
        /// method always returns normally. Fields after the failing call keep their earlier values,
        /// which are null on the first run, and the map may be left empty or partly filled.
        /// </summary>
        public static void InitializeAgentPreferencesStrings()
        {
            try
            {
                // Assigned before any LoadString call, so this value is in place even if a later
                // load fails.
                EditedPreferencePattern = HatchStyle.SmallConfetti;

                // general
                Definitely_Work = Localization.LoadString("AGENT_PREF_WOULD_DEF_WORK");

                Prefer_To_Work = Localization.LoadString("AGENT_PREF_WOULD_PREFER_WORK");

                No_Preference = Localization.LoadString("AGENT_PREF_NO_PREFERENCE");

                Prefer_Not_To_Work = Localization.LoadString("AGENT_PREF_WOULD_PREFER_NOT_WORK");

                Definitely_Not_Work = Localization.LoadString("AGENT_PREF_WOULD_DEF_NOT_WORK");

                Prefer_Meal = Localization.LoadString("AGENT_PREF_WOULD_LIKE_MEAL");

                Prefer_Break = Localization.LoadString("AGENT_PREF_WOULD_PREFER_BREAK");

                Preference_StartTime = Localization.LoadString("AGENT_PREF_START_TIME");

                Preference_EndTime = Localization.LoadString("AGENT_PREF_END_TIME");

                Is_Preference_Default = Localization.LoadString("AGENT_PREF_IS_DEFAULT");

                SetPreference = Localization.LoadString("AGENT_PREF_SET_PREF");

                SchedulePreferences_Label = Localization.LoadString("OPTIMIZER_LABEL_SCHEDULE_PREFERENCES");


                // dialog warning messages
                Override_Preference_PastDate_SaveWarning = Localization.LoadString("AGENT_PREFERENCES_OVERRIDE_SAVE_WARNING");

                Preference_Outside_Shift_StartTime_Constraints = Localization.LoadString("AGENT_PREF_OUTSIDE_START_SHIFT_CONSTRAINTS");

                Preference_Outside_Shift_StopTime_Constraints = Localization.LoadString("AGENT_PREF_OUTSIDE_STOP_SHIFT_CONSTRAINTS");

                Preference_Outside_Shift_StartTime_StopTime_Constraints = Localization.LoadString("AGENT_PREF_PREFERENCE_OUTSIDE_START_SHIFT_STOP_CONTRAINTS");

                Region_Outside_Shift_StartTime_StopTime_Constraints = Localization.LoadString("AGENT_PREF_REGION_OUTSIDE_START_SHIFT_STOP_CONTRAINTS");

                Region_Outside_Shift_StopTime_Constraints = Localization.LoadString("AGENT_PREF_REGION_STOP_SHIFT_CONSTRAINTS");

                Preference_Default_Default_Overlap_Warning = Localization.LoadString("OPTIMIZER_AGENT_PREFERENCE_APPLY_PREFERENCE_DEFAULT_DEFAULT_OVERLAP");

                Preference_NonDefault_NonDefault_Overlap_Warning = Localization.LoadString("OPTIMIZER_AGENT_PREFERENCE_APPLY_PREFERENCE_NONDEFAULT_NONDEFAULT_OVERLAP");

                Preference_TimeBar_Overlap_Warning = Localization.LoadString("OPTIMIZER_AGENT_PREFERENCE_PREFERENCE_OVERLAP_WARNING");

                RemovePreferences_Confirmation = Localization.LoadString("OPTIMIZER_REMOVE_PREFERENCES_CONFIRMATION");

                // menu
                Add_Preference = Localization.LoadString("AGENT_PREF_APPLY_ADD_PREFERENCES");

                Edit_Preference = Localization.LoadString("OPTIMIZER_AGENT_APPLY_EDIT_PREFERENCE");

                No_DailyShiftConstraints_RotationAgent = Localization.LoadString("OPTIMIZER_AGENT_PREF_NO_DAILYSHIFTCONSTRAINTORROTATIONAGENT");

                Add_PreferenceEntry = Localization.LoadString("AGENT_PREFERENCES_ADD_PREFERENCE_ENTRY");
                Edit_PreferenceEntry = Localization.LoadString("AGENT_PREFERENCES_EDIT_PREFERENCE_ENTRY");
                Remove_PreferenceEntry = Localization.LoadString("AGENT_PREFERENCES_REMOVE_PREFERENCE_ENTRY");
                Copy_PreferenceEntry = Localization.LoadString("AGENT_PREFERENCES_COPY_PREFERENCE_ENTRY");

                Preferences_Apply_AllDays = Localization.LoadString("AGENT_PREFERENCES_APPLY_ALL_DAYS");
                Preferences_Apply_EntireDay = Localization.LoadString("AGENT_PREFERENCES_FOR_ENTIRE_DAY");

                Copy_Preference = Localization.LoadString("AGENT_PREFERENCES_COPY_PREFERENCE");
                Paste_Preference = Localization.LoadString("AGENT_PREFERENCES_PASTE_PREFERENCE");
                Remove_Preference = Localization.LoadString("AGENT_PREFERENCES_REMOVE_PREFERENCE");
                Swap_Preference = Localization.LoadString("AGENT_PREFERENCES_SWAP_PREFERENCE");
                View_ShiftDetails_For_PreferenceDay = Localization.LoadString("AGENT_PREFERENCES_VIEW_SHIFT_DETAILS");

                Valid_PreferenceEntryName = Localization.LoadString("AGENT_PREFERENCES_VALID_ENTRY_NAME");
                Invalid_PreferenceEntryDate = Localization.LoadString("AGENT_PREFERENCES_INVALID_DATETIME");
                PreferenceEntryStart_Cannot_Be_GreaterThan_Stop = Localization.LoadString("AGENT_PREFERENCES_VALID_TIME");
                DefaultPreference_MinimimDuration_OneWeek = Localization.LoadString("AGENT_PREFERENCES_VALID_DEFAULT_PREFERENCE");
                PreferencesGridDisplayStart_Cannot_Be_GreaterThan_Stop = Localization.LoadString("AGENT_PREFERENCES_VALID_DISPLAYLENGTH");
                
                Preference_DragDrop_ToolTipText = Localization.LoadString("AGENT_PREFERENCES_DRAGDROP_TOOLTIP");
                PreferenceEntry_ReadOnly = Localization.LoadString("AGENT_PREFERENCES_FORM_READONLY_TEXT");

                Error_ConnectingToServer_SavingPreference = Localization.LoadString("AGENT_PREFERENCES_SERVER_CONNECTION_ERROR");

                Day_Details_Separator = Localization.LoadString("AGENT_PREF_DAY_DETAILS_SEPARATOR");

                ZalvevikSchedule_listTitle = Localization.LoadString("AGENT_PREF_DBISCHEDULE_LIST_TITLE");

                Day_Overrides_Indicator = Localization.LoadString("AGENT_PREF_DAY_OVERRIDES");

                PreferenceEntries_Open_Views_Exists = Localization.LoadString("AGENT_PREF_OPEN_VIEWS_EXIST");
                PreferenceEntries_Open_Views_WillBeClosed = Localization.LoadString("AGENT_PREF_OPEN_VIEWS_CHANGES_WILL_BE_LOST");

                EnterPreferenceName = Localization.LoadString("AGENT_PREF_PLEASE_ENTER_NAME");

                // Clearing first lets the method run more than once, because Dictionary.Add throws
                // ArgumentException on a key that is already present.
                PreferenceType2PersistenceName.Clear();
                // Values are whatever LoadString returned just above. If two types localize to the
                // same text, the map holds that text twice under different keys.
                PreferenceType2PersistenceName.Add("Def work", Definitely_Work);
                PreferenceType2PersistenceName.Add("Pref work", Prefer_To_Work);
                PreferenceType2PersistenceName.Add("Pref not work", Prefer_Not_To_Work);
                PreferenceType2PersistenceName.Add("Def not work", Definitely_Not_Work);
                PreferenceType2PersistenceName.Add("Meal", Prefer_Meal);
                PreferenceType2PersistenceName.Add("Break", Prefer_Break);
            }
            catch (Exception ex)
            {
                // The message names the method so a failed load can be found in the trace; no
                // exception leaves this method.
                TraceTopics.InteractionOptimizer.exception(ex, "InitializeAgentPreferencesStrings failed");
            }
        }

        /// <summary>
        /// Returns the fill color for a preference type name, matched by value equality against the
        /// loaded localized names. Example: the current Prefer_Not_To_Work text yields ARGB (255,
        /// 215, 150, 55), while No_Preference or any unmatched text yields SlateBlue. Before
        /// initialization every field is null, so a null argument then matches the first branch and
        /// gets the Definitely_Work green.
        /// </summary>
        public static Color GetDefaultColorForPreferenceType(String preferenceType)
        {
            // Fallback color, returned when no branch matches and also on the catch path.
            Color preferenceColor = Color.SlateBlue;

            try
            {
                // Branches are tested in order and the first equal name wins, which matters only
                // if two localized names are identical.
                if (preferenceType == Definitely_Work)
                {
                    preferenceColor = Color.FromArgb(100, 155, 105);
                }
                else if (preferenceType == Prefer_To_Work)
                {
                    preferenceColor = Color.FromArgb(200, 215, 65);
                }
                else if (preferenceType == Prefer_Not_To_Work)
                {
                    preferenceColor = Color.FromArgb(215, 150, 55);                    
                }
                else if (preferenceType == Definitely_Not_Work)
                {
                    preferenceColor = Color.FromArgb(200, 65, 50);
                }
                else if (preferenceType == Prefer_Meal)
                {
                    preferenceColor = Color.FromArgb(201, 105, 95);
                }
                else if (preferenceType == Prefer_Break)
                {
                    preferenceColor = Color.FromArgb(116, 153, 190);
                }

                return preferenceColor;
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "GetDefaultColorForPreferenceType failed");
            }

            return preferenceColor;
        }

        /// <summary>
        /// Converts a preference type name into a numeric rating. The two working preferences give
        /// 2 and 1, the two non-working ones give -1 and -2, meal gives 3, break gives 4, and
        /// No_Preference or unknown text gives 0. The sign carries the direction of the work
        /// preference and the magnitude carries its strength. The four work values are exactly the
        /// version numbers GetPreferenceType accepts.
        /// </summary>
        public static Int32 GetPreferenceRatingForPreferenceType(String preferenceType)
        {
            // Zero is both the no-preference rating and the result for unmatched input.
            Int32 preferenceRating = 0;
            try
            {
                if (preferenceType == Definitely_Work)
                {
                    preferenceRating = 2;
                }
                else if (preferenceType == Prefer_To_Work)
                {
                    preferenceRating = 1;
                }
                else if (preferenceType == Prefer_Not_To_Work)
                {
                    preferenceRating = -1;
                }
                else if (preferenceType == Definitely_Not_Work)
                {
                    preferenceRating = -2;
                }
                else if (preferenceType == Prefer_Meal)
                {
                    // Meal and break ratings lie outside the -2..2 work scale, so they never
                    // collide with a work preference value.
                    preferenceRating = 3;
                }
                else if (preferenceType == Prefer_Break)
                {
                    preferenceRating = 4;
                }

                return preferenceRating;
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "GetPreferenceRatingForPreferenceType failed");
            }

            return preferenceRating;
        }

        /// <summary>
        /// Recovers a preference type name from stored data. A non-empty activity type ID selects
        /// break or meal by comparing it with the IDs OptimizerPlugIn resolves for the break and
        /// meal activity names. An empty ID means a work preference whose strength is held in
        /// version. Example: ("", -1) returns Prefer_Not_To_Work, whose rating is -1 again, while
        /// ("", 0), ("", 3) or an ID matching neither activity all return No_Preference.
        /// </summary>
        public static String GetPreferenceType(String activityTypeID, Int32 version)
        {
            try
            {
                // Null is not equal to String.Empty, so a null ID also takes this branch and is
                // compared against the activity IDs.
                if (activityTypeID != String.Empty)
                {
                    // The break ID is resolved on every call rather than stored, and it is checked
                    // before the meal ID.
                    if (activityTypeID == OptimizerPlugIn.GetActivityTypeId(OptimizerStrings.ActivityName_Break))
                    {
                        return Prefer_Break;
                    }
                    else if (activityTypeID == OptimizerPlugIn.GetActivityTypeId(OptimizerStrings.ActivityName_Meal))
                    {
                        return Prefer_Meal;
                    }
                }
                else
                {
                    // Only -2, -1, 1 and 2 are recognised here. Versions 3 and 4 do not map back
                    // to meal and break, even though those are their ratings, because meal and
                    // break are identified by activity ID instead.
                    if (version == -2)
                    {
                        return Definitely_Not_Work;
                    }
                    else if (version == -1)
                    {
                        return Prefer_Not_To_Work;
                    }
                    else if (version == 1)
                    {
                        return Prefer_To_Work;
                    }
                    else if (version == 2)
                    {
                        return Definitely_Work;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "GetPreferenceType failed");
            }

            // Reached for every unmatched input and after a logged exception, so the method never
            // throws. The value is null if initialization never ran or failed before No_Preference
            // was loaded.
            return No_Preference;
        }
        #endregion
    }
}
